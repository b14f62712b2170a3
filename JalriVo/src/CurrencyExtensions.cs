/*
 * Maps a Currency value to the prefix printed before amounts in hand histories. Some currencies
 * get a symbol and others get a letter code such as "RDC" or "mBTC".
 */
using dalbeRel;

namespace JalriVo
{
    public static class CurrencyExtensions
    {
        public static string ToSymbol(this Currency currency)
        {
            // Mapping of currencies to their symbols
            switch (currency)
            {
                case Currency.Dollar:
                    return "$";
                case Currency.Euro:
                    return "€";
                case Currency.Pounds:
                    return "£";
                case Currency.Yuan:
                    return "¥";
                case Currency.IndianRupee:
                    return "₹";
                case Currency.Hryvnia:
                    return "₴";
                case Currency.Rouble:
                    return "₽";
                case Currency.GeorgianLari:
                    return "₾";
                case Currency.RedDragonChips:
                    return "RDC";
                case Currency.Chp:
                    return "CHP";
                case Currency.MicroBitcoin:
                    return "mBTC";
                case Currency.MicroBitcoinCash:
                    return "mBTCC";
                // Any currency without a case returns null; inside the converter's interpolated
                // strings this prints as nothing, so amounts appear without a prefix.
                default:
                    return null;
            }
        }
    }
}
