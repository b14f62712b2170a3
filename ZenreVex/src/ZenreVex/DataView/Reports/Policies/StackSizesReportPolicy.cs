/*
 * Sorts hand records into report groups by the ratio Pot / Stack, returning the first configured
 * range that contains it; two preset range lists cover cash games and tournaments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using Placeholders;

namespace ZenreVex.DataView.Reports.Policies
{
    public class StackSizesReportPolicy : IReportGroupPolicy
    {
        public List<Range> StacksizeRanges;

        public StackSizesReportPolicy(List<Range> stacksizeRanges)
        {
            this.StacksizeRanges = stacksizeRanges;
        }

        /// <summary>
        /// For example, Pot 150 and Stack 2 give 75, which falls in the cash range 40 to 80. The
        /// 0.00001 tolerance goes to Range.Contains, and on a shared bound such as 20, list order
        /// decides if both neighbours accept it. Double division makes a zero Stack give infinity
        /// or NaN rather than throw.
        /// </summary>
        public object GetGroup(HandRecord reportHandData) => 
            StacksizeRanges.FirstOrDefault(range => range.Contains((double)reportHandData.Pot / (double)reportHandData.Stack, 0.00001));

        public static List<Range> CashReportStacksizes = new List<Range>
        {
            new Range(0d, 20d),
            new Range(20d, 40d),
            new Range(40d, 80d),
            new Range(80d, 120d),
            new Range(120d, 200d),
            new Range(200d, 300d),
            new Range(300d, double.PositiveInfinity)
        };

        public static List<Range> TourneysReportStacksizes = new List<Range>
        {
            new Range(0d, 10d),
            new Range(10d, 15d),
            new Range(15d, 25d),
            new Range(25d, 40d),
            new Range(40d, 70d),
            new Range(70d, 100d),
            new Range(100d, double.PositiveInfinity)
        };
    }
}
