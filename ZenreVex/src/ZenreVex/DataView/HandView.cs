using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Common;
using dalbeRel;
using HandModels;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using ZenreVex.Replayer;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One hand as text for the player in focus, styled by ConfigHandView: date and stakes, the
    /// filter group, the player's position and cards, then street by street the board, the pot and
    /// the player's actions, and what the player won. A double click opens the hand in the replayer,
    /// the context menu its details window.
    /// </summary>
    public class HandView : Border
    {
        public HandViewProps Props { get; }

        public HandRecord Hand => Props.Hand;

        public string PlayerInFocus { get; }

        private readonly ConfigHandView config;

        public HandView(HandViewProps props)
        {
            Props = props;
            PlayerInFocus = props.ProvidePlayerInFocus();
            config = props.Context.Config ?? ConfigHandView.Instance;
            Background = config.BackgroundColor.ToBrush();
            Padding = new Thickness(4, 2, 4, 2);
            Child = BuildText();
            MouseLeftButtonDown += OnMouseLeftButtonDown;
            // The hand details window, stepping through the list this hand is shown in.
            var handDetails = new MenuItem { Header = Properties.Common.HandDetails };
            handDetails.Click += (s, e) => { if (Hand != null) HandPlotService.OpenFromHandViewProps(Props); };
            ContextMenu = new ContextMenu { Items = { handDetails } };
        }

        public HandView(HandRecord hand, string playerInFocus, FilterGroup filterGroup = null)
            : this(new HandViewProps(hand, playerInFocus) { Group = filterGroup })
        {
        }

        public void ShowSeparator()
        {
            BorderBrush = config.SeparatorColor.ToBrush();
            BorderThickness = new Thickness(0, 1, 0, 0);
        }

        private TextBlock BuildText()
        {
            var text = new TextBlock { TextWrapping = TextWrapping.Wrap };
            if (Hand == null)
                return text;

            if (Props.Options.DisplayDatePlayed)
                AddLine(text, $"{Hand.DatePlayed:g}  {Hand.Room}  {Hand.SmallBlindAmount}/{Hand.BigBlindAmount}", config.InfoColor, config.InfoFontSize);
            if (Props.Group != null)
                AddLine(text, Props.Group.Name, config.GroupColor, config.GroupFontSize);

            var player = PlayerInFocus == null ? Hand.Hero : Hand.FindPlayer(PlayerInFocus);
            if (player != null)
            {
                text.Inlines.Add(new Run(player.SeatPosition + " ") { Foreground = GetPositionColor(player.SeatPosition).ToBrush(), FontSize = config.ActionFontSize });
                AddCards(text, player.Cards);
            }

            foreach (var street in Hand.StreetList)
            {
                if (street.Street != Streets.Preflop)
                    AddCards(text, street.BoardCards);
                if (!config.ToNotShowAmount)
                    text.Inlines.Add(new Run($"({FormatAmount(street.Pot)}) ") { Foreground = config.PotColor.ToBrush(), FontSize = config.PotFontSize });

                var actions = street.Actions.Where(a => player == null || a.Nickname == player.Nickname).Select(FormatAction).ToList();
                if (actions.Count > 0)
                    text.Inlines.Add(new Run(string.Join(config.ActionSeparator, actions) + " ")
                    {
                        Foreground = config.InfoColor.ToBrush(),
                        FontSize = player?.IsHero == true ? config.HerosActionFontSize : config.ActionFontSize,
                        FontWeight = player?.IsHero == true && config.IsHerosActionBold ? FontWeights.Bold : FontWeights.Normal
                    });
                if (!config.IsAllActionInOneRow)
                    text.Inlines.Add(new LineBreak());
            }

            if (player != null && !config.ToNotShowAmount)
                text.Inlines.Add(new Run($" {FormatAmount(player.AmountWon)}") { Foreground = config.PotColor.ToBrush(), FontSize = config.PotFontSize });
            return text;
        }

        private static void AddLine(TextBlock text, string line, string color, double fontSize)
        {
            text.Inlines.Add(new Run(line) { Foreground = color.ToBrush(), FontSize = fontSize });
            text.Inlines.Add(new LineBreak());
        }

        private void AddCards(TextBlock text, List<Card> cards)
        {
            foreach (var card in cards ?? new List<Card>())
                text.Inlines.Add(new Run(card.ToString()) { Foreground = GetSuitColor(card.Suit).ToBrush(), FontSize = config.ActionFontSize, FontWeight = FontWeights.Bold });
            text.Inlines.Add(new Run(" "));
        }

        private string FormatAction(ActionInHand action)
        {
            var abbreviation = string.IsNullOrEmpty(action.ShortAbbr) ? action.Type.ToString().Substring(0, 1) : action.ShortAbbr;
            return action.Amount > 0 && !config.ToNotShowAmount
                ? abbreviation + (config.IsSpaceInAction ? " " : "") + FormatAmount(action.Amount)
                : abbreviation;
        }

        /// <summary>Amounts in big blinds unless dollars are asked for, or the hand has no big blind.</summary>
        private string FormatAmount(double amount)
        {
            return config.AmountInBB && !config.AmountInDollars && Hand.BigBlindAmount > 0
                ? (amount / Hand.BigBlindAmount).Rounded(1) + "bb"
                : amount.Rounded(2).ToString();
        }

        private string GetPositionColor(Positions position)
        {
            switch (position)
            {
                case Positions.UTG: return config.UtgColor;
                case Positions.UTG1: return config.Utg1Color;
                case Positions.UTG2: return config.Utg2Color;
                case Positions.MP: return config.MpColor;
                case Positions.MP1: return config.Mp1Color;
                case Positions.MP2: return config.Mp2Color;
                case Positions.CO: return config.COColor;
                case Positions.BTN: return config.BtnColor;
                case Positions.SB: return config.SBColor.Trim();
                case Positions.BB: return config.BBColor;
                default: return config.InfoColor;
            }
        }

        private string GetSuitColor(Suits suit)
        {
            switch (suit)
            {
                case Suits.Hearts: return config.HeartsColor;
                case Suits.Diamonds: return config.DiamondsColor;
                case Suits.Spades: return config.SpadesColor;
                default: return config.ClubsColor;
            }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2 && Props.Options.AssignReplayer && Hand != null)
                ReplayerService.ShowReplayer(new ReplayerViewProps(Props));
        }
    }
}
