/*
 * Extension methods that attach hover popups to WPF elements. Each overload creates a
 * PopupTreeController for the element and hands it a factory lambda that builds and configures a
 * PopupWindow, leaving to the controller when that factory runs. The controller is discarded with
 * `_ =`, so this class keeps no reference to it or to any window. Every overload returns the
 * element it was called on, so calls can be chained while building a view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public static class PopupOnHoverHelper
    {
        /// <summary>
        /// Content is passed in already built, so every popup this element opens shows the same
        /// view instance.
        /// </summary>
        public static T WithPopupOnHover<T>(this T el, FrameworkElement contentView, bool isHud) where T : FrameworkElement
        {
            // The window starts at 5 by 5 and its height is then reduced to fit the working area;
            // the hover delay is read from config and depends on isHud.
            _ = new PopupTreeController(el, () => new PopupWindow(5, 5)
            {
                Content = contentView
            }.ReduceHeightToFitWorkingArea().ToMoveWindowByLeftMouse(true).ToPinOnRightClick().ToPinOnMoved(true).ToCloseOnLeftClick(), ConfigStatsPopupGeneral.HoverDelay(isHud));
            return el;
        }

        /// <summary>
        /// The popup window is sized from the two given dimensions rather than starting small like
        /// the other overloads.
        /// </summary>
        public static T WithPopupOnHover<T>(this T el, double preflopDiagramWidth, double preflopDiagramHeight, PreflopDiagramOptions options,
            StatisticsViewData data, Placeholders.ViewState context, bool isSquareCellSize, int currentGroup, bool? isPostflop, bool[] allowedStreetsToBetSizes = null) where T : UIElement
        {
            // The diagram is built inside the factory, so each popup gets a fresh view from the
            // current data.
            _ = new PopupTreeController(el, () => new PopupWindow(preflopDiagramWidth, preflopDiagramHeight)
            {
                Content = new PreflopDiagramViewLogical(options, data, context, isSquareCellSize,
                        currentGroup, isPostflop, allowedStreetsToBetSizes)
                    .GetRootView()
                    .PackedIntoDarkScrollViewer()
            }.ToMoveWindowByLeftMouse(true).ToPinOnRightClick().ToCloseOnLeftClick());
            return el;
        }

        /// <summary>
        /// The preflop diagram of the options, in a popup the size of the diagram.
        /// </summary>
        public static T WithPreflopDiagramOnHover<T>(this T el, PreflopDiagramOptions options, StatisticsViewData data, Placeholders.ViewState context,
            bool vsHero = false, int betSizingId = 0, bool? isRaiseDiagram = null, bool[] preflopRange = null) where T : UIElement
        {
            // The same Edge is used for width and height, so the popup is square; an Edge of 300
            // gives a 300 by 300 window.
            var edge = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(options.SizeId).Edge;
            // Arguments bind by position, so vsHero fills isSquareCellSize, betSizingId fills
            // currentGroup, isRaiseDiagram fills isPostflop and preflopRange fills
            // allowedStreetsToBetSizes.
            return el.WithPopupOnHover(edge, edge, options, data, context, vsHero, betSizingId, isRaiseDiagram, preflopRange);
        }

        /// <summary>
        /// The postflop diagram of the data proxy with its hands.
        /// </summary>
        public static T WithPostflopDigramOnHover<T>(this T el, PostflopDiagramDataProxy diagramDataProxy, Placeholders.ViewState context,
            IFocusedPlayerProvider focusedPlayer, List<NoteGroup> noteGroups, int filter, IEnumerable<HandGrouped> hands) where T : UIElement
        {
            // Forwards to the overload below with isPostflop fixed to true.
            return el.WithPopupOnHover(diagramDataProxy, focusedPlayer, noteGroups, context, filter, true, hands);
        }

        public static T WithPopupOnHover<T>(this T el, PostflopDiagramDataProxy diagramDataProxy, IFocusedPlayerProvider focusedPlayer,
            List<NoteGroup> noteGroups, Placeholders.ViewState context, int filter, bool isPostflop, IEnumerable<HandGrouped> hands) where T : UIElement
        {
            // When hands is null the view gets null rather than an empty sequence. Select is
            // deferred, so hand props are built only when the view enumerates them, each with the
            // same player, note groups and filter as the diagram.
            _ = new PopupTreeController(el, () => new PopupWindow(5, 5)
            {
                Content = new PostflopDiagramLargeView(diagramDataProxy, focusedPlayer, noteGroups,
                        context, filter, 
                        hands?.NotNull().Select(
                h => HandViewProps.Create(h.Hand).Player(focusedPlayer).Group(h.Group)
                                .NoteGroups(noteGroups)
                                .Filter(filter)
                                .Build()))
                    .PackedIntoDarkScrollViewer()
            }.ReduceHeightToFitWorkingArea().ToMoveWindowByLeftMouse(true).ToCloseOnLeftClick().ToPinOnRightClick());
            return el;
        }

        /// <summary>
        /// Builds a hands list popup from the given hand ids; the optional callbacks run on that
        /// window's Closed and Loaded events.
        /// </summary>
        public static T WithPopupOnHover<T>(this T el, List<HandIdViewProps> hands, Action onClosedCallback = null, Action onLoadedCallback = null)
            where T : UIElement
        {
            // No hover delay is passed here, unlike the first overload.
            _ = new PopupTreeController(el, () =>
            {
                // The list view's height is restricted before the window's height is also reduced
                // to the working area.
                var window = PopupWindow
                    .CreateHandsListPopup(HandListView.Create(hands).RestrictHeight())
                    .ReduceHeightToFitWorkingArea()
                    .ToMoveWindowByLeftMouse(true)
                    .ToPinOnRightClick()
                    .ToPinOnMoved()
                    .ToCloseOnLeftClick();

                // Callbacks are attached per created window, so each popup reports its own close
                // and load.
                if (onClosedCallback != null)
                    window.Closed += (_, __) => onClosedCallback();

                // Subscribed before the window is returned, so the handler is in place before any
                // Loaded event the controller triggers.
                if (onLoadedCallback != null)
                    window.Loaded += (s, e) => onLoadedCallback();

                // The configured window goes back to the controller, which opens it.
                return window;
            });

            return el;
        }
    }
}
