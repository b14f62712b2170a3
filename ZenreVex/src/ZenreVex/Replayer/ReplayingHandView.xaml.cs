/*
 * Plays the board-card slide animations requested by the hand view model, and reports this
 * control's size back to config and to the view model. The handlers for StreetCardsAnimated and
 * StreetCardsBackAnimated are attached whenever DataContext becomes a non-null view model. Forward
 * animations slide new cards out to their places, starting from where earlier cards lie. Backward
 * animations slide the cards back and pass a callback that trims the view model's BoardCards.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using dalbeRel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZenreVex.Replayer
{
    public partial class ReplayingHandView : UserControl
    {
        public ReplayingHandView()
        {
            InitializeComponent();

            SizeChanged += ReplayingHandView_SizeChanged;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // The handlers are attached to each new view model as it becomes the DataContext.
            if (e.Property.Name == "DataContext" && ViewModel != null)
            {
                ViewModel.StreetCardsAnimated += OnStreetCardsAnimated;
                ViewModel.StreetCardsBackAnimated += OnStreetCardsBackAnimated;
            }
        }

        public ReplayerHandViewModel ViewModel
        {
            get { return (ReplayerHandViewModel)DataContext; }
        }

        private void OnStreetCardsAnimated(Streets street)
        {
            try
            {
                if (street == Streets.Flop)
                {
                    // The flop brings three cards at once
                    for (int i = 0; i < 3; i++)
                    {
                        // Card i starts 0.75·i card widths to the left. With a width of 40, card 2
                        // starts 60 px left, so the three cards spread out from the first card's
                        // spot.
                        var boardCard = BoardCardsControl.ItemContainerGenerator.ContainerFromIndex(i).Cast<UIElement>();
                        // Containers that come back null are skipped.
                        if (boardCard != null)
                        {
                            boardCard.Opacity = 0;
                            boardCard.AnimateTranslate(-ViewModel.BoardCardWidth * 0.75 * i, 0, 0, 0,
                                EasingMode.EaseOut, EasingMode.EaseOut, 1, null, 200, true, 0, 0);
                        }
                    }
                }
                else
                {
                    // Later streets animate one card, the container at index (int)street - 1.
                    var boardCard = BoardCardsControl.ItemContainerGenerator.ContainerFromIndex((int)street - 1).Cast<UIElement>();
                    if (boardCard != null)
                    {
                        boardCard.Opacity = 0;
                        boardCard.AnimateTranslate(-(ViewModel.BoardCardWidth * 0.75), 0, 0, 0,
                            EasingMode.EaseOut, EasingMode.EaseOut, 1, null, 200, true, 0, 0);
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors are logged, not rethrown, so they do not reach the view model that raised
                // the event.
                LogSessions.Replayer.LogException("in ReplayingHandView.OnStreetCardsAnimated", exp);
            }
        }

        private void OnStreetCardsBackAnimated(Streets street)
        {
            if (street == Streets.Flop)
            {
                for (int i = 0; i < 3; i++)
                {
                    var boardCard = BoardCardsControl.ItemContainerGenerator.ContainerFromIndex(i).Cast<UIElement>();

                    if (boardCard == null) continue;

                    // This reverses the forward slide. Each of the three animations carries the
                    // callback that sets BoardCards to null.
                    boardCard.AnimateTranslate(0, 0, -ViewModel.BoardCardWidth * 0.75 * i, 0,
                        EasingMode.EaseOut, EasingMode.EaseOut, 0,
                        () => { ViewModel.BoardCards = null; }, 200, true, 0, 50);
                }

            }
            else
            {
                var boardCard = BoardCardsControl.ItemContainerGenerator.ContainerFromIndex((int)street - 1).Cast<UIElement>();
                if (boardCard == null) return;

                // The callback keeps the first (int)street - 1 cards, dropping the animated card
                // and any cards after it.
                boardCard.AnimateTranslate(0, 0, -(ViewModel.BoardCardWidth * 0.75), 0,
                EasingMode.EaseOut, EasingMode.EaseOut, 0,
                () => { ViewModel.BoardCards = ViewModel.BoardCards.Take((int)street - 1).ToList(); }, 200, true, 0, 50);
            }
        }

        private void ReplayingHandView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var viewModel = ViewModel;
            // Skipped until the grid has a laid-out width and a view model is bound, so a zero
            // width is never saved.
            if (ContentGrid != null && ContentGrid.ActualWidth > 0 && viewModel != null)
            {
                // Mini and full replayers keep separate saved widths.
                if (viewModel.IsMini)
                    ConfigReplayer.I.MiniReplayerWidth = ActualWidth;
                else
                    ConfigReplayer.I.ReplayerWidth = ActualWidth;

                ConfigReplayer.I.Save();
                // After saving, the full control size is pushed to the view model.
                viewModel.ReplayerSize = new Size(ActualWidth, ActualHeight);
            }
        }
    }
}
