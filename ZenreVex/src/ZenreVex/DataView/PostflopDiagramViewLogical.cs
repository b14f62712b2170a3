/*
 * Builds the render data for one postflop diagram from filtered statistics and shows it either as
 * drawn bars or as a text summary, with hover popups that list the hands behind each group. The
 * constructor fixes the filter options, subscribes to filter changes so that RecreateCells
 * rebuilds Cells and flags an update, and then fills Cells once. GetDiagramDataProxy fetches the
 * data and passes IsHandAppropriateForPreflopActionFilter, which limits hands by hero, bet sizing
 * and board group. GetRootView returns a text view when the context is loaded; otherwise it
 * returns a PostflopDiagramBorder that reads Cells and the weak-hands fields directly. Hover
 * handlers query the proxy again on each hover.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using MaterialBrataRo;
using Placeholders;
using PostflopDiagramRendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    public class PostflopDiagramViewLogical : FrameworkElementLogical
    {
        #region fields
        /// <summary>
        /// Static, so one brush cache is shared by every diagram instance and its border.
        /// </summary>
        public static BrushCache PostflopDigramBrushCache = new BrushCache();

        public const double MinWidthPerCell = 25;
        public const double MinHeightPerCell = 15;

        /// <summary>
        /// Copied onto the drawing canvas as its minimum size. A zero MinHeight on a horizontal
        /// diagram makes GetRootView fix the height at 16.
        /// </summary>
        public double MinWidth;
        public double MinHeight;

        private readonly PostflopDiagramCellContent m_diagram;
        private readonly StatisticsViewData m_data;
        private readonly ViewState m_context;
        private readonly bool m_vsHero;
        private readonly int m_betSizingId;
        private readonly int m_boardGroupId;

        /// <summary>
        /// Read by PostflopDiagramBorder on each render to decide whether the weak label is drawn.
        /// </summary>
        public bool ShowWeakHandsPercent;
        /// <summary>
        /// Assigned only while ShowWeakHandsPercent is true, and the border reads it only in that
        /// case.
        /// </summary>
        public int WeakHandsPercent;

        private readonly bool m_preflopExcludeIfFacedRaiseOrBetInRange;

        /// <summary>
        /// Public, mutable list that RecreateCells refills in place. The list is handed to each new
        /// cell's constructor while it is still being filled.
        /// </summary>
        public List<PostflopDiagramCellRenderData> Cells = new List<PostflopDiagramCellRenderData>();

        private readonly Brush m_grayBrush = "#7f7f7f".ToBrush();

        #endregion fields

        #region constructor
        public PostflopDiagramViewLogical(
            PostflopDiagramCellContent diagram,
            StatisticsViewData data, ViewState context, bool vsHero = false, int betSizingId = 0, int boardGroupId = 0)
        {
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;

            m_diagram = diagram;
            m_data = data;
            m_context = context;
            m_vsHero = vsHero;
            m_betSizingId = betSizingId;
            m_boardGroupId = boardGroupId;

            // Research contexts that use a custom filter and HUD popups read separate config
            // settings. The exclusion is forced off whenever the context is the hero.
            m_preflopExcludeIfFacedRaiseOrBetInRange = (m_context.GetUseCustomFilter()
                ? ConfigPostflopDiagram.Instance.ExcludeIfFacedRaiseOrBetInRangeResearch
                : ConfigPostflopDiagram.Instance.ExcludeIfFacedRaiseOrBetInHudPopups)
                && !m_context.isHero;

            // The subscription is keyed by filter id, player alias and game types range. It
            // receives this instance and a callback on it; when FiltersChanged is null, filter
            // changes never rebuild the cells.
            context.FiltersChanged?.Subscribe(diagram.FilterId,
                data.PlayerAliasKey,
                data.GameTypeProfile.GameTypesRange,
                this, x => x.RecreateCells());

            CreateCells();
        }
        #endregion constructor

        /// <summary>
        /// The list must be cleared first because CreateCells only appends. RequiresUpdate then
        /// marks the view for refresh.
        /// </summary>
        private void RecreateCells()
        {
            Cells.Clear();
            CreateCells();
            RequiresUpdate = true;
        }

        private void CreateCells()
        {
            // get diagram data
            PostflopDiagramDataProxy diagramProxy = GetDiagramDataProxy(m_diagram.FilterId);
            // With no data or zero total hands, Cells stays empty and GetRootView collapses the
            // diagram.
            if (diagramProxy == null || diagramProxy.TotalHands == 0) return;

            // create cells render data
            foreach (PostflopDiagramCellDataProxy cellProxy in diagramProxy.ListCellDataProxies
                .Where(x => x.HitedHandsCount > 0))
            {
                // Groups with no hit hands get no cell. Each new cell receives the cells created
                // before it through the shared list.
                Cells.Add(new PostflopDiagramCellRenderData(m_diagram, cellProxy, diagramProxy, Cells));
            }

            // weak
            ShowWeakHandsPercent = m_diagram.IsOptionsPersonal
                ? m_diagram.ShowWeakHandsPercent
                : ConfigPostflopDiagram.Instance.ShowWeakHandsPercent;

            // Sums the hit hands of weak groups over the total, with banker's rounding: 13 weak
            // hands out of 40 give 32.5, which rounds to 32.
            if (ShowWeakHandsPercent)
                WeakHandsPercent = (int)Math.Round(diagramProxy.ListCellDataProxies.Where(x => x.FilterGroup.IsWeak).Sum(x => x.HitedHandsCount) * 100.0 / diagramProxy.TotalHands);
        }

        private PostflopDiagramDataProxy GetDiagramDataProxy(int filterId)
        {
            // If no filter entity has this id, the context's custom filter is used instead.
            Filter filter = filterId.FindEntity<Filter>() ?? m_context.GetCustomFilter();

            // Returning null here is what makes CreateCells leave Cells empty.
            if (filter == null || m_data.StatData == null) return null;

            // The fourth argument is true when no custom filter is in use, and the last applies
            // the exclusion decided in the constructor.
            return m_data.StatData.GetPostlopDiagramDataProxy(filter, m_data.IsOmahaFamily, IsHandAppropriateForPreflopActionFilter, !m_context.GetUseCustomFilter(), m_preflopExcludeIfFacedRaiseOrBetInRange);
        }

        #region render
        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            return GetRootView();
        }

        public override FrameworkElement GetRootView()
        {
            // Loaded contexts get a text summary instead of the drawn bars.
            if (m_context.IsLoaded) return CreateTextView();

            // The border keeps a reference to this object and reads Cells and the weak-hands
            // fields each time it renders.
            var drawingCanvas = SetProperties(new PostflopDiagramBorder(this, PostflopDigramBrushCache));
            drawingCanvas.MinHeight = MinHeight;
            drawingCanvas.MinWidth = MinWidth;
            if (!m_diagram.IsVertical && MinHeight.IsAlmostZero())
                drawingCanvas.Height = 16; // just for looks of maximum designer window

            var border = new ClippingBorder { CornerRadius = new CornerRadius(3), Child = drawingCanvas };
            // Hidden when there are no cells or when every cell has a hand count of zero.
            if (Cells.Count == 0 || !Cells.Any(x => x.HandsCount > 0))
                border.Visibility = Visibility.Collapsed;

            DrawnElementMouseEvents.SetEnabled(drawingCanvas, true);
            DrawnElementMouseEvents.AddMouseHoverDrawnElementHandler(drawingCanvas, OnCellHovered);
            drawingCanvas.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;

            return border;
        }

        private FrameworkElement CreateTextView()
        {
            TextBlock textBlock = new TextBlock
            {
                FontSize = 12,
                Foreground = ConfigPostflopDiagram.RestrictedDiagramTextForegound,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            };

            // Group abbreviations are joined with gray " / " separators. Each Run's Tag holds the
            // group id that OnPopupWindowMouseEnterRestricted reads back.
            for (int i = 0; i < Cells.Count; i++)
            {
                var cell = Cells[i];
                if (i != 0)
                    textBlock.Inlines.Add(new Run(" / ") { Foreground = m_grayBrush });

                var filterGroupRun = new Run(cell.FilterGroup.Abbreviation)
                {
                    Tag = cell.FilterGroupId // tag is used for popup window
                };
                MouseHovering.SetEnable(filterGroupRun, true);
                MouseHovering.AddMouseHoverHandler(filterGroupRun, OnPopupWindowMouseEnterRestricted);
                MouseHovering.SetDelayMs(filterGroupRun, ConfigStatsPopupGeneral.HoverDelay(m_context.IsReadOnly));
                filterGroupRun.MouseLeave += (o, e) =>
                {
                    filterGroupRun.FontWeight = FontWeights.Normal;
                    PopupTreeHelper.OnMousLeaveRootElement(o, e);
                };

                textBlock.Inlines.Add(filterGroupRun);
            }

            // The total is appended only when positive: cells with 12 and 8 hands add " (20)"
            // after the abbreviations.
            int total = Cells.Sum(x => x.HandsCount);
            if (total > 0)
            {
                Run totalRun = new Run($" ({total})")
                {
                    Tag = 0 // tag indicates group id, so 0 is passed for all hands
                };

                MouseHovering.SetEnable(totalRun, true);
                MouseHovering.AddMouseHoverHandler(totalRun, OnPopupWindowMouseEnterRestricted);
                MouseHovering.SetDelayMs(totalRun, ConfigStatsPopupGeneral.HoverDelay(m_context.IsReadOnly));
                totalRun.MouseLeave += (o, e) =>
                {
                    totalRun.FontWeight = FontWeights.Normal;
                    PopupTreeHelper.OnMousLeaveRootElement(o, e);
                };

                textBlock.Inlines.Add(totalRun);
            }

            // Leaving the whole text block clears the bold weight from every run, not just the
            // last one hovered.
            textBlock.MouseLeave += (o, e) =>
            {
                textBlock.Inlines.OfType<Run>().ForEach(x => { x.FontWeight = FontWeights.Normal; });
            };

            return textBlock;
        }

        private void OnPopupWindowMouseEnterRestricted(object obj, RoutedEventArgs e)
        {
            // The sender must be a Run whose Tag is a boxed int, as set in CreateTextView;
            // otherwise the casts throw.
            var currentCell = (Run)obj;
            currentCell.FontWeight = FontWeights.Bold;

            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(currentCell);

            int groupId = (int)currentCell.Tag;
            // Group id 0 lists all grouped hands, and any other id lists only that group's hands.
            // The proxy is fetched again for each hover.
            PopupWindow popupWindow = WrapForPopup(groupId == 0 ? PopupWindow.CreateHandsListPopup(HandListView.Create(GetHandsIdsGrouped(GetDiagramDataProxy(m_diagram.FilterId)).ToList()).RestrictHeight()) : PopupWindow.CreateHandsListPopup(HandListView.Create(GetHandsIdsGrouped(GetDiagramDataProxy(m_diagram.FilterId), groupId).ToList()).RestrictHeight()));
            // The title is null when no filter group has this id.
            popupWindow.Title = groupId == 0 ? "all hands" : groupId.FindEntity<FilterGroup>()?.Abbreviation;

            // Registers the popup as the run's child and, when a parent window is found, as that
            // window's child too.
            PopupTreeHelper.SetGuid(currentCell, popupWindow);
            PopupTreeHelper.SetParentElement(popupWindow, currentCell);
            PopupTreeHelper.SetChildPopupWindow(currentCell, popupWindow);

            Window currentParentWindow = currentCell.FindParentWindow();
            if (currentParentWindow != null) PopupTreeHelper.SetChildPopupWindow(currentParentWindow, popupWindow);

            popupWindow.Show();
            MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popupWindow, (o, args) => PreflopDiagramViewLogical.OnPopupWindowMouseLeaveRestricted(o, null));
        }

        private void OnCellHovered(object obj, DrawnElementEventArgs args)
        {
            var drawingCanvas = (UIElement)obj;
            // In read-only contexts the HUD config can switch these popups off entirely.
            if (m_context.IsReadOnly && ConfigHudGeneral.I.DisablePopups)
                return;

            // The drawn element is expected to be a cell render data, as produced by the border's
            // hit test.
            var postflopCell = args.DrawnElement.Cast<PostflopDiagramCellRenderData>();
            var cellProxy = GetDiagramDataProxy(m_diagram.FilterId);

            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(drawingCanvas);
            var popupWindow = WrapForPopup(new PopupWindow(5, 5) // initial width and height should be small so it don't move too much while initializing
            {
                EnableRootScrollViewer = false, // scroll should be below heroes label
                Content = new PostflopDiagramLargeView(cellProxy, FocusedPlayerProviderFactory.FromContext(m_data, m_context), m_context.GetNoteGroups(), m_context, m_diagram.FilterId, GetHandViewPropsCollection(cellProxy, postflopCell.FilterGroupId))
            });

            PopupTreeHelper.SetGuid(drawingCanvas, popupWindow);
            PopupTreeHelper.SetParentElement(popupWindow, drawingCanvas);
            PopupTreeHelper.SetChildPopupWindow(drawingCanvas, popupWindow);
            PopupTreeHelper.SetParentDrawnElement(popupWindow, args.DrawnElement);

            Window currentParentWindow = drawingCanvas.FindParentWindow();
            if (currentParentWindow != null) PopupTreeHelper.SetChildPopupWindow(currentParentWindow, popupWindow);

            popupWindow.Show();
            MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popupWindow, (o, e) => PreflopDiagramViewLogical.OnPopupWidnowMouseLeave(o, null));
        }

        /// <summary>
        /// Applies the shared move, pin and close-on-click behaviors and returns the same instance,
        /// so it can wrap a constructor call inline.
        /// </summary>
        private PopupWindow WrapForPopup(PopupWindow popupWindow)
        {
            popupWindow.ReduceHeightToFitWorkingArea()
                .ToMoveWindowByLeftMouse(true)
                .ToPinOnRightClick()
                .ToPinOnMoved(true)
                .ToCloseOnLeftClick(true, null);

            return popupWindow;
        }

        /// <summary>
        /// Builds full hand views for one group; used for the large diagram popup.
        /// </summary>
        private IEnumerable<HandViewProps> GetHandViewPropsCollection(PostflopDiagramDataProxy proxy, int groupID)
        {
            return proxy.GetHandsForGroup(groupID).Select(x => CreateHandViewProps(x));
        }

        private IEnumerable<HandIdViewProps> GetHandsIdsGrouped(PostflopDiagramDataProxy proxy, int groupID)
        {
            return proxy.GetHandsIdsForGroup(groupID).Select(x => CreateHandsIdsViewProps(x));
        }

        private IEnumerable<HandIdViewProps> GetHandsIdsGrouped(PostflopDiagramDataProxy proxy)
        {
            return proxy.GetAllHandsIdsGrouped().Select(x => CreateHandsIdsViewProps(x));
        }
        #endregion render

        #region helpers
        /// <summary>
        /// A hand passes only if all three checks pass. When m_vsHero is set, the hand must be
        /// against the hero, and its HeroId must equal ColumnCount unless ColumnCount is 0. A bet
        /// sizing or board group id of 0 accepts any value. For example, with m_vsHero set and
        /// ColumnCount 2, only vs-hero hands with HeroId 2 pass.
        /// </summary>
        private bool IsHandAppropriateForPreflopActionFilter(PostflopCellHandData hand)
        {
            if (!m_vsHero || (hand.VsHero && (m_context.ColumnCount == 0 || hand.HeroId == m_context.ColumnCount)))
            {
                if (m_betSizingId == 0 || hand.BetSizingId == m_betSizingId)
                {
                    if (m_boardGroupId == 0 || hand.BoardGroupId == m_boardGroupId)
                        return true;
                }
            }

            return false;
        }

        private HandViewProps CreateHandViewProps(HandGrouped handGrouped)
        {
            var hand = handGrouped.Hand;
            // A dirty context takes the nickname from the current room rather than from the stored
            // data.
            return HandViewProps.Create(hand)
                .Player(m_context.IsDirty ? m_context.CurrentRoom.Nickname : m_data.Nickname)
                .Player(FocusedPlayerProviderFactory.FromContext(m_data, m_context))
                .Group(handGrouped.Group)
                .NoteGroups(m_context.GetNoteGroups())
                .Build();
        }

        private HandIdViewProps CreateHandsIdsViewProps(HandIdGrouped handIdGrouped)
        {
            // A dirty context passes no nickname and no alias, leaving player detection to the
            // focused-player provider and the filter.
            return HandIdViewProps.Create(handIdGrouped.HandId)
                .Player(m_context.IsDirty ? null : m_data.Nickname)
                .Player(m_context.IsDirty ? null : (PlayerAliasKey?)m_data.PlayerAliasKey)
                .Player(FocusedPlayerProviderFactory.FromContext(m_data, m_context))
                .DetectPlayerBasedOnFilter(m_context.GetUseCustomFilter())
                .Filter(m_diagram.FilterId)
                .CustomFilter(m_context.GetCustomFilter())
                .Group(handIdGrouped.Group)
                .NoteGroups(m_context.GetNoteGroups())
                .Build();
        }

        #endregion helpers

        public override string ToString()
        {
            Filter filter = m_diagram.FilterId.FindEntity<Filter>();
            // Produces "PD[name][p1 p2]", with the last character of the percent list cut and
            // "null" when the filter is not found.
            return "PD[" + (filter != null ? filter.Name : "null") + "][" + Cells.AggregateToStr(x => x.Percents.ToString() + " ").CutLastChar() + "]";
        }
    }
}
