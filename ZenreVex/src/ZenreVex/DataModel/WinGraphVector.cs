/*
 * Accumulator behind win graph points: hand count and amounts won overall, AtSD, WithoutSD and
 * all-in EV, each kept in main currency and in big blinds, plus Period and TimePlayed. Hands are
 * added one at a time with the HandRecord + operator, and points are merged or differenced with
 * the vector operators. The unit and min/max methods turn the totals into axis values selected by
 * WinGraphOptions.
 */
using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;

namespace ZenreVex.DataModel
{
    public struct WinGraphVector : IEquatable<WinGraphVector>
    {
        /// <summary>
        /// The span of time the vector covers. Subtraction refuses to make it negative and uses it
        /// to scale HandsCount.
        /// </summary>
        public TimeSpan Period;
        public int HandsCount;
        public double AmountWon;
        public double AmountWonAtSD;
        public double AmountWonWithoutSD;
        public double AllinEV;

        public double AmountWonInBB;
        public double AmountWonAtSDInBB;
        public double AmountWonWithoutSDInBB;
        public double AllinEVInBB;

        public TimeSpan TimePlayed;

        public override string ToString() => $"{HandsCount}; {AmountWon};";


        /// <summary>
        /// Adds one hand. The amount is converted from the hand's currency into the main currency,
        /// while the BB figure divides the raw AmountWon by Stack, so 200 over 100 gives 2. All-in
        /// EV adds Profit on top of the amount won, converted the same way. TimePlayed is not set
        /// here.
        /// </summary>
        public static WinGraphVector operator + (WinGraphVector vector, Placeholders.HandRecord data) {
            var amountWon = data.AmountWon.InMainCurrency(data.Currency);
            var amountWonInBB = data.AmountWon / (double)data.Stack;

            var vect = new WinGraphVector
            {
                HandsCount = vector.HandsCount + 1,

                AmountWon = vector.AmountWon + amountWon,
                AmountWonInBB = vector.AmountWonInBB + amountWonInBB,

                AllinEV =  vector.AllinEV +  amountWon + (data.Profit).InMainCurrency(data.Currency),
                AllinEVInBB = vector.AllinEVInBB +  amountWonInBB + data.Profit / (double)data.Stack
            };

            // IsStealAttempt decides which pair of fields receives the hand: when set, the AtSD
            // figures; when clear, the WithoutSD ones.
            if (data.IsStealAttempt) {
                vect.AmountWonAtSD = vect.AmountWonAtSD + amountWon;
                vect.AmountWonAtSDInBB = vect.AmountWonAtSDInBB + amountWonInBB;
            } else {
                vect.AmountWonWithoutSD = vect.AmountWonWithoutSD + amountWon;
                vect.AmountWonWithoutSDInBB = vect.AmountWonWithoutSDInBB + amountWonInBB;
            }

            return vect;
        }


        /// <summary>
        /// Field-by-field sum used to merge two points, with Period and TimePlayed added as well.
        /// </summary>
        public static WinGraphVector operator + (WinGraphVector vector1, WinGraphVector vector2) {
            return new WinGraphVector {
                Period = vector1.Period + vector2.Period,

                HandsCount = vector1.HandsCount + vector2.HandsCount,

                AmountWon = vector1.AmountWon + vector2.AmountWon,
                AmountWonAtSD = vector1.AmountWonAtSD + vector2.AmountWonAtSD,
                AmountWonWithoutSD = vector1.AmountWonWithoutSD + vector2.AmountWonWithoutSD,
                AllinEV = vector1.AllinEV + vector2.AllinEV,

                AmountWonInBB = vector1.AmountWonInBB + vector2.AmountWonInBB,
                AmountWonAtSDInBB = vector1.AmountWonAtSDInBB + vector2.AmountWonAtSDInBB,
                AmountWonWithoutSDInBB = vector1.AmountWonWithoutSDInBB + vector2.AmountWonWithoutSDInBB,
                AllinEVInBB = vector1.AllinEVInBB + vector2.AllinEVInBB,

                TimePlayed = vector1.TimePlayed + vector2.TimePlayed
            };
        }

