/*
 * Keeps an auto HUD panel in step with the matched filters and lets a drag on one panel move the
 * matching panels on other tables too. AutoHudViewLogical recomputes the best filters on Update
 * and flags a rebuild only when that set changes; GetRootView builds the visible element and wires
 * dragging. A drag shifts the moved panel by pixels and publishes the shift as a fraction of the
 * parent size through AutoHudMoved. Each other instance with equal position params converts that
 * fraction back to pixels for its own parent.
 */
using System;
using Common;
using DoubleExtensions = Common.DoubleExtensions;
using Placeholders;
using App.Hud.Display;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.Common;
using ZenreVex.Model;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Events;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Payload is the panel that moved and its shift as a fraction of its parent size.
    /// </summary>
    public class AutoHudMoved : CompositePresentationEvent<(AutoHudViewLogical, RelativePoint delta)>
    {
    }

    public class AutoHudViewLogical : FrameworkElementLogical
    {
        [NotNull]
        public readonly AutoHudContext Ctx;

        [NotNull]
        public HudElementPositionParams HudElementPositionParams;

        [NotNull]
        private readonly ICollection<int> _hitFiltersIds;

        [NotNull] private List<int> _bestFiltersId;

        public bool IsReplayer => Ctx.StatisticsViewContext.HasHeader;

        public AutoHudViewLogical(
            [NotNull] AutoHudContext ctx,
            [CanBeNull] ICollection<int> hitFiltersIds,
            HudElementPositionParams hudElementPositionParams
        )
        {
            Ctx = ctx;
            HudElementPositionParams = hudElementPositionParams;
            _hitFiltersIds = hitFiltersIds ?? new List<int>();
            _bestFiltersId = _hitFiltersIds?.Count > 0
                ? AutoHud.GetBestMatchedFilters(_hitFiltersIds, ctx)
                : new List<int>();
            // Every instance subscribes to the global event, so each receives moves published by
            // all others and filters them in the handler.
            global::Common.Workflow.EventAggregator.GetEvent<AutoHudMoved>().Subscribe(AutoHudMoved_Handler);
        }

        public void Update([CanBeNull] ICollection<int> hitFiltersIds)
        {
            List<int> newFilterIds = hitFiltersIds != null && hitFiltersIds.Count > 0
                ? AutoHud.GetBestMatchedFilters(hitFiltersIds, Ctx)
                : new List<int>();
            // RequiresUpdate is set only when ContainstSameElementsRegardlessOrder returns false,
            // so repeating the same hits leaves the view as it is.
            if (!_bestFiltersId.ContainstSameElementsRegardlessOrder(newFilterIds))
            {
                _bestFiltersId = newFilterIds;
                RequiresUpdate = true;
            }
        }

        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            return GetRootView();
        }

        public override FrameworkElement GetRootView()
        {
            // With no filters a hidden Border is still returned, so there is always a root to
            // carry properties and movement.
            FrameworkElement root =
                _bestFiltersId.Count <= 0
                    ? new Border() { Visibility = Visibility.Hidden }
                    : AutoHud.GetAutoHudView(Ctx, _bestFiltersId, null);
            this.SetProperties(root);
            MovementBehavior.EnableMoving(root, AutoHudTarget_OnMoved);
            return root;
        }

        private void AutoHudTarget_OnMoved(object movedSender, MovingHelper.MovedEventArgs args)
        {
            FrameworkElement senderSelf = (FrameworkElement)movedSender;

            var parentSize = Ctx.StatisticsViewContext.DisplayMode?.ParentSizeForElement();
            Grid commonGrid = senderSelf.FindParent<Grid>();

            // Without a known parent size or an enclosing Grid the drag is neither applied nor
            // broadcast.
            if (!parentSize.HasValue || commonGrid == null)
                return;

            Margin =
                Margin.Shift(args.Delta.X, args.Delta.Y);

            // An 80 by 30 pixel drag in an 800 by 600 parent becomes (0.1, 0.05); if the panel
            // ended outside its parent, the clamp correction is added before publishing.
            Point normalizedDelta = MovementBehavior.NormalizePoint(parentSize.Value, args.Delta);
            Point deltaWithAlignedPopup = MovementBehavior.IsOutsideParent(senderSelf)
                ? normalizedDelta.Shift(MovementBehavior.ClampToParent(senderSelf, parentSize.Value))
                : normalizedDelta;

            global::Common.Workflow.EventAggregator
                .GetEvent<AutoHudMoved>()
                .Publish((this, new RelativePoint(deltaWithAlignedPopup)));
        }

        private void AutoHudMoved_Handler((AutoHudViewLogical viewLogical, RelativePoint delta) arg)
        {
            AutoHudMoved_Handler(arg.viewLogical, arg.delta);
        }

        private void AutoHudMoved_Handler(AutoHudViewLogical sender, RelativePoint delta)
        {
            // The sender itself is skipped as well, because its margin was already shifted in
            // AutoHudTarget_OnMoved.
            if (!sender.HudElementPositionParams.EqualsIgnoringIsReplayer(HudElementPositionParams) ||
                ReferenceEquals(sender, this))
                return; // this moving event belongs to panel from another table

            // Replayer and live-game panels move together only when SynscronizeHUDWithRealGame is
            // on.
            if (!ConfigReplayer.I.SynscronizeHUDWithRealGame && IsReplayer != sender.IsReplayer)
                return;

            var parentSize = Ctx.StatisticsViewContext.DisplayMode?.ParentSizeForElement();
            if (parentSize == null)
                return;

            // The relative delta is scaled by this panel's own parent size, so (0.1, 0.05) becomes
            // 80 by 30 in an 800 by 600 parent and 40 by 15 in a 400 by 300 one.
            Margin =
                Margin.Shift(parentSize.Value.Width * delta.Value.X, parentSize.Value.Height * delta.Value.Y);

            MovementBehavior.ApplyShift(RootView, parentSize.Value, delta.Value);
        }
    }
}
