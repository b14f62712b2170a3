/*
 * Builds the data behind a winnings graph, and its summary, from an ordered list of hand records.
 * GetWinGraphViewData accumulates WinGraphVector totals hand by hand, merges hands into groups
 * once there are more than twice maxPointsCount, and measures played time and tables. It then pads
 * the amount range and turns running totals into points normalised to a 0..1 box.
 * GetHandsGridLines and GetAmountGridLines produce the axis lines GraphGrid draws, with GetStep
 * and GetSmallStep choosing the round spacing shared by the padding and the grid.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using Placeholders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataView
{
    public class WinGraphHelper
    {
        public static WinGraphViewData GetWinGraphViewData(List<HandRecord> handGraphDatas, WinGraphOptions options, out WinGraphSummary summary, int maxPointsCount = 1000)
        {
            try
            {
                int totalCount = handGraphDatas.Count;

                // Hands per group; for example, 5000 hands with the default 1000 gives 5. It is at
                // least 2 whenever grouping is used, because grouping needs more than 2 *
                // maxPointsCount hands.
                int grouping = totalCount / maxPointsCount;

                var points = new List<WinGraphVector>();
                var groupVector = new WinGraphVector();
                var vector = new WinGraphVector();
                // Extremes start at zero, so the amount range always includes the zero line.
                double minAmount = 0;
                double maxAmount = 0;

                summary = new WinGraphSummary
                {
                    HandsCount = totalCount,
                    AmountUnits = options.AmountUnits
                };

                // Empty input still reports units and a zero HandsCount in summary, but returns
                // empty view data.
                if (totalCount == 0)
                {
                    return new WinGraphViewData();
                }

                var handngLastGamesValues = new Dictionary<int, TableState>();

                for (int i = 0; i < handGraphDatas.Count; i++)
                {
                    var handGraphData = handGraphDatas[i];
                    var point = new WinGraphVector() + handGraphData;
                    vector += point;

                    var minAmountCurent = vector.MinAmount(options);
                    var maxAmountCurrent = vector.MaxAmount(options);
                    
                    if(maxAmountCurrent > maxAmount)
                        maxAmount = maxAmountCurrent;
                    if (minAmountCurent < minAmount)
                        minAmount = minAmountCurent;

                    // Groups close at every multiple of grouping and at the last hand, so the
                    // first group holds grouping + 1 hands. For example, with grouping 5 the
                    // groups are hands 0-5, then 6-10, and so on.
                    if (totalCount > maxPointsCount * 2)
                    {
                        groupVector += point;

                        if ((i != 0 && i % grouping == 0) || i == handGraphDatas.Count - 1)
                        {
                            points.Add(groupVector);
                            groupVector = new WinGraphVector();
                        }
                    }
                    else
                    {
                        points.Add(point);
                    }

                    // TableState is a class, so updating lastValue changes the stored entry
                    // without writing it back. Each table accumulates only its own gaps under
                    // MaxHandInterval.
                    if (handngLastGamesValues.TryGetValue(handGraphData.ReferenceHash, out var lastValue))
                    {
                        var timeDiff = handGraphData.Timestamp - lastValue.LastSeen;
                        if (timeDiff < HandsFlowHelper.MaxHandInterval)
                        {
                            lastValue.PlayedTime = lastValue.PlayedTime + timeDiff;
                        }

                        lastValue.LastSeen = handGraphData.Timestamp;
                    }
                    else
                    {
                        handngLastGamesValues.Add(handGraphData.ReferenceHash, new TableState() { LastSeen = handGraphData.Timestamp });
                    }

                    if (i > 0)
                    {
                        // Overall played time sums gaps between consecutive hands under
                        // MaxHandInterval (240 s), a tighter cutoff than the 360 s
                        // MinInactiveInterval.
                        var handInterval = (handGraphData.Timestamp - handGraphDatas[i - 1].Timestamp);
                        if (handInterval < HandsFlowHelper.MaxHandInterval)
                            summary.TimePlayed += handInterval;
                    }
                }

                summary.DateStarts = handGraphDatas.First().Timestamp;
                summary.DateEnds = handGraphDatas.Last().Timestamp;
                summary.NetWon = vector.AmountWonInUnits(options.AmountUnits);
                summary.EvNetWon = vector.AllInEvInUnits(options.AmountUnits);
                // For example, 300 hands over 2.5 hours of counted time gives 120. With no counted
                // time, a lone hand counts as 1 and more hands as 0.
                summary.HandsPerHour = summary.TimePlayed.Ticks > 0 ? (int)Math.Round(totalCount / summary.TimePlayed.TotalHours) : (totalCount == 1 ? 1 : 0);
                // Per-table time summed and divided by overall time: tables played for 60 and 30
                // minutes within 60 minutes of play give 1.5.
                summary.TablesCountAverage = summary.TimePlayed.Ticks > 0 
                    ? (handngLastGamesValues.Values.Sum(p => p.PlayedTime.Ticks) / (double)summary.TimePlayed.Ticks).Rounded(1) 
                    : (totalCount == 1 ? 1 : 0);
                // Big blinds won per 100 hands; for example, 150 bb over 3000 hands gives 5.
                summary.WinRateBb100 = Math.Round((double)vector.AmountWonInBB / totalCount * 100, 2);

                if (!groupVector.Equals(new WinGraphVector()))
                {
                    points.Add(groupVector);
                }

                var amountRange = new Range(minAmount, maxAmount);

                var diff = amountRange.Width;
                // The same small step used for grid spacing pads the range. A zero step falls back
                // to 100 so the divisions below are defined.
                var step = GetSmallStep((int)diff);

                if (step == 0)
                    step = 100;

                // Each side moves outward to a step multiple plus two steps, with the int casts
                // truncating toward zero. For example, min -340 and max 1250 give diff 1590 and
                // step 40, then Right 33 * 40 = 1320, Left (-8 - 2) * 40 = -400, and a new diff of
                // 1720.
                amountRange.Right = ((int)(amountRange.Right / step) + 2) * step;
                amountRange.Left = ((int)(amountRange.Left / step) - 2) * step;
                diff = amountRange.Width;


                var x = 1d / totalCount;
                var y = 1d / diff;

                // The list starts with a point at X 0 where every amount is zero on this scale.
                // Right / diff is where zero sits measured from the top, for example 1320 / 1720 ≈
                // 0.77, which matches the zero axis from GetAmountGridLines.
                var graphWinData = new WinGraphViewData()
                {
                    VerticalGridLines = GetHandsGridLines(totalCount),
                    HorizontalGridLines = GetAmountGridLines((int)amountRange.Left, (int)amountRange.Right, options.AmountUnits),
                    WinGraphPoints = new List<WinGraphPoint> { new WinGraphPoint { AmountWon = amountRange.Right / diff,
                                                AmountWonWithoutSd = amountRange.Right / diff, AmountWonAtSd = amountRange.Right / diff, AllinEv = amountRange.Right / diff } },
                    AmountRange = amountRange,
                    HandsCount = totalCount
                };

                vector = new WinGraphVector();

                if (options.AmountUnits == AmountUnits.BigBlind)
                {
                    for (var index = 0; index < points.Count; index++)
                    {
                        var pnt = points[index];
                        vector += pnt;
                        // diff + Left - value equals Right - value, so after scaling by 1/diff a
                        // higher amount sits nearer the top: 0 at Right and 1 at Left.
                        var p = new WinGraphPoint()
                        {
                            X = vector.HandsCount,
                            AmountWon = diff + (amountRange.Left - vector.AmountWonInBB),
                            AmountWonAtSd = diff + (amountRange.Left - vector.AmountWonAtSDInBB),
                            AmountWonWithoutSd = diff + (amountRange.Left - vector.AmountWonWithoutSDInBB),
                            AllinEv = diff + (amountRange.Left - vector.AllinEVInBB)
                        }.Scale(x, y);
                        graphWinData.WinGraphPoints.Add(p);
                    }
                }
                else
                {
                    // Money units are converted from the raw amounts through
                    // WinGraphVector.ToUnits instead of using the big-blind fields.
                    for (var index = 0; index < points.Count; index++)
                    {
                        var pnt = points[index];
                        vector += pnt;
                        var p = new WinGraphPoint()
                        {
                            X = vector.HandsCount,
                            AmountWon = diff + (amountRange.Left - WinGraphVector.ToUnits(vector.AmountWon, options.AmountUnits)),
                            AmountWonAtSd = diff + (amountRange.Left - WinGraphVector.ToUnits(vector.AmountWonAtSD, options.AmountUnits)),
                            AmountWonWithoutSd = diff + (amountRange.Left - WinGraphVector.ToUnits(vector.AmountWonWithoutSD, options.AmountUnits)),
                            AllinEv = diff + (amountRange.Left - WinGraphVector.ToUnits(vector.AllinEV, options.AmountUnits))
                        }.Scale(x, y);
                        graphWinData.WinGraphPoints.Add(p);
                    }
                }

                return graphWinData;
            }
            catch (Exception ex)
            {
                // Any failure is logged and yields empty view data and a fresh summary, replacing
                // any partly filled one.
                LogSessions.Main.LogExceptionUnique("in WinGraphHelpe.GetWinGraphViewData", ex);
                summary = new WinGraphSummary();
                return new WinGraphViewData();
            }

        }


        public static List<GraphGridLineData> GetHandsGridLines(int handsCount)
        {
            int step = GetStep(handsCount);
            var gridLines = new List<GraphGridLineData>();
            var count = handsCount / step;
            for (int i = 0; i <= count; i++)
            {
                gridLines.Add(new GraphGridLineData { Offset = (i * (double)step) / handsCount, Title = (i * step).ToStringWithComma() });
            }

            gridLines.Add(new GraphGridLineData { Offset = 1 });

            return gridLines;
        }

        public static List<GraphGridLineData> GetAmountGridLines(int minAmount, int maxAmount, AmountUnits amountUnits)
        {
            // Extreme integer bounds yield no lines.
            if (minAmount == int.MinValue || maxAmount == int.MaxValue)
            {
                return new List<GraphGridLineData>();
            }

            var height = maxAmount - minAmount;
            var bigStep = GetStep(height);
            var smallStep = GetSmallStep(height);

            if (height == 0)
                throw new InvalidOperationException(string.Format("{0} can't be null. maxAmount={1}, minAmount={2}", nameof(height), maxAmount, minAmount));
            if (bigStep == 0)
                throw new InvalidOperationException(string.Format("{0} can't be null. maxAmount={1}, minAmount={2}", nameof(bigStep), maxAmount, minAmount));
            if (smallStep == 0)
                throw new InvalidOperationException(string.Format("{0} can't be null. maxAmount={1}, minAmount={2}", nameof(smallStep), maxAmount, minAmount));

            var gridLines = new List<GraphGridLineData>();

            // The fraction from the top where the zero line lies; positive values are drawn above
            // it and negative values below.
            var zeroOffset = ((double)maxAmount / height);

            gridLines.Add(new GraphGridLineData { Offset = zeroOffset, IsMainAxe = true, Title =  GetAmountTitle(0, amountUnits) });

            // Lines fall every smallStep and are titled and highlighted on multiples of bigStep.
            // For example, -400 to 1320 gives height 1720, bigStep 200 and smallStep 40, with
            // lines at 40..1320 above zero and -40..-400 below, titled every 200.
            for (int i = 1; i <= maxAmount / smallStep; i++)
            {
                var gridLine = new GraphGridLineData
                {
                    Offset = zeroOffset - ((double)i * smallStep) / height
                };
                if ((smallStep * i) % bigStep == 0)
                {
                    gridLine.IsHighlightedAxe = true;
                    gridLine.Title = GetAmountTitle(i * (int)smallStep, amountUnits);
                }
                gridLines.Add(gridLine);
            }


            for (int i = -1; i >= minAmount / smallStep; i--)
            {
                var gridLine = new GraphGridLineData
                {
                    Offset = zeroOffset - ((double)i * smallStep) / height
                };

                if ((smallStep * i) % bigStep == 0)
                {
                    gridLine.IsHighlightedAxe = true;
                    gridLine.Title = GetAmountTitle(i * (int)smallStep, amountUnits);
                }
                gridLines.Add(gridLine);
            }

            
            return gridLines;

        }

        /// <summary>
        /// Currency values are taken as hundredths, divided by 100 and shown after the symbol to
        /// two decimals (RDC to none). Big blinds and chips are shown whole. Any other unit,
        /// including CHP, mBTC and mBTCC, throws NotSupportedException.
        /// </summary>
        private static string GetAmountTitle(int value, AmountUnits units)
        {
            var isNegative = value < 0
                ? "-"
                : null;
            value = Math.Abs(value);

            if (units == AmountUnits.USD)
                return isNegative + "$" + (value / 100.0).Rounded(2).ToStringWithComma();
            if (units == AmountUnits.BigBlind)
                return isNegative + value.ToStringWithComma();
            if (units == AmountUnits.Chip)
                return isNegative + value.ToStringWithComma();
            if (units == AmountUnits.EUR)
                return isNegative + "€" + (value / 100.0).Rounded(2).ToStringWithComma();
            if (units == AmountUnits.GBP)
                return isNegative + "£" + (value / 100.0).Rounded(2).ToStringWithComma();
            if (units == AmountUnits.RMB)
                return isNegative + "¥" + (value / 100.0).Rounded(2).ToStringWithComma();
            if (units == AmountUnits.INR)
                return isNegative + "₹" + (value / 100.0).Rounded(2).ToStringWithComma();
            if (units == AmountUnits.UAH)
                return isNegative + "₴" + (value / 100.0).Rounded(2).ToStringWithComma();
            if (units == AmountUnits.RUB)
                return isNegative + "₽" + (value / 100.0).Rounded(2).ToStringWithComma();
            if (units == AmountUnits.GEL)
                return isNegative + "₾" + (value / 100.0).Rounded(2).ToStringWithComma();
            if (units == AmountUnits.RDC)
                return isNegative + "RDC" + (value / 100.0).Rounded(0).ToStringWithComma();

            throw new NotSupportedException();
        }

        /// <summary>
        /// Rounds to two places and puts the minus sign ahead of the units text, so the result is
        /// "-", then units, then the absolute amount.
        /// </summary>
        public static string GetTitle(double amount, string units)
        {
            amount = amount.Rounded(2);
            var isNegative = amount < 0
                ? "-"
                : null;

            return isNegative + units + Math.Abs(amount).ToStringWithComma();
        }

        /// <summary>
        /// Rounds to roundTo first; the inner call then rounds to two places again, so more than
        /// two places do not survive.
        /// </summary>
        public static string GetTitle(double amount, string units, int roundTo)
        {
            amount = amount.Rounded(roundTo);
            return GetTitle(amount, units);
        }

        /// <summary>
        /// A step that is a multiple of 5 is split into five, so 200 gives 40 and 500 gives 100;
        /// other steps are kept as they are.
        /// </summary>
        public static int GetSmallStep(int maxValue)
        {
            var step = GetStep(maxValue);
            if (step % 5 == 0)
            {
                return step / 5;
            }
            else
            {
                return step;
            }
        }

        /// <summary>
        /// Picks the first of a tenth, fifth or half of the largest power of ten not above maxValue
        /// that lies in [maxValue/10, maxValue/4], tested by Range.Contains with a small tolerance.
        /// For example, 1590 gives 200 and 300 gives 50. If none fits, the power of ten itself is
        /// returned, so 9000 gives 1000.
        /// </summary>
        public static int GetStep(int maxValue)
        {
            var range = new Range(maxValue / 10.0, maxValue / 4.0);
            var roundedMaxValue = (int)Math.Pow(10, (int)Math.Log10(maxValue));

            int[] steps = { roundedMaxValue / 10, roundedMaxValue / 5, roundedMaxValue / 2 };

            var s = steps.FirstOrDefault(n => range.Contains(n, 0.00001));
            if (s == 0)
            {
                return roundedMaxValue;
            }
            else
            {
                return s;
            }
        }

        /// <summary>
        /// Per-table record keyed by ReferenceHash, holding the time of the table's last hand and
        /// its accumulated played time.
        /// </summary>
        private class TableState
        {
            public DateTime LastSeen;
            public TimeSpan PlayedTime;
        }
    }
}
