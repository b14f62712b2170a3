using ZenreVex.Config;
using Placeholders;

namespace ZenreVex.DataView
{
    public static partial class StatValueHelper
    {
        /// <summary>
        /// Pads only one-character strings, so "5" becomes "05". The read-only context follows the
        /// HUD setting, and the other context follows the popup setting.
        /// </summary>
        public static string AddPrecedingZeroIfNeeded(this string statValue, ViewState context)
        {
            if (statValue.Length != 1) return statValue;

            if (context.IsReadOnly && ConfigHudDataView.Instance.AddLeadingZeroToSingleDigitStats) return "0" + statValue;
            if (!context.IsReadOnly && ConfigPopupDataView.Instance.AddLeadingZeroToSingleDigitStats) return "0" + statValue;
            
            return statValue;
        }
    }
}
