/*
 * Turns a FilterActionTypes value into its display text from the FilterEditor resource strings,
 * with one string for each enum value. The value must be a boxed FilterActionTypes, and any value
 * outside the ten listed cases throws NotImplementedException.
 */
using System;
using System.Globalization;
using Common;

namespace ZenreVex.FilterEditor
{
    public class FilterActionTypeConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws if value is not a FilterActionTypes, for example when a binding
            // passes null.
            FilterActionTypes filterActionType = (FilterActionTypes) value;

            switch (filterActionType)
            {
                case FilterActionTypes.PlayerBets:
                    return Properties.FilterEditor.PlayerBets;
                case FilterActionTypes.PlayerCalls:
                    return Properties.FilterEditor.PlayerCalls;
                case FilterActionTypes.PlayerRaises:
                    return Properties.FilterEditor.PlayerRaises;
                case FilterActionTypes.PlayerFolds:
                    return Properties.FilterEditor.PlayerFolds;
                case FilterActionTypes.PlayerChecks:
                    return Properties.FilterEditor.PlayerChecks;
                case FilterActionTypes.VillainBets:
                    return Properties.FilterEditor.VillainBets;
                case FilterActionTypes.VillainCalls:
                    return Properties.FilterEditor.VillainCalls;
                case FilterActionTypes.VillainChecks:
                    return Properties.FilterEditor.VillainChecks;
                case FilterActionTypes.VillainFolds:
                    return Properties.FilterEditor.VillainFolds;
                case FilterActionTypes.VillainRaises:
                    return Properties.FilterEditor.VillainRaises;
                // An enum value added later needs its own case here, or conversion throws.
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
