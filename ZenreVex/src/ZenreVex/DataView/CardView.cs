using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using dalbeRel;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One playing card: a white card face with its rank and suit in the suit colour of
    /// ConfigHandView; the height follows the width at the card ratio.
    /// </summary>
    public class CardView : Border
    {
        public const double HeightToWidthRatio = 1.4;

        private readonly TextBlock text;

        public CardView(Card card)
        {
            Card = card;
            Background = Brushes.White;
            CornerRadius = new CornerRadius(2);
            text = new TextBlock
            {
                Text = card.RankAbbreviation + SuitSymbol(card.Suit),
                Foreground = SuitColor(card.Suit).ToBrush(),
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            Child = text;
        }

        public Card Card { get; }

        public double CardWidth
        {
            get => Width;
            set
            {
                Width = value;
                Height = value * HeightToWidthRatio;
                text.FontSize = value * 0.6;
            }
        }

        private static string SuitSymbol(Suits suit)
        {
            switch (suit)
            {
                case Suits.Hearts: return "♥";
                case Suits.Diamonds: return "♦";
                case Suits.Spades: return "♠";
                default: return "♣";
            }
        }

        private static string SuitColor(Suits suit)
        {
            var config = ConfigHandView.Instance;
            switch (suit)
            {
                case Suits.Hearts: return config.HeartsColor;
                case Suits.Diamonds: return config.DiamondsColor;
                case Suits.Spades: return config.SpadesColor;
                default: return config.ClubsColor;
            }
        }
    }
}
