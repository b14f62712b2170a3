/*
 * Base for helpers that read an enum-keyed dictionary of doubles as optional booleans, ranges and
 * numbers, returning null where a key is absent.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using Common;
namespace ZenreVex.Model
{
    public class EnumParametersHelper<T>
    {
        protected readonly Dictionary<T, double> Pars;
        public EnumParametersHelper(Dictionary<T, double> pars)
        {
            Pars = pars;
        }

        protected bool? GetBool(T par)
        {
            if (Pars.TryGetValue(par, out double value))
            {
                // Any value approximately 1.0 reads as true; every other stored value, e.g. 0.0 or
                // 0.5, reads as false.
                return value.IsAlmostEqual(1.0);
            }
            else
            {
                return null;
            }
        }

        protected Range GetRange(T parLeft, T parRight)
        {
            if (Pars.ContainsKey(parLeft) || Pars.ContainsKey(parRight))
            {
                // One present bound is enough: only parRight = 8 yields Range(0, 8).
                return new Range(GetDouble(parLeft) ?? 0, GetDouble(parRight) ?? double.PositiveInfinity);
            }
            else
            {
                return null;
            }
        }

        protected double? GetDouble(T par)
        {
            if (Pars.TryGetValue(par, out double val))
            {
                return val;
            }
            return null;
        }
    }
}
