/*
 * Holds the two run-it-twice card lists for display and sizes their cards to the replayer window.
 * Both lists are taken from a ReplayerRunItTwiceBoardState at construction. Until
 * OnReplayerSizeChanged runs, card width, height and margin stay at their defaults.
 */
using System.Collections.Generic;
using System.Windows;
using Common;
using dalbeRel;
using ZenreVex.DataView;

namespace ZenreVex.Replayer
{
    public class ReplayerRunItTwiceBoardViewModel : ObservableObject
    {
        public const double RunItTwiceCardScaling = 1.0;
        private List<Card> _firstRunCards;
        public List<Card> FirstRunCards
        {
            get { return _firstRunCards; }
            set { _firstRunCards = value; }
        }
        private List<Card> _secondRunCards;
        public List<Card> SecondRunCards
        {
            get { return _secondRunCards; }
            set { _secondRunCards = value; }
        }
        double _cardWidth;
        public double CardWidth
        {
            get { return _cardWidth; }
            set
            {
                _cardWidth = value;
                RaisePropertyChanged("CardWidth");
            }
        }
        double _cardHeight;
        public double CardHeight
        {
            get { return _cardHeight; }
            set
            {
                _cardHeight = value;
                RaisePropertyChanged("CardHeight");
            }
        }
        private Thickness _marginShift;
        public Thickness MarginShift
        {
            get { return _marginShift; }
            set
            {
                _marginShift = value;
                RaisePropertyChanged("MarginShift");
            }
        }

        public ReplayerRunItTwiceBoardViewModel(ReplayerRunItTwiceBoardState state)
        {
            // The lists are assigned through setters that raise no change notification.
            FirstRunCards = state.FirstRunCards;
            SecondRunCards = state.SecondRunCards;
        }

        /// <summary>
        /// Width is the profile's board card fraction times the window width, e.g. 0.05 × 800 = 40.
        /// Height follows CardView's ratio, and the top margin is minus half the height, lifting
        /// the cards by half a card.
        /// </summary>
        public void OnReplayerSizeChanged(Size size, ReplayerProfile replayerProfile)
        {
            CardWidth = replayerProfile.BoardCardWidth * size.Width * RunItTwiceCardScaling;
            CardHeight = CardWidth*CardView.HeightToWidthRatio;
            MarginShift = new Thickness(0, -CardHeight/2, 0, 0);
        }
    }
}