        /// <summary>
        /// Field-by-field difference. It throws rather than produce a negative Period, although the
        /// amounts themselves may go negative.
        /// </summary>
        public static WinGraphVector operator - (WinGraphVector vector1, WinGraphVector vector2) {
            if (vector1.Period < vector2.Period) {
                throw new InvalidOperationException("WinGraphVector can't has negative Period");
            }

            // HandsCount is scaled by the share of Period left over: 40 hands over 10 minutes
            // minus 4 minutes gives round(40 * 6 / 10) = 24. A single hand stays at 1. Without a
            // Period, as the hand addition leaves it, the counts are subtracted like the amounts.
            return new WinGraphVector {
                Period = vector1.Period - vector2.Period,

                HandsCount = vector1.HandsCount == 1 ? 1 : vector1.Period == TimeSpan.Zero ? vector1.HandsCount - vector2.HandsCount : (int)Math.Round(vector1.HandsCount * (vector1.Period - vector2.Period).Divide(vector1.Period)),

                AmountWon = vector1.AmountWon - vector2.AmountWon,
                AmountWonAtSD = vector1.AmountWonAtSD - vector2.AmountWonAtSD,
                AmountWonWithoutSD = vector1.AmountWonWithoutSD - vector2.AmountWonWithoutSD,
                AllinEV = vector1.AllinEV - vector2.AllinEV,

                AmountWonInBB = vector1.AmountWonInBB - vector2.AmountWonInBB,
                AmountWonAtSDInBB = vector1.AmountWonAtSDInBB - vector2.AmountWonAtSDInBB,
                AmountWonWithoutSDInBB = vector1.AmountWonWithoutSDInBB - vector2.AmountWonWithoutSDInBB,
                AllinEVInBB = vector1.AllinEVInBB - vector2.AllinEVInBB,

                TimePlayed = vector1.TimePlayed - vector2.TimePlayed
            };
        }


        /// <summary>
        /// The TimeSpans and HandsCount compare exactly, while every double uses IsAlmostEqual so
        /// that rounding noise from the additions and subtractions does not make two points differ.
        /// </summary>
        public bool Equals(WinGraphVector other) {
            return 
                Period.Equals(other.Period) &&
                AmountWon.IsAlmostEqual(other.AmountWon) &&
                AmountWonAtSD.IsAlmostEqual(other.AmountWonAtSD) &&
                AmountWonWithoutSD.IsAlmostEqual(other.AmountWonWithoutSD) &&
                AllinEV.IsAlmostEqual(other.AllinEV) &&
                AmountWonInBB.IsAlmostEqual(other.AmountWonInBB) &&
                AmountWonAtSDInBB.IsAlmostEqual(other.AmountWonAtSDInBB) &&
                AmountWonWithoutSDInBB.IsAlmostEqual(other.AmountWonWithoutSDInBB) &&
                AllinEVInBB.IsAlmostEqual(other.AllinEVInBB) &&
                HandsCount == other.HandsCount &&
                TimePlayed.Equals(other.TimePlayed);
        }


        /// <summary>
        /// Chip returns the main-currency total as it is, and BigBlind returns the BB total. Any
        /// other unit is converted from the main currency into that unit's currency and divided by
        /// 100, so a converted 500 yields 5.
        /// </summary>
        public double AmountWonInUnits(AmountUnits units) {
            if (units == AmountUnits.Chip) {
                return AmountWon;
            }

            if (units == AmountUnits.BigBlind) {
                return AmountWonInBB;
            }

            return AmountWon.ConvertCurrencies(ConfigCurrencies.I.MainCurrency, units.ToCurrencyOrCatch()) / 100d;
        }

