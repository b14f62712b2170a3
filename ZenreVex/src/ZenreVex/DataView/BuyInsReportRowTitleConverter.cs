/*
 * Turns a BuyinRake row title into display text. With no buy-in it shows the undefined label. For
 * points it shows the currency abbreviation followed by the buy-in. Otherwise it shows the buy-in
 * plus the rake, each prefixed with the currency abbreviation.
 */
using ZenreVex.Common;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    public class BuyinsReportRowTitleConverter : IReportRowTitleConverter
    {
        public string Convert(object rowTitle)
        {
            BuyinRake buyinRake = (BuyinRake)rowTitle;
            string sign = buyinRake.Currency.ToAbbreviation();

            if(!buyinRake.BuyIn.HasValue)
            {
                return Properties.Common.Undefined;
            }
            else if(buyinRake.Currency == Poker.Currencies.Points)
            {
                return $"{buyinRake.Currency.ToAbbreviation()}{buyinRake.BuyIn}";
            }
            
            return $"{sign}{buyinRake.BuyIn}+{sign}{buyinRake.Rake}";
        }

        public bool CanConvert(object rowTitle)
        {
            return rowTitle is BuyinRake;
        }
    }
}
