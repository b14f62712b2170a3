/*
 * Builds a WPF grid showing one poker hand plot in one of two layouts. The collapsed layout is a
 * single column of streets, showdown and buttons. The expanded layout has a resizable side panel
 * of streets plus a main panel with the header, link controls, remarks editor and buttons. The
 * starting layout comes from config and from whether the hand has remarks. Populate clears the
 * grid and rebuilds every child whenever the layout switches or a player is highlighted. An
 * expander toggles the layout and persists the choice to ConfigHandPlot and the window's view
 * model, and the splitter persists column widths to the same config.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.MarkedHands;
using ZenreVex.Properties;
using dalbeRel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    public class HandPlotView : Grid, IHandPlotViewStateObserver
    {
        private HandPlotInfo hand;
        private HandPlotOptions Options;
        private HandPlotHeaderView _HandPlotHeaderView;
        public bool IsExpandedView;
        /// <summary>
        /// The repository is taken from Workflow once per view and answers both the has-remarks
        /// checks and the remarks editor's lookup.
        /// </summary>
        private RemarkedHandsRepository MarkedHands = Workflow.Get<RemarkedHandsRepository>();

        public HandPlotView(HandPlotInfo hand, HandPlotOptions options)
        {
            this.hand = hand ?? throw new ArgumentNullException(nameof(hand));
            this.Options = options ?? throw new ArgumentNullException(nameof(options));
            if (Options.HighlightedPlayer == null)
            {
                // Options is replaced before the hero nickname is assigned, so that write goes to
                // the CloneByProto result; when the caller already set a player, Options stays the
                // caller's object and OnPlayerHighlighted writes into it.
                Options = Options.CloneByProto();
                // If no hero is found, HighlightedPlayer stays null.
                Options.HighlightedPlayer = hand.FindHeroPlayer()?.Nickname;
            }

            Background = "#232323".ToBrush();
            // The view starts expanded only when the saved preference is on and this hand has
            // remarks; a hand without remarks starts collapsed regardless.
            this.IsExpandedView = ConfigHandPlot.I.IsHandWithNotesExpanded && MarkedHands.HasRemarks(hand.Room, hand.GameNumber);
            Populate();
            this.Loaded += HandPlotView_Loaded;
		}

        private void Populate()
        {
            // Clearing children, rows and columns first lets Populate run repeatedly without
            // stacking layouts.
            this.Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            if (IsExpandedView)
            {
                PopulateExpandableView();
                return;
            }

            PopuplateCollapsedView();
        }

        private void PopulateExpandableView()
        {
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star), MinWidth = 300 });
            // The right column's star weight is the reciprocal of the saved ratio. With a ratio of
            // 2 the weights are 1 and 0.5, so the left column gets two thirds of the width, and
            // both columns keep a 300px minimum.
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1 / ConfigHandPlot.I.LeftToRightColumnWidthRatio, GridUnitType.Star), MinWidth = 300 });

            // left view
            var sidePanel = this.AddChild(new Grid(), 0, 0);

            // right view
            var mainPanel = this.AddChild(new Grid(), 1, 0);
            // Three auto rows hold the header, the link controls and the remarks, and the final
            // star row holds the copy and text buttons at the bottom.
            mainPanel.AddRowsAutoHeight(3);
            mainPanel.AddRow(GridUnitType.Star);

            // splitter (needs to go after the right view to show above it, but before any columns to keep its index)
            this.AddChild(new GridSplitter()
            {
                Cursor = Cursors.SizeWE,
                Width = 5,
                Background = Brushes.Transparent,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Stretch
            }, 0, 0).DragCompleted += ColumnResizeCompleted;

            //left view
            foreach (StreetHandPlotInfo s in hand.StreetInfos)
            {
                sidePanel.AddRowAutoHeight();
                var view = new HandPlotStreetView(s, this.Options, hand, this, false);
                // Count - 1 is the index of the row just added, so each street lands in its own
                // new row.
                sidePanel.AddChild(view, 0, sidePanel.RowDefinitions.Count - 1);
                view.Populate();
            }
            if (hand.IsRunItTwice)
            {
                sidePanel.AddRowAutoHeight();
                var view = new HandPlotRunItTwiceView(hand.RunItTwiceInfo);
                sidePanel.AddChild(view, 0, sidePanel.RowDefinitions.Count - 1);
                view.Populate();
            }
            var showdown = new HandPlotShowdownView(hand, this.Options, this).WithMargin(20, 20, 20, 20);
            sidePanel.AddRowAutoHeight();
            // Showdown always takes the last side-panel row, after streets and any run-it-twice
            // section.
            sidePanel.AddChild(showdown, 0, sidePanel.RowDefinitions.Count - 1);
            showdown.Populate();

            // right view
            this._HandPlotHeaderView = new HandPlotHeaderView(hand, this.Options, this);
            mainPanel.AddChild(this._HandPlotHeaderView, 0, 0).WithMargin(20, 20, 20, 0);
            this._HandPlotHeaderView.Populate();

            var leftControls = mainPanel.AddChild(new Grid(), 0, 1);
            leftControls.AddColumn(GridUnitType.Auto).AddColumn(GridUnitType.Star);
            leftControls.AddChild(new HandPlotLinkButton(hand).AlignLeftCenter(), 0, 0);
            leftControls.AddChild(new TextBlock() { Text = HandPlot.GetLinkDescription, TextWrapping = TextWrapping.Wrap, MaxWidth = 320 }
                .WithFontOptions(CaptionFont)
                .AlignLeftCenter().WithMargin(20, 0, 0, 0), 1, 0);

            leftControls.WithMargin(20, 20, 20, 0);

            // Remarks
            mainPanel.AddChild(new HandRemarksView()
            {
                DataContext = new RemarkedHandViewModel(MarkedHands.FindRemarkedHand(hand.Room, hand.GameNumber) ?? new RemarkedHand()
                {
                    GameNumber = hand.GameNumber,
                    Room = hand.Room,
                    HandHistory = hand.HandHistory
                }, MarkedHands, true, null)
            }, 0, 2)
            .WithMargin(20, 20, 20, 0);

            // The buttons sit in star row 3, aligned bottom-left, so they stay at the foot of the
            // main panel however tall the remarks get.
            mainPanel.AddHorizontalStackPanel(0, 3, 1).WithChildren(
                    new HandPlotCopyButton(hand),
                    new HandPlotTextButton(hand)
                )
                .WithMargin(20, 20, 20, 20)
                .AlignLeftBottom();

            // The expander is added last and marked expanded to match this layout.
            AddExpanderView()
                .IsExpanded = true;
        }

        public void PopuplateCollapsedView()
        {
            // Three auto rows are pre-added; streets, run-it-twice, showdown and controls then
            // each append their own row, so the row count grows with the number of streets.
            this.AddRowsAutoHeight(3);
            this.AddColumn(GridUnitType.Star);

            this._HandPlotHeaderView = new HandPlotHeaderView(hand, this.Options, this);

            this.AddChild(this._HandPlotHeaderView, 0, 0).WithMargin(20, 20, 20, 20);
            this._HandPlotHeaderView.Populate();

            foreach (StreetHandPlotInfo s in hand.StreetInfos)
            {
                this.AddRowAutoHeight();
                var view = new HandPlotStreetView(s, this.Options, this.hand, this, false);
                this.AddChild(view, 0, RowDefinitions.Count - 1);
                view.Populate();
            }
            if (this.hand.IsRunItTwice)
            {
                this.AddRowAutoHeight();
                var runItTwiceView = new HandPlotRunItTwiceView(hand.RunItTwiceInfo);
                this.AddChild(runItTwiceView, 0, RowDefinitions.Count - 1);
                runItTwiceView.Populate();
            }
            var showdown = new HandPlotShowdownView(hand, this.Options, this).WithMargin(20, 20, 20, 20);
            this.AddRowAutoHeight();
            this.AddChild(showdown, 0, RowDefinitions.Count - 1);
            showdown.Populate();

            this.AddRowAutoHeight();
            // The link, copy and text buttons take auto columns, and the star column absorbs the
            // remaining width.
            var controlsGrid = this.AddChild(new Grid().WithMargin(20, 0, 20, 20), 0, RowDefinitions.Count - 1);
            controlsGrid.AddColumn(GridUnitType.Auto);
            controlsGrid.AddColumn(GridUnitType.Auto);
            controlsGrid.AddColumn(GridUnitType.Star);

            controlsGrid.AddChild(new HandPlotLinkButton(hand), 0, 0);
            controlsGrid.AddChild(new HandPlotCopyButton(hand), 1, 0).WithMargin(8, 0, 0, 0);
            controlsGrid.AddChild(new HandPlotTextButton(hand), 2, 0).WithMargin(8, 0, 0, 0);

            var expanderView = AddExpanderView();
            expanderView.IsExpanded = false;
            // In the collapsed layout the expander shows whether the hand has notes, since the
            // remarks editor is not visible.
            expanderView.HasNotes = MarkedHands.HasRemarks(hand.Room, hand.GameNumber);
        }

        private HandPlotViewExpander AddExpanderView()
        {
            var expander = new HandPlotViewExpander();
            this.Add(expander, 0, 0, 6, 3, 1);
            expander.IsExpanded = this.IsExpandedView;
            expander.AlignRightTop().WithMargin(0, 20, 20, 0);
            expander.Expanded += (o, e) => OnSwitchedView(true);
            expander.Collapsed += (o, e) => OnSwitchedView(false);

            return expander;
        }

        /// <param name="isInAdvanced">true for expanded / adavanced view, false for basic view</param>
        private void OnSwitchedView(bool isInAdvanced)
        {
            // Events whose state already equals IsExpandedView are ignored, so setting IsExpanded
            // to the current state never rebuilds the grid.
            if(this.IsExpandedView != isInAdvanced)
            {
                this.IsExpandedView = isInAdvanced;
                // The choice becomes the global preference for later hands before the rebuild.
                ConfigHandPlot.I.IsHandWithNotesExpanded = isInAdvanced;
                ConfigHandPlot.I.Save();
                // Populate replaces every child, including the expander that raised this event.
                this.Populate();

                // save expanded state
                var wnd = this.FindParent<HandPlotWindow>().DataContext as HandPlotWindowViewModel;
                // The state reaches the window only when its DataContext is a
                // HandPlotWindowViewModel; otherwise that step is skipped.
                if (wnd != null)
                {
                    wnd.IsExpandedView = isInAdvanced;
                }
            }
            
        }

        /// <summary>
        /// Shared font presets of colour and size; strings such as #50FFFFFF use the #AARRGGBB
        /// form, so the first pair is alpha.
        /// </summary>
        public static FontOptions TextFont = new FontOptions("white", 16);
        public static FontOptions SecondaryTextFont = new FontOptions("#50FFFFFF", 16);
        public static FontOptions CaptionFont = new FontOptions("#656565", 14);
        public static FontOptions HighlightedTextFont = new FontOptions("#31c95a", 16);
        public static FontOptions HighlitedNicknameFont = new FontOptions("#31c95a", 16) { IsUnderlined = true, UnderlineOffset = 3, UnderlineOpacity = 0.3 };
        public static FontOptions WonTextFont = new FontOptions("#31c95a", 14);
        public static FontOptions LostTextFont = new FontOptions("#ff1616", 14);
        public static FontOptions TitleFont = new FontOptions("white", 18) { IsBold = true };
        public static FontOptions ButtonsFont = new FontOptions("#80FFFFFF", 14);

        private void HandPlotView_Loaded(object sender, RoutedEventArgs e)
        {
			this.FindParentWindow().SizeChanged += HandPlotWindow_SizeChanged;
		}

        /// <summary>
        /// Rebuilds the collapsed layout without touching IsExpandedView or the saved preference,
        /// so a later Populate, for example from OnPlayerHighlighted, returns to whatever
        /// IsExpandedView names.
        /// </summary>
        public void SwitchToCollapsedView()
        {
            this.Children.Clear();
            this.RowDefinitions.Clear();
            this.ColumnDefinitions.Clear();

            PopuplateCollapsedView();
        }

        public void SwitchToExpandedView()
        {
            this.RowDefinitions.Clear();
            this.ColumnDefinitions.Clear();
            this.Children.Clear();

            PopulateExpandableView();
        }

        public static FrameworkElement CreateCardsView(string cards)
        {
            return CreateCardsView(cards.ParseCards());
        }

        public static FrameworkElement CreateCardsView(List<Card> cards)
        {
            return new StackPanel() { Orientation = Orientation.Horizontal }.WithChildren
            (
                cards.Select(card => new CardView(card) { CardWidth = 22 }.WithMargin(cards.First()==card?0:5,0,0,0))
                    .ToArray()
            );
        }

        public void OnPlayerHighlighted(string nickname)
        {
            // The whole grid is rebuilt so that the header, streets and showdown all pick up the
            // new highlight from the shared Options.
            Options.HighlightedPlayer = nickname;
            this.Populate();
        }

        private void ColumnResizeCompleted(object sender, EventArgs e)
        {
            // Expanded: the left width is stored with a 300px floor, and the ratio is updated only
            // while the right column is at least 300px. For example, left 600 and right 400 give a
            // ratio of 1.5.
            if (this.IsExpandedView)
            {
                if (ColumnDefinitions.Count > 1)
                {
                    ConfigHandPlot.I.HandViewColumnWidth = Math.Max(300, ColumnDefinitions[0].ActualWidth);
                    if (ColumnDefinitions[1].ActualWidth >= 300)
                    {
                        ConfigHandPlot.I.LeftToRightColumnWidthRatio = ConfigHandPlot.I.HandViewColumnWidth / ColumnDefinitions[1].ActualWidth;
                    }
                    ConfigHandPlot.I.Save();
                }
            }
            else
            {
                if (ColumnDefinitions.Count > 0)
                {
                    // Otherwise the ratio is scaled by the change in the first column. With an old
                    // width of 300 and a ratio of 1.5, a new width of 450 gives a ratio of 2.25,
                    // and 450 is then stored as the width.
                    double newWidth = Math.Max(300, ColumnDefinitions[0].ActualWidth);
                    ConfigHandPlot.I.LeftToRightColumnWidthRatio = newWidth / ConfigHandPlot.I.HandViewColumnWidth * ConfigHandPlot.I.LeftToRightColumnWidthRatio;
                    ConfigHandPlot.I.HandViewColumnWidth = newWidth;
                    ConfigHandPlot.I.Save();
                }
            }
        }
        private void HandPlotWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}
