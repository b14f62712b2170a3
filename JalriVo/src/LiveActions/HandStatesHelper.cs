using System;
using System.Collections.Generic;
using System.Linq;
using JalriVo.Common;

namespace JalriVo.LiveActions
{
    public class HandStatesHelper
    {
        /// <summary>
        /// Sorts the caller's list in place. With seats 7, 1, 4 and dealer 7, enumeration after the
        /// dealer yields 1 then 4, so big blind is 4.
        /// </summary>
        public static int FindBBSeatNmb(List<int> seatNumbers, int dealerSeatNmb)
        {
            // two player game
            if (seatNumbers.Count == 2)
            {
                // we just need the one seat that is not dealer
                return seatNumbers.First(x => x != dealerSeatNmb);
            }

            // get seat after dealer, actually getting second element from enumeration where first one is dealer himself
            seatNumbers.Sort();
            return seatNumbers.RoundEnumerateNext(seatNumbers.IndexOf(dealerSeatNmb)).Skip(1).First();
        }

        /// <summary>
        /// Same seats give small blind 1; heads-up, the dealer posts it.
        /// </summary>
        public static int FindSBSeatNmb(List<int> seatNumbers, int dealerSeatNmb)
        {
            // two player game
            if (seatNumbers.Count == 2)
            {
                // the dealer himself posts small blind
                return seatNumbers.First(x => x == dealerSeatNmb);
            }

            // get first seat after dealer
            seatNumbers.Sort();
            return seatNumbers.RoundEnumerateNext(seatNumbers.IndexOf(dealerSeatNmb)).First();
        }
    }
}
