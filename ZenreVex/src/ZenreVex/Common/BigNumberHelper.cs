/*
 * Formats a count in thousands. Values under 1000 are shown as is, under 5000 with one decimal
 * (2500 gives 2.5k), under a million rounded (12345 gives 12k), and beyond that as millions with
 * two decimals and kk.
 */
using System;

namespace ZenreVex.Common
{
    public class BigNumberHelper
    {
        public static string GetFormatted(int nmb)
        {
            var k = nmb/1000;
            if (k < 1)
            {
                return nmb.ToString();
            }
            if (k < 5)
            {
                return $"{Math.Round((double) nmb/1000, 1)}k";
            }
            if (k < 1000)
            {
                return $"{Math.Round((double) nmb/1000)}k";
            }
            
            return $"{Math.Round(nmb / 1000000.0, 2)}kk";
        }
    }
}