        /// <summary>
        /// Same unit handling as AmountWonInUnits, applied to the all-in EV totals.
        /// </summary>
        public double AllInEvInUnits(AmountUnits units) {
            if (units == AmountUnits.Chip) {
                return AllinEV;
            }

            if (units == AmountUnits.BigBlind) {
                return AllinEVInBB;
            }

            return AllinEV.ConvertCurrencies(ConfigCurrencies.I.MainCurrency, units.ToCurrencyOrCatch()) / 100d;
        }



        /// <summary>
        /// Converts a value from outside this struct. BigBlind has no branch here, and unlike the
        /// instance unit methods the result is not divided by 100.
        /// </summary>
        public static double ToUnits(double value, AmountUnits units) {
            if (units == AmountUnits.Chip) {
                return value;
            }

            return value.ConvertCurrencies(ConfigCurrencies.I.MainCurrency, units.ToCurrencyOrCatch());
        }
        
        

        /// <summary>
        /// Top of the value range for the series the options show. Hidden series are replaced by
        /// double.MinValue so they can never be the largest; for example, net won 30 and all-in EV
        /// 45 shown with the rest hidden gives 45. For currency units the maximum is chosen in the
        /// main currency and then converted, without dividing by 100.
        /// </summary>
        public double MaxAmount(WinGraphOptions options) {
            if (options.AmountUnits == AmountUnits.BigBlind) {
                return ComparisonHelper.Max<double>(new[] {
                    options.IsNetWonShown ? AmountWonInBB : double.MinValue, options.IsWonAtSdShown ? AmountWonAtSDInBB : double.MinValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSDInBB : double.MinValue, options.IsAllinEvShown ? AllinEVInBB : double.MinValue
                });
            }

            if (options.AmountUnits == AmountUnits.Chip) {
                return ComparisonHelper.Max<double>(new[] {
                    options.IsNetWonShown ? AmountWon : double.MinValue, options.IsWonAtSdShown ? AmountWonAtSD : double.MinValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MinValue, options.IsAllinEvShown ? AllinEV : double.MinValue
                });
            }

            return ComparisonHelper.Max<double>(new[] {
                options.IsNetWonShown ? AmountWon : double.MinValue, options.IsWonAtSdShown ? AmountWonAtSD : double.MinValue,
                options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MinValue, options.IsAllinEvShown ? AllinEV : double.MinValue
            }).ConvertCurrencies(ConfigCurrencies.I.MainCurrency, options.AmountUnits.ToCurrencyOrCatch());

        }

        /// <summary>
        /// Mirror of MaxAmount for the bottom of the range. Hidden series become double.MaxValue so
        /// they can never be the smallest, and currency units are converted after the minimum is
        /// chosen.
        /// </summary>
        public double MinAmount(WinGraphOptions options) {
            if (options.AmountUnits == AmountUnits.BigBlind) {
                return ComparisonHelper.Min<double>(new[] {
                    options.IsNetWonShown ? AmountWonInBB : double.MaxValue, options.IsWonAtSdShown ? AmountWonAtSDInBB : double.MaxValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSDInBB : double.MaxValue, options.IsAllinEvShown ? AllinEVInBB : double.MaxValue
                });
            }

            if (options.AmountUnits == AmountUnits.Chip) {
                return ComparisonHelper.Min<double>(new[] {
                    options.IsNetWonShown ? AmountWon : double.MaxValue, options.IsWonAtSdShown ? AmountWonAtSD : double.MaxValue,
                    options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MaxValue, options.IsAllinEvShown ? AllinEV : double.MaxValue
                }); 
            }

            return ComparisonHelper.Min<double>(new[] {
                options.IsNetWonShown ? AmountWon : double.MaxValue, options.IsWonAtSdShown ? AmountWonAtSD : double.MaxValue,
                options.IsWonWithoutSdShown ? AmountWonWithoutSD : double.MaxValue, options.IsAllinEvShown ? AllinEV : double.MaxValue
            }).ConvertCurrencies(ConfigCurrencies.I.MainCurrency, options.AmountUnits.ToCurrencyOrCatch());

        }
    }
}
