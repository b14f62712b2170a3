using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The top of the hand chart: the game, date and hand number, then one row per player with
    /// position, name, stack, VPIP/PFR (when stats are shown) and known cards.
    /// </summary>
    public class HandPlotHeaderView : Grid
    {
        private readonly HandPlotInfo hand;
        private readonly HandPlotOptions options;
        private readonly IHandPlotViewStateObserver observer;

        public HandPlotHeaderView(HandPlotInfo hand, HandPlotOptions options, IHandPlotViewStateObserver observer)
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
            for (var i = 0; i < 5; i++)
                this.AddColumn(GridUnitType.Auto);
            this.AddColumn(GridUnitType.Star);

            this.AddRowAutoHeight();
            this.AddChild(new TextBlock { Text = hand.GameTypeString, TextWrapping = TextWrapping.Wrap }.WithFontOptions(HandPlotView.TitleFont), 0, 0, 0, 6);
            this.AddRowAutoHeight();
            this.AddChild(new TextBlock { Text = $"{hand.DatePlayed.ToString("g", CultureInfo.CurrentCulture)}  #{hand.GameNumber}" }
                .WithFontOptions(HandPlotView.CaptionFont), 0, 1, 0, 6).WithMargin(0, 2, 0, 10);

            foreach (var player in hand.Players ?? Enumerable.Empty<PlayerHandPlotInfo>())
            {
                this.AddRowAutoHeight();
                var row = RowDefinitions.Count - 1;
                this.AddChild(new TextBlock { Text = player.IsHero ? HandPlot.Hero : player.Position.ToPosAbbr(hand.GameType.TableSize) }
                    .WithFontOptions(HandPlotView.CaptionFont).AlignLeftCenter(), 0, row).WithMargin(0, 3, 10, 0);
                this.AddChild(HandPlotStreetView.CreateNicknameText(player.Nickname, hand, options, observer).AlignLeftCenter(), 1, row).WithMargin(0, 3, 10, 0);
                this.AddChild(new TextBlock { Text = HandPlotStreetView.FormatAmount(player.Stacksize, player.StacksizeInBb, hand, options) }
                    .WithFontOptions(HandPlotView.SecondaryTextFont).AlignLeftCenter(), 2, row).WithMargin(0, 3, 10, 0);
                if (options.ShowStats)
                    this.AddChild(new TextBlock { Text = $"{player.Vpip.RoundDeviation().ToInvariantString()}/{player.Pfr.RoundDeviation().ToInvariantString()}" }
                        .WithFontOptions(HandPlotView.CaptionFont).AlignLeftCenter(), 3, row).WithMargin(0, 3, 10, 0);
                if (!string.IsNullOrWhiteSpace(player.PocketCards))
                    this.AddChild(HandPlotView.CreateCardsView(player.PocketCards), 4, row).WithMargin(0, 3, 0, 0);
            }
        }
    }
}
