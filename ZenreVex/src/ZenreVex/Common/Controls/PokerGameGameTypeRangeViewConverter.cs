/*
 * Converts a PokerGames value to display text. Every short-deck-family game shows the single
 * ShortDeck resource string and other games show their description. Null stays null, and any other
 * value shows its ToString.
 */
using Common;
using dalbeRel;
using ZenreVex.Poker;
using ZenreVex.Properties;
using System;
using System.Globalization;

namespace ZenreVex.Common.Controls
{
    public class PokerGameGameTypeRangeViewConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is PokerGames pokerGames)
            {
                if (pokerGames.IsShortDeckFamily())
                    return Properties.Poker.ShortDeck;

                return pokerGames.GetDescription();
            }
            else if (value == null)
            {
                return null;
            }

            return value.ToString();
        }
    }
}
