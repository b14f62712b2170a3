using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Poker;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One street of the hand chart: its name, the pot and players at its start, the board, then
    /// each action as a line ("nick raises to 6"); clicking a nickname highlights that player.
    /// </summary>
    public class HandPlotStreetView : StackPanel
    {
        private readonly StreetHandPlotInfo street;
        private readonly HandPlotOptions options;
        private readonly HandPlotInfo hand;
        private readonly IHandPlotViewStateObserver observer;
        private readonly bool isCompact;

        public HandPlotStreetView(StreetHandPlotInfo street, HandPlotOptions options, HandPlotInfo hand, IHandPlotViewStateObserver observer, bool isCompact)
        {
            this.street = street;
            this.options = options;
            this.hand = hand;
            this.observer = observer;
            this.isCompact = isCompact;
            Margin = isCompact ? new Thickness(10, 5, 10, 5) : new Thickness(20, 10, 20, 10);
        }

        public void Populate()
        {
            Children.Clear();

            var title = this.AddHorizontalStackPanel();
            title.Children.Add(new TextBlock { Text = GetStreetName(street.Street) }.WithFontOptions(HandPlotView.TitleFont));
            title.Children.Add(new TextBlock { Text = $"{FormatAmount(street.Pot, street.PotInBb, hand, options)} ({street.PlayersCount} {HandPlot.Players})" }
                .WithFontOptions(HandPlotView.CaptionFont).AlignLeftCenter().WithMargin(10, 0, 0, 0));

            if (!string.IsNullOrEmpty(street.Board))
                Children.Add(HandPlotView.CreateCardsView(street.Board).WithMargin(0, 5, 0, 5));

            foreach (var action in street.Actions)
            {
                if (action is SingleActionHandPlotInfo single)
                {
                    Children.Add(CreateActionLine(single));
                }
                else if (action is MultipleFoldsActionHandPlotInfo folds)
                {
                    var line = new TextBlock { Text = $"{folds.FoldsCount} {HandPlot.Players} {HandPlot.Folds}", TextWrapping = TextWrapping.Wrap }
                        .WithFontOptions(HandPlotView.SecondaryTextFont);
                    line.ToolTip = string.Join(", ", folds.FoldActions?.Select(h => GetNickname(h.Nickname, hand, options)) ?? Enumerable.Empty<string>());
                    Children.Add(line.WithMargin(0, isCompact ? 2 : 4, 0, 0));
                }
            }
        }

        private FrameworkElement CreateActionLine(SingleActionHandPlotInfo action)
        {
            var line = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, isCompact ? 2 : 4, 0, 0) };
            line.Children.Add(CreateNicknameText(action.Nickname, hand, options, observer));

            var text = " " + GetActionName(action.Type);
            if (action.Type == ActionTypes.Bet || action.Type == ActionTypes.Call || action.Type == ActionTypes.Raise || action.Type == ActionTypes.Post)
            {
                if (options.ShowBetSizings)
                    text += " " + FormatAmount(action.Amount, hand, options);
            }
            if (action.IsAllin)
                text += " " + HandPlot.AndIsAllIn;

            line.Children.Add(new TextBlock { Text = text }.WithFontOptions(action.IsFoldAction ? HandPlotView.SecondaryTextFont : HandPlotView.TextFont));
            return line;
        }

        public static string GetStreetName(Streets street)
        {
            switch (street)
            {
                case Streets.Preflop: return HandPlot.Preflop;
                case Streets.Flop: return HandPlot.Flop;
                case Streets.Turn: return HandPlot.Turn;
                case Streets.River: return HandPlot.River;
                default: return street.ToString();
            }
        }

        public static string GetActionName(ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold: return HandPlot.Folds;
                case ActionTypes.Call: return HandPlot.Calls;
                case ActionTypes.Raise: return HandPlot.RaisesTo;
                case ActionTypes.Check: return HandPlot.Checks;
                case ActionTypes.Bet: return HandPlot.Bets;
                default: return type.ToString().ToLowerInvariant();
            }
        }

        /// <summary>
        /// The amount in money, or in big blinds when the options ask for it.
        /// </summary>
        public static string FormatAmount(double amount, HandPlotInfo hand, HandPlotOptions options)
        {
            var bb = hand.GameType?.BBAmount ?? 0;
            return FormatAmount(amount, bb > 0 ? amount / bb : 0, hand, options);
        }

        public static string FormatAmount(double amount, double amountInBb, HandPlotInfo hand, HandPlotOptions options)
        {
            if (options.AmountsInBigBlinds)
                return amountInBb.RoundDeviation().ToInvariantString() + " BB";
            return amount.RoundDeviation().ToInvariantString();
        }

        /// <summary>
        /// The nickname, or the hero/position name when nicknames are hidden.
        /// </summary>
        public static string GetNickname(string nickname, HandPlotInfo hand, HandPlotOptions options)
        {
            return options.HideNicknames && hand.FindPlayer(nickname) != null ? hand.GetAlternativeNickname(nickname) : nickname;
        }

        /// <summary>
        /// The player's name, highlighted when it is the highlighted player; a click highlights it.
        /// </summary>
        public static TextBlock CreateNicknameText(string nickname, HandPlotInfo hand, HandPlotOptions options, IHandPlotViewStateObserver observer)
        {
            var isHighlighted = nickname == options.HighlightedPlayer;
            var text = new TextBlock { Text = GetNickname(nickname, hand, options), Cursor = Cursors.Hand }
                .WithFontOptions(isHighlighted ? HandPlotView.HighlitedNicknameFont : HandPlotView.TextFont);
            text.MouseLeftButtonUp += (s, e) => observer?.OnPlayerHighlighted(nickname);
            return text;
        }
    }
}
