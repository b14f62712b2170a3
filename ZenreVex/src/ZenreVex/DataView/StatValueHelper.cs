/*
 * Turns a count of cases out of opportunities into a StatValue that carries the raw counts, the
 * percentage and its display text. The double and int overloads apply the same rules, so a change
 * to one usually needs the same change in the other.
 */
using System;
using System.Globalization;
using ZenreVex.Config;
using Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The stat values (this file, used by the statistics data) and their display in a view
    /// (StatValueHelper.2.cs, which needs the view state).
    /// </summary>
    public static partial class StatValueHelper
    {
        /// <summary>
        /// Cases and Opps are truncated to int, but the percentage uses the unrounded doubles, so
        /// 2.9 out of 4 stores Cases 2 yet Value 72.5.
        /// </summary>
        public static StatValue GetStatValue(double cases, double opps)
        {
            var statValue = new StatValue
            {
                Cases = (int)cases,
                Opps = (int)opps
            };

            // With no opportunities the value stays unset and only the placeholder text is filled
            // in.
            if (opps.IsAlmostZero())
            {
                statValue.ValueString = "--";
                return statValue;
            }

            statValue.Value = cases / opps * 100.0;

            // When the setting is on, any result within 1e-6 of 100, on either side, is shown as
            // 99.
            if (ConfigDataViewGeneral.Instance.Display99InsteadOf100 && statValue.Value.Value.IsAlmostEqual(100.0, 1e-6))
                statValue.ValueString = "99";
            else
            {
                // Values at or below the configured limit keep one decimal and larger ones become
                // whole numbers, so 1 of 3 (33.333...) shows as 33.3 or 33. The invariant culture
                // keeps a dot as the separator.
                if (statValue.Value <= ConfigDataViewGeneral.Instance.MaxValueToDisplayOneDecimal)
                    statValue.ValueString = Math.Round(statValue.Value.Value, 1).ToString(CultureInfo.InvariantCulture);
                else
                    statValue.ValueString = Math.Round(statValue.Value.Value).ToString(CultureInfo.InvariantCulture);
            }

            return statValue;
        }

        public static StatValue GetStatValue(int cases, int opps)
        {
            var statValue = new StatValue
            {
                Cases = cases,
                Opps = opps
            };

            if (opps == 0)
            {
                statValue.ValueString = "--";
                return statValue;
            }

            statValue.Value = (double)cases / opps * 100.0;

            if (ConfigDataViewGeneral.Instance.Display99InsteadOf100 && statValue.Value.Value.IsAlmostEqual(100, 1e-6))
                statValue.ValueString = "99";
            else
            {
                if (statValue.Value <= ConfigDataViewGeneral.Instance.MaxValueToDisplayOneDecimal)
                    statValue.ValueString = Math.Round(statValue.Value.Value, 1).ToString(CultureInfo.InvariantCulture);
                else
                    statValue.ValueString = Math.Round(statValue.Value.Value).ToString(CultureInfo.InvariantCulture);
            }

            return statValue;
        }
    }
}
