/*
 * Holds one graph interval's totals: its date, its hand count, and the amount won overall, without
 * showdown, at showdown and as all-in EV, each also kept in big blinds.
 */
using System;

namespace ZenreVex.DataModel
{
    public class GraphIntervalData
    {
        public DateTime Date;

        public int HandsCount { get; set; }
        public int AmountWon { get; set; }
        public int AmountWonWithoutSD { get; set; }
        public int AmountWonOnSD { get; set; }
        public int AllInEv { get; set; }



        public int AmountWonInBB { get; set; }
        
        public int AmountWonWithoutSDInBB { get; set; }
        
        public int AmountWonOnSDInBB { get; set; }

        public int AllInEvInBB { get; set; }
    }
}
