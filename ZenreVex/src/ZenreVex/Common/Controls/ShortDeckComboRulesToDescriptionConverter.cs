/*
 * Maps ShortDeckComboRules values to localized labels. Any shows the "doesn't matter" text, and
 * StraightBeatsTrips and TripsBeatsStraight show their own strings. Null stays null.
 */
using Common;
using dalbeRel;
using ZenreVex.Poker;
using ZenreVex.Properties;
using System;
using System.Globalization;

namespace ZenreVex.Common.Controls
{
    public class ShortDeckComboRulesToDescriptionConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ShortDeckComboRules shortDeckComboRules)
            {
                if (shortDeckComboRules == ShortDeckComboRules.Any)
                    return Properties.Common.DoesntMatter;

                if (shortDeckComboRules == ShortDeckComboRules.StraightBeatsTrips)
                    return Properties.Poker.StraightBeatsTrips;

                if (shortDeckComboRules == ShortDeckComboRules.TripsBeatsStraight)
                    return Properties.Poker.TripsBeatsStraight;
            }
            else if (value == null)
            {
                return null;
            }

            // Reached by a ShortDeckComboRules value that is none of the three handled members,
            // and by any non-null value of another type; both show their ToString.
            return value.ToString();
        }
    }
}
