/*
 * Turns the poker AmountUnits enum into display symbols and into Currencies values, and maps
 * Currencies back to units. A private table pairs each of the twelve money units with its
 * currency. ToCurrency, ToCurrencyOrCatch and the Currencies overloads all read that table, while
 * IsCurrency tests the same twelve units with its own comparisons. Units outside the table, such
 * as BigBlind and Chip, have no currency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public static class AmountUnitsExtenstions
    {
        /// <summary>
        /// Returns a symbol for the fiat and chip units that have a branch; any other unit, such as
        /// mBTC or BigBlind, falls back to its enum name through ToString.
        /// </summary>
        public static string ToAbbreviation(this AmountUnits units)
        {
            if (units == AmountUnits.USD)
                return "$";
            if (units == AmountUnits.EUR)
                return "€";
            if (units == AmountUnits.GBP)
                return "£";
            if (units == AmountUnits.RMB)
                return "¥";
            if (units == AmountUnits.INR)
                return "₹";
            if (units == AmountUnits.UAH)
                return "₴";
            if (units == AmountUnits.RUB)
                return "₽";
            if (units == AmountUnits.GEL)
                return "₾";
            if (units == AmountUnits.RDC)
                return "RDC";
            if (units == AmountUnits.CHP)
                return "₹";

            return units.ToString();
        }

        public static bool IsCurrency(this AmountUnits units)
        {
            return units == AmountUnits.USD
                || units == AmountUnits.EUR
                || units == AmountUnits.GBP
                || units == AmountUnits.RMB
                || units == AmountUnits.INR
                || units == AmountUnits.UAH
                || units == AmountUnits.RUB
                || units == AmountUnits.GEL
                || units == AmountUnits.RDC
                || units == AmountUnits.CHP
                || units == AmountUnits.mBTC
                || units == AmountUnits.mBTCC;
        }

        /// <summary>
        /// Its keys are exactly the units IsCurrency accepts, so ToCurrency returns a value for
        /// precisely those units.
        /// </summary>
        private static readonly Dictionary<AmountUnits, Currencies> UnitsCurrencies = new Dictionary<AmountUnits, Currencies>
        {
            { AmountUnits.USD, Currencies.Dollar }, { AmountUnits.EUR, Currencies.Euro }, { AmountUnits.GBP, Currencies.Pound },
            { AmountUnits.RMB, Currencies.Yuan }, { AmountUnits.INR, Currencies.IndianRupee }, { AmountUnits.UAH, Currencies.Hryvnia },
            { AmountUnits.RUB, Currencies.Ruble }, { AmountUnits.GEL, Currencies.GeorgianLari }, { AmountUnits.RDC, Currencies.RedDragonChips },
            { AmountUnits.CHP, Currencies.Chp }, { AmountUnits.mBTC, Currencies.MicroBitcoin }, { AmountUnits.mBTCC, Currencies.MicroBitcoinCash }
        };

        /// <summary>
        /// The currency of a currency unit; null for chips and big blinds.
        /// </summary>
        public static Currencies? ToCurrency(this AmountUnits units) =>
            UnitsCurrencies.TryGetValue(units, out var currency) ? currency : (Currencies?)null;

        /// <summary>
        /// The currency of a currency unit; throws for chips and big blinds, which callers handle
        /// before converting.
        /// </summary>
        public static Currencies ToCurrencyOrCatch(this AmountUnits units) =>
            units.ToCurrency() ?? throw new ArgumentOutOfRangeException(nameof(units), units, null);

        /// <summary>
        /// The unit amounts of a currency are shown in; chips and play money are chips, and an
        /// undefined currency is taken as dollars.
        /// </summary>
        public static AmountUnits ToAmountUnits(this Currencies currency)
        {
            if (currency == Currencies.Undefined)
                return AmountUnits.USD;

            // The reverse lookup scans the twelve pairs in order. On a miss, FirstOrDefault yields
            // a default pair, so the match is confirmed by comparing Value before Key is used.
            var pair = UnitsCurrencies.FirstOrDefault(p => p.Value == currency);
            return pair.Value == currency ? pair.Key : AmountUnits.Chip;
        }

        /// <summary>
        /// Goes through the unit, so chip and play-money currencies show as the Chip enum name and
        /// Undefined shows as "$".
        /// </summary>
        public static string ToAbbreviation(this Currencies currency) => currency.ToAmountUnits().ToAbbreviation();
    }
}
