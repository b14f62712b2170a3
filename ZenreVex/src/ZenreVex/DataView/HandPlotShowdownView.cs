using System.Windows;
using System.Windows.Controls;
using Common;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The result of the hand: per player the cards shown, the made hand and the amount won or
    /// lost.
    /// </summary>
    public class HandPlotShowdownView : Grid
    {
        private readonly HandPlotInfo hand;
        private readonly HandPlotOptions options;
        private readonly IHandPlotViewStateObserver observer;

        public HandPlotShowdownView(HandPlotInfo hand, HandPlotOptions options, IHandPlotViewStateObserver observer)
        {
            this.hand = hand;
            this.options = options;
            this.observer = observer;
        }

        public void Populate()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            this.AddColumn(GridUnitType.Auto).AddColumn(GridUnitType.Auto).AddColumn(GridUnitType.Auto).AddColumn(GridUnitType.Star);

            this.AddRowAutoHeight();
            this.AddChild(new TextBlock { Text = hand.Showdown?.HasShowdown == true ? HandPlot.Showdown : HandPlot.Result }
                .WithFontOptions(HandPlotView.TitleFont), 0, 0, 0, 4).WithMargin(0, 0, 0, 5);

            if (hand.Showdown?.PlayerResults == null)
                return;

            foreach (var result in hand.Showdown.PlayerResults)
            {
                this.AddRowAutoHeight();
                var row = RowDefinitions.Count - 1;
                this.AddChild(HandPlotStreetView.CreateNicknameText(result.Nickname, hand, options, observer).AlignLeftCenter(), 0, row).WithMargin(0, 4, 10, 0);
                if (result.HasKnownCards && !result.Mucked)
                    this.AddChild(HandPlotView.CreateCardsView(result.PocketCards), 1, row).WithMargin(0, 4, 10, 0);
                if (result.HandValue.HasValue)
                    this.AddChild(new TextBlock { Text = GetHandName(result.HandValue.Value) }.WithFontOptions(HandPlotView.SecondaryTextFont).AlignLeftCenter(), 2, row).WithMargin(0, 4, 10, 0);
                var won = result.IsWinner;
                this.AddChild(new TextBlock { Text = $"{(won ? HandPlot.Won : HandPlot.Lost)} {HandPlotStreetView.FormatAmount(System.Math.Abs(result.AmountWon), hand, options)}" }
                    .WithFontOptions(won ? HandPlotView.WonTextFont : HandPlotView.LostTextFont).AlignLeftCenter(), 3, row).WithMargin(0, 4, 0, 0);
            }
        }

        public static string GetHandName(PokerHands value)
        {
            switch (value)
            {
                case PokerHands.HighCard: return HandPlot.Highcard;
                case PokerHands.Pair: return HandPlot.Pair;
                case PokerHands.TwoPairs: return HandPlot.Twopairs;
                case PokerHands.ThreeOfAKind: return HandPlot.Threeofakind;
                case PokerHands.Straight: return HandPlot.Straight;
                case PokerHands.Flush: return HandPlot.Flush;
                case PokerHands.FullHouse: return HandPlot.Fullhouse;
                case PokerHands.FourOfAKind: return HandPlot.Quads;
                case PokerHands.StraightFlush: return HandPlot.Straightflush;
                default: return value.ToString();
            }
        }
    }
}
