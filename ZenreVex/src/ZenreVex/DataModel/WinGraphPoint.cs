/*
 * Holds one cumulative point of a win graph: a date and running totals of hands, winnings split by
 * showdown, all-in EV in money and in big blinds, and time played. Subtracting two points yields a
 * WinGraphVector with the period between them, while Add moves a point forward by a vector or by
 * another point's totals. FromWinGraphVector and ToVector convert between the two forms, so totals
 * can be summed as vectors and stored as dated points.
 */
using System;
using Placeholders;
using Common;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    public class WinGraphPoint
    {
        [ProtoMember(1)]
        public DateTime Date;
        [ProtoMember(2)]
        public int HandsCount;
        [ProtoMember(3)]
        public double AmountWon;
        [ProtoMember(4)]
        public double AmountWonAtSD;
        [ProtoMember(5)]
        public double AmountWonWithoutSD;
        [ProtoMember(6)]
        public double AllinEV;
        [ProtoMember(7)]
        public double AmountWonInBB;
        [ProtoMember(8)]
        public double AmountWonAtSDInBB;
        [ProtoMember(9)]
        public double AmountWonWithoutSDInBB;
        [ProtoMember(10)]
        public double AllinEVInBB;
        /// <summary>
        /// None of this class's methods copy, sum or subtract this field.
        /// </summary>
        [ProtoMember(11)]
        public double AverageTablesCount;
        [ProtoMember(12)]
        public TimeSpan TimePlayed;

        /// <summary>
        /// The currency and big-blind totals, hand count and time are copied.
        /// </summary>
        public static WinGraphPoint FromWinGraphVector(WinGraphVector vector, DateTime date)
        {
            // The vector's Period is not used; the point's date comes only from the date argument.
            return new WinGraphPoint
            {
                Date = date,
                HandsCount = vector.HandsCount,
                AmountWon = vector.AmountWon,
                AmountWonAtSD = vector.AmountWonAtSD,
                AmountWonWithoutSD = vector.AmountWonWithoutSD,
                AllinEV = vector.AllinEV,
                AmountWonInBB = vector.AmountWonInBB,
                AmountWonAtSDInBB = vector.AmountWonAtSDInBB,
                AmountWonWithoutSDInBB = vector.AmountWonWithoutSDInBB,
                AllinEVInBB = vector.AllinEVInBB,
                TimePlayed = vector.TimePlayed
            };
        }

        /// <summary>
        /// Example: a point dated day 10 with 500 hands and 20 won, minus one dated day 3 with 200
        /// hands and 5 won, gives Period 7 days, 300 hands and 15 won. The left operand should be
        /// the later point for a positive period.
        /// </summary>
        public static WinGraphVector operator -(WinGraphPoint point1, WinGraphPoint point2)
        {
            return new WinGraphVector
            {
                Period = point1.Date - point2.Date,
                HandsCount = point1.HandsCount - point2.HandsCount,
                AmountWon = point1.AmountWon - point2.AmountWon,
                AmountWonAtSD = point1.AmountWonAtSD - point2.AmountWonAtSD,
                AmountWonWithoutSD = point1.AmountWonWithoutSD - point2.AmountWonWithoutSD,
                AllinEV = point1.AllinEV - point2.AllinEV,
                AmountWonInBB = point1.AmountWonInBB - point2.AmountWonInBB,
                AmountWonAtSDInBB = point1.AmountWonAtSDInBB - point2.AmountWonAtSDInBB,
                AmountWonWithoutSDInBB = point1.AmountWonWithoutSDInBB - point2.AmountWonWithoutSDInBB,
                AllinEVInBB = point1.AllinEVInBB - point2.AllinEVInBB,
                TimePlayed = point1.TimePlayed - point2.TimePlayed,
            };
        }

        /// <summary>
        /// The big-blind fields are summed here too, as in Add(WinGraphPoint), so they grow
        /// when a vector is added.
        /// </summary>
        public WinGraphPoint Add(WinGraphVector vector)
        {
            // Mutates this point in place and returns it, so Date stays as it was and only the
            // totals move.
            HandsCount += vector.HandsCount;
            AmountWon += vector.AmountWon;
            AllinEV += vector.AllinEV;
            AmountWonAtSD += vector.AmountWonAtSD;
            AmountWonWithoutSD += vector.AmountWonWithoutSD;

            AllinEVInBB += vector.AllinEVInBB;
            AmountWonInBB += vector.AmountWonInBB;
            AmountWonWithoutSDInBB += vector.AmountWonWithoutSDInBB;
            AmountWonAtSDInBB += vector.AmountWonAtSDInBB;
            TimePlayed += vector.TimePlayed;
            return this;
        }
        /// <summary>
        /// Sums another point's totals into this one as if it were a vector; its Date is ignored.
        /// </summary>
        public WinGraphPoint Add(WinGraphPoint point)
        {
            HandsCount += point.HandsCount;
            AmountWon += point.AmountWon;
            AllinEV += point.AllinEV;
            AmountWonAtSD += point.AmountWonAtSD;
            AmountWonWithoutSD += point.AmountWonWithoutSD;

            AllinEVInBB += point.AllinEVInBB;
            AmountWonInBB += point.AmountWonInBB;
            AmountWonWithoutSDInBB += point.AmountWonWithoutSDInBB;
            AmountWonAtSDInBB += point.AmountWonAtSDInBB;
            TimePlayed += point.TimePlayed;
            return this;
        }

        /// <summary>
        /// Carries the same ten totals as FromWinGraphVector, but neither Period nor Date is set,
        /// so the vector has no time span of its own.
        /// </summary>
        public WinGraphVector ToVector()
        {
            return new WinGraphVector
            {
                AmountWon = AmountWon,
                AllinEV = AllinEV,
                AmountWonAtSD = AmountWonAtSD,
                AmountWonWithoutSD = AmountWonWithoutSD,
                AllinEVInBB = AllinEVInBB,
                AmountWonInBB = AmountWonInBB,
                AmountWonWithoutSDInBB = AmountWonWithoutSDInBB,
                AmountWonAtSDInBB = AmountWonAtSDInBB,
                TimePlayed = TimePlayed,
                HandsCount = HandsCount,
            };
        }
    }
}
