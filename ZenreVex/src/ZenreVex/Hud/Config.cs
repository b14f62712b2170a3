using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Config;
using ZenreVex.Model;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Hud
{
    /// <summary>
    /// HUD position configuration based on the user's inputs
    /// </summary>
    [Save("HudPositions.cg", SaveMethods.Proto)]
    [ProtoBuf.ProtoContract]
    public partial class ConfigHudPositioning : IHasOnLoaded
    {
        [ProtoBuf.ProtoMember(1)]
        public ImmutableList<HudPositionDelta> UserDeltas 
            { get; protected set; } = ImmutableList<HudPositionDelta>.Empty;

        [ProtoBuf.ProtoMember(2)]
        public bool SynchronizeReplayerHud { get; set; } = false;

        /// <summary>
        /// Deltas that add up to no shift (an item moved back to where it was) place nothing
        /// differently: they are dropped once the file is read.
        /// </summary>
        public void OnLoaded()
        {
            UserDeltas = UserDeltas.RemoveAll(d => d.Delta.IsDefault());
        }

        public IEnumerable<HudPositionDelta> OnUserShift(HudPositionId positionId, RelativePoint delta)
        {
            // The list is immutable, so the property is reassigned with the new list; the stored
            // delta accumulates, and a first move for an id adds a new entry holding the shift
            // itself.
            UserDeltas = UserDeltas.Shift(positionId, delta);

            // Get throws if the id is missing, but Shift has just added or replaced it, so this
            // always finds the entry. Callers only see this change once they enumerate the
            // sequence.
            yield return UserDeltas.Get(positionId);

            // Mirroring runs only when sync is on and the context is not the enum's default value;
            // a Replayer move goes to Default and any other context goes to Replayer.
            if (SynchronizeReplayerHud && positionId.ContextType != default(HudPositionContextTypes))
            {
                var replayerHudPositionId = positionId.WithContextType(positionId.ContextType == HudPositionContextTypes.Replayer
                    ? HudPositionContextTypes.Default : HudPositionContextTypes.Replayer);

                // The mirror copies the source's new total offset (the old total plus this move)
                // and does not add the move onto the mirror's old value, so both contexts end up
                // with the same offset.
                UserDeltas = UserDeltas.ReplaceDelta(new HudPositionDelta(replayerHudPositionId, UserDeltas.FindDelta(positionId)));

                yield return UserDeltas.Get(replayerHudPositionId);
            }
        }

    }

    /// <summary>
    /// Contextual stuff about table that is needed to place HUD properly
    /// </summary>
    public class HudPositionTableContext
    {
        public Poker.Rooms Room;
        public int TableSize;
        public Poker.GameTypesRange GameTypesRange;
        public HudPositionContextTypes ContextType;
        public ConfigHudPositioning Config;

        public EventAggregator EventAggregator;
        public Func<Size> GetTableAreaSize;
    }

    /// <summary>
    /// Event is fired when HUD item position 
    /// is changed according to user's inputs
    /// </summary>
    public class HudItemMoved : CompositePresentationEvent<HudPositionDelta> { }

    /// <summary>
    /// Event is fired when HUD item position 
    /// is changed according to user's inputs
    /// </summary>
    public class HudItemPositionConfigChanged : CompositePresentationEvent<HudPositionDelta> { }
    
    /// <summary>
    /// Event is fired when HUD positions config is cleared
    /// </summary>
    public class ConfigHudPositionsCleared : CompositePresentationEvent<object> { }

    /// <summary>
    /// Hud item positioning
    /// </summary>
    public static class HudPositioning
    {
        /// <summary>
        /// Where a HUD element goes in the HUD area: the position saved for it (ConfigHudPositions)
        /// or else its seat origin, both as fractions of the area, scaled to the area and shifted by
        /// its margins.
        /// </summary>
        public static Point GetPosition(HudElementPositionParams pars, Size areaSize, double marginX, double marginY, string tableTheme)
        {
            var relative = ConfigHudPositions.Instance.GetPosition(pars)
                           ?? HudOriginsProvider.GetOrigin(pars.SeatNmb, pars.TableSize, pars.Room, tableTheme);
            return new Point(relative.X * areaSize.Width + marginX, relative.Y * areaSize.Height + marginY);
        }


        /// <summary>
        /// Sets commands is needed for in-play HUD positioning
        /// </summary>
        public static readonly DependencyProperty HudItemPositionConfigChangedHandlerProperty
            = DependencyProperty.RegisterAttached(
                "HudItemPositionConfigChangedHandler",
                typeof(Action<HudPositionDelta>),
                typeof(HudPositioning),
                new PropertyMetadata(null));

        /// <summary>
        /// Sets commands is needed for in-play HUD positioning
        /// </summary>
        public static Action<HudPositionDelta> GetHudItemPositionConfigChangedHandler(DependencyObject obj)
        {
            return (Action<HudPositionDelta>)obj.GetValue(HudItemPositionConfigChangedHandlerProperty);
        }

        /// <summary>
        /// Sets commands is needed for in-play HUD positioning
        /// </summary>
        public static void SetHudItemPositionConfigChangedHandler(
            DependencyObject obj, Action<HudPositionDelta> value)
        {
            obj.SetValue(HudItemPositionConfigChangedHandlerProperty, value);
        }

        // Using a DependencyProperty as the backing store for ConfigHudPositionChangedHandler.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ConfigHudPositionChangedHandlerProperty =
            DependencyProperty.RegisterAttached("ConfigHudPositionChangedHandler", typeof(Action<object>), 
                typeof(HudPositioning), new PropertyMetadata(null));

        /// <summary>
        /// Sets commands is needed for in-play HUD positioning
        /// </summary>
        public static Action<object> GetConfigHudPositionChangedHandler(DependencyObject obj)
        {
            return (Action<object>)obj.GetValue(ConfigHudPositionChangedHandlerProperty);
        }

        /// <summary>
        /// Sets commands is needed for in-play HUD positioning
        /// </summary>
        public static void SetConfigHudPositionChangedHandler(
            DependencyObject obj, Action<object> value)
        {
            obj.SetValue(ConfigHudPositionChangedHandlerProperty, value);
        }


        /// <summary>
        /// Update config and take care about propagation of HUD position according to user's input
        /// </summary>
        private static void OnHudPositionChanged(HudPositionId hudPositionId, Point absoluteDelta, HudPositionTableContext tableContext)
        {
            // The pixel drag is divided by the current table area size, so 40px on an 800px-wide
            // area is stored as 0.05 and still fits after a resize.
            var relativeDelta = absoluteDelta.ToRelativePoint(tableContext.GetTableAreaSize());

            //do not update anything when user only moved delta on zero
            if (relativeDelta.IsDefault())
                return;

            var eventAggregator = tableContext.EventAggregator;
            var hudItemPositionConfigChanged = eventAggregator.GetEvent<HudItemPositionConfigChanged>();

            // Each delta is published after the config has already changed, so subscribers that
            // read UserDeltas see the new value.
            tableContext.Config.OnUserShift(hudPositionId, relativeDelta)
                .ForEach(d =>
                {
                    hudItemPositionConfigChanged.Publish(d);
                });
        }

        /// <summary>
        /// Takes HUD position in order from config and applies it
        /// </summary>
        private static void RepositionInTableHud(FrameworkElement element, HudPositionId hudPositionId, HudPositionTableContext tableContext)
        {
            PositionInTableHud(element, hudPositionId, tableContext);
        }

        private static void RepositionInTableHud(FrameworkElement element, HudPositionId hudPositionId, HudPositionDelta positionChanged,
            HudPositionTableContext tableContext)
        {
            // Every subscriber receives every change, so each element ignores the ones that do not
            // match its own id.
            if (!positionChanged.PositionId.Equals(hudPositionId))
                return;

            PositionInTableHud(element, hudPositionId, tableContext);
        }

        /// <summary>
        /// Applies delta to position of element
        /// </summary>
        public static T ShiftInTableHud<T>(this T element, 
            RelativePoint relativeDelta, HudPositionTableContext ctx) where T : FrameworkElement
        {
            return element.ShiftMargin(relativeDelta.ToAbsolute(ctx.GetTableAreaSize()));
        }

        /// <summary>
        /// Takes HUD position in order from config and applies it
        /// </summary>
        public static T PositionInTableHud<T>(this T element, HudPositionId positionId, HudPositionTableContext ctx) where T : FrameworkElement
        {
            // Only the left and top margins are set, so the position is measured from the
            // element's top-left corner within its container.
            return element.WithMargin(positionId.GetAbsolutePositionOnTable(ctx).ToMargin());
        }

        /// <summary>
        /// Hud element position in absolute values
        /// </summary>
        public static Point GetAbsolutePositionOnTable(this HudPositionId positionId, HudPositionTableContext ctx)
        {
            return positionId.GetRelativePositionOnTable(ctx).ToAbsolute(ctx.GetTableAreaSize());
        }

        private static Thickness ToMargin(this Point self)
        {
            return new Thickness(self.X, self.Y, 0, 0);
        }

        /// <summary>
        /// Get position of hud element on table in relative values
        /// </summary>
        public static RelativePoint GetRelativePositionOnTable(this HudPositionId positionId, HudPositionTableContext ctx)
        {
            // The seat origin comes from the seat, table size and room. The user's offset is added
            // to it, with zero when there is none, e.g. origin (0.2, 0.3) plus (0.05, -0.1) gives
            // (0.25, 0.2).
            return new RelativePoint(HudOriginsProvider.GetOrigin(positionId.SeatNmb, positionId.TableSize, positionId.Room, null))
                .Shift(positionId.GetUserDelta(ctx));
        }

        /// <summary>
        /// Cleanup data that is not actual to current user statpage items
        /// </summary>
        public static ImmutableList<HudPositionDelta> RemoveUnusedStatPageItemShifts(
            this ImmutableList<HudPositionDelta> shifts,
            HashSet<Guid> userItemIds)
        {
            // Only stat page items are pruned, and only those whose guid is not in the set. Other
            // item types are kept no matter what.
            return shifts.RemoveAll(p => p.PositionId.ItemType == HudPositionedItemTypes.StatPageItem
                                         && !userItemIds.Contains(p.PositionId.ItemGuid));
        }

        /// <summary>
        /// Shifts on specified delta
        /// </summary>
        public static ImmutableList<HudPositionDelta> Shift(this ImmutableList<HudPositionDelta> deltas, HudPositionId positionId, RelativePoint shiftDelta)
        {
            // Only the first match is changed. Its entry is removed and re-added at the end, so
            // list order follows how recently an item was moved.
            for (var i = 0; i < deltas.Count; i++)
            {
                var p = deltas[i];
                if (p.PositionId.Equals(positionId))
                    return deltas.RemoveAt(i)
                        .Add(new HudPositionDelta(positionId, p.Delta.Shift(shiftDelta)));
            }

            // With no match the shift becomes the whole offset, since the starting offset is zero.
            return deltas.Add(new HudPositionDelta(positionId, shiftDelta));
        }

        /// <summary>
        /// Get user's HUD position for setting
        /// </summary>
        /// <exception cref="InvalidOperationException">If not found</exception>
        public static HudPositionDelta Get(this ImmutableList<HudPositionDelta> deltas, HudPositionId positionId)
        {
            return deltas.FirstOrDefault(p => p.PositionId.Equals(positionId)) 
                ?? throw new InvalidOperationException($"{nameof(HudPositionDelta)} not found for {positionId}");
        }

        /// <summary>
        /// Finds user's HUD position for setting or null
        /// </summary>
        public static HudPositionDelta Find(this ImmutableList<HudPositionDelta> deltas, HudPositionId positionId)
        {
            return deltas.FirstOrDefault(p => p.PositionId.Equals(positionId));
        }

        /// <summary>
        /// Get user's delta of hud element position in relative values
        /// </summary>
        public static RelativePoint GetUserDelta(this HudPositionId positionId, HudPositionTableContext ctx)
        {
            return ctx.Config.UserDeltas.FindDelta(positionId);
        }

        /// <summary>
        /// Get user's HUD position for setting or zero delta if not found
        /// </summary>
        public static RelativePoint FindDelta(this IEnumerable<HudPositionDelta> deltas, HudPositionId positionId)
        {
            // A missing id gives a zero offset, so unmoved items sit at their seat origin.
            return deltas.FirstOrDefault(p => p.PositionId.Equals(positionId))?.Delta ?? new RelativePoint(0d, 0d);
        }

        public static ImmutableList<HudPositionDelta> ReplaceDelta(this ImmutableList<HudPositionDelta> shifts, HudPositionDelta delta)
        {
            // Only the first matching entry is replaced, and a missing one is appended, so one
            // call never adds a second entry for an id.
            var toRemove = shifts.FirstOrDefault(d => d.PositionId.Equals(delta.PositionId));

            if (toRemove == null)
                return shifts.Add(delta);

            return shifts.Replace(toRemove, delta);
        }
    }
}
