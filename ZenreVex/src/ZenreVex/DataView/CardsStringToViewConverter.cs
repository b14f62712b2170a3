/*
 * Turns a string of two-character card codes into a horizontal row of small card views. It works
 * both as a binding converter and through an attached property that puts the row, under a caption,
 * into an element's tooltip; both paths go through the static Convert.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

using Common;

using dalbeRel;

using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    public class CardsStringToViewConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(((string)value).Trim());
        }

        /// <summary>
        ///     Converts cards from string format (e.g. "Ac Td Ks") to view.
        /// </summary>
        /// <param name="cardsString">String of cards.</param>
        public static StackPanel Convert(string cardsString)
        {
            cardsString = cardsString.Trim();
            var container = new StackPanel { Orientation = Orientation.Horizontal };

            int cardOffset = 0;

            // Each card takes two characters: the loop reads the rank at i and takes the next
            // character by advancing i inside the parse call, so only spaces are skipped as
            // separators.
            for (int i = 0; i < cardsString.Length; i++)
            {
                char cardRank = cardsString[i];

                if (cardRank == ' ')
                {
                    // Each space adds 8 to the offset held for the next card, so a run of spaces
                    // widens the gap, and the offset resets once a card uses it.
                    cardOffset += 8;
                    continue;
                }
                var card = Card.Parse(cardRank + cardsString[++i].ToString());
                // The i > 2 test sees the already advanced index, so only the first card gets no
                // base gap; for "Ac Td" the first margin value is 0 for Ac and 2 + 8 = 10 for Td.
                var cardView = new CardView(card) { CardWidth = 20 }.WithMargin((i > 2 ? 2 : 0) + cardOffset, 0, 0, 0);
                cardOffset = 0;
                container.Children.Add(cardView);
            }

            return container;
        }
    }

    /// <summary>
    ///     Allows common properties for tooltips to be changed.
    /// </summary>
    public class CardsToolTip
    {
        public static readonly DependencyProperty CardsProperty =
            DependencyProperty.RegisterAttached("Cards", typeof(string), typeof(CardsStringToViewConverter),
                new PropertyMetadata(default(string), CardsChanged));

        private static void CardsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uiElement = (FrameworkElement)d;
            // The tooltip is rebuilt on every change of Cards, with the card row placed 8 below
            // the caption text.
            uiElement.ToolTip = new StackPanel()
                .WithChildren(new TextBlock { Text = Properties.Common.Example, Foreground = System.Windows.Media.Brushes.White, FontSize = 12 },
                    CardsStringToViewConverter.Convert(GetCards(uiElement)).WithMargin(top: 8))
                .WithMargin(4, 4, 4, 4);
        }

        public static string GetCards(DependencyObject obj) => (string)obj.GetValue(CardsProperty);

        public static void SetCards(DependencyObject obj, string value)
        {
            obj.SetValue(CardsProperty, value);
        }
    }
}
