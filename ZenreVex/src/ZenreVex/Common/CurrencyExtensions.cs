using System.Collections.Generic;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    public static class CurrencyExtensions
    {
        /// <summary>
        /// The currencies amounts can be shown in: the dollar and those with a USD rate in
        /// ConfigCurrencies.
        /// </summary>
        public static List<Currencies> PossibleMainCurrencies => new List<Currencies>
        {
            Currencies.Dollar, Currencies.Euro, Currencies.Pound, Currencies.Yuan, Currencies.IndianRupee,
            Currencies.Hryvnia, Currencies.Ruble, Currencies.GeorgianLari
        };

        /// <summary>
        /// Converts an amount from one currency into another through the USD rates of ConfigCurrencies;
        /// currencies without a rate (chips, play money, points …) are left as they are.
        /// </summary>
        public static double ConvertCurrencies(this double amount, Currencies from, Currencies to)
        {
            if (from == to || amount == 0)
                return amount;
            return amount * ToUsdRatio(from) / ToUsdRatio(to);
        }

        public static double ConvertCurrencies(this int amount, Currencies from, Currencies to) => ((double)amount).ConvertCurrencies(from, to);

        public static double ConvertCurrencies(this long amount, Currencies from, Currencies to) => ((double)amount).ConvertCurrencies(from, to);

        public static double ConvertCurrencies(this float amount, Currencies from, Currencies to) => ((double)amount).ConvertCurrencies(from, to);

        public static double InMainCurrency(this int amount, Currencies from) => amount.ConvertCurrencies(from, ConfigCurrencies.I.MainCurrency);

        public static double ToDollar(this double amount, Currencies from) => amount.ConvertCurrencies(from, Currencies.Dollar);

        private static double ToUsdRatio(Currencies currency)
        {
            var config = ConfigCurrencies.I;
            switch (currency)
            {
                case Currencies.Euro: return config.EuroToUsdRatio;
                case Currencies.Pound: return config.PountToUsdRatio;
                case Currencies.Yuan: return config.YuanToUSDRatio;
                case Currencies.IndianRupee: return config.RupeeToUsdRatio;
                case Currencies.Hryvnia: return config.UahToUsdRatio;
                case Currencies.Ruble: return config.RubToUsdRatio;
                case Currencies.GeorgianLari: return config.GelToUsdRatio;
                default: return 1;
            }
        }
    }
}
