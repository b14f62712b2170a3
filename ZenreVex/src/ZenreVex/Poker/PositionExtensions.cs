/*
 * Helpers for the Positions flag enum, where each seat is one bit and masks combine seats. They
 * cover preset masks, parsing and abbreviations, stepping between neighbouring seats, in-position
 * tests and text for combined masks. Several methods rely on bit order. Shifting left moves to the
 * next seat and wraps to BB, shifting right moves the other way, and a numeric comparison stands
 * for relative position. The short-deck variants wrap at BTN with a bound two bits higher, and
 * most of them throw NotImplementedException when a straddle is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    public static class PositionExtensions
    {
        /// <summary>
        /// Every seat except SB and BB.
        /// </summary>
        public const Positions AllPositionsShortDeck = Positions.Straddle |
                                                       Positions.UTG |
                                                       Positions.UTG1 |
                                                       Positions.UTG2 |
                                                       Positions.MP |
                                                       Positions.MP1 |
                                                       Positions.MP2 |
                                                       Positions.CO |
                                                       Positions.BTN;

        /// <summary>
        /// All eleven seat flags. IsAllPositions compares against this same combination.
        /// </summary>
        public const Positions AllPositions = Positions.Straddle |
                                              Positions.UTG |
                                              Positions.UTG1 |
                                              Positions.UTG2 |
                                              Positions.MP |
                                              Positions.MP1 |
                                              Positions.MP2 |
                                              Positions.CO |
                                              Positions.BTN |
                                              Positions.SB |
                                              Positions.BB;

        public const Positions AllPositionsExceptStraddle = Positions.UTG |
                                                            Positions.UTG1 |
                                                            Positions.UTG2 |
                                                            Positions.MP |
                                                            Positions.MP1 |
                                                            Positions.MP2 |
                                                            Positions.CO |
                                                            Positions.BTN |
                                                            Positions.SB |
                                                            Positions.BB;

        /// <summary>
        /// UTG through MP2 only; CO, BTN and the blinds are not included.
        /// </summary>
        public const Positions EarlyPositions = Positions.UTG |
                                                Positions.UTG1 |
                                                Positions.UTG2 |
                                                Positions.MP |
                                                Positions.MP1 |
                                                Positions.MP2;

        /// <summary>
        /// Groups the straddle with SB and BB.
        /// </summary>
        public const Positions Blinds = Positions.Straddle |
                                        Positions.SB |
                                        Positions.BB;

        public const Positions BtnCo = Positions.CO |
                                       Positions.BTN;

        public const Positions AllExceptBB = Positions.Straddle |
                                             Positions.UTG |
                                             Positions.UTG1 |
                                             Positions.UTG2 |
                                             Positions.MP |
                                             Positions.MP1 |
                                             Positions.MP2 |
                                             Positions.CO |
                                             Positions.BTN |
                                             Positions.SB;

        /// <summary>
        /// Matching ignores case because of ToUpper, so "btn" gives BTN. Any name not listed,
        /// including "None", throws an ArgumentException that names the input.
        /// </summary>
        public static Positions ToPosition(this string str)
        {
            switch (str.ToUpper())
            {
                case "UTG":
                    return Positions.UTG;
                case "UTG1":
                    return Positions.UTG1;
                case "UTG2":
                    return Positions.UTG2;
                case "MP":
                    return Positions.MP;
                case "MP1":
                    return Positions.MP1;
                case "MP2":
                    return Positions.MP2;
                case "CO":
                    return Positions.CO;
                case "BTN":
                    return Positions.BTN;
                case "SB":
                    return Positions.SB;
                case "BB":
                    return Positions.BB;
                case "STRADDLE":
                    return Positions.Straddle;
                default:
                    throw new ArgumentException("ToPosition: " + str);
            }
        }

        /// <summary>
        /// Counts seats from BTN (0) through CO, MP2, MP1, MP, UTG2, UTG1 and UTG (7), then BB (8)
        /// and SB (9). Straddle shares UTG's value of 7. Combined flags and None throw.
        /// </summary>
        public static int DistanceToBtn(this Positions pos)
        {
            switch (pos)
            {
                case Positions.BB:
                    return 8;
                case Positions.BTN:
                    return 0;
                case Positions.CO:
                    return 1;
                case Positions.MP:
                    return 4;
                case Positions.MP1:
                    return 3;
                case Positions.MP2:
                    return 2;
                case Positions.SB:
                    return 9;
                case Positions.UTG:
                    return 7;
                case Positions.UTG1:
                    return 6;
                case Positions.UTG2:
                    return 5;
                case Positions.Straddle:
                    return 7;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Combined flags and None return null instead of throwing.
        /// </summary>
        public static string ToPosAbbr(this Positions pos)
        {
            switch (pos)
            {
                case Positions.BB:
                    return "BB";
                case Positions.BTN:
                    return "BTN";
                case Positions.CO:
                    return "CO";
                case Positions.MP:
                    return "MP";
                case Positions.MP1:
                    return "MP1";
                case Positions.MP2:
                    return "MP2";
                case Positions.SB:
                    return "SB";
                case Positions.UTG:
                    return "UTG";
                case Positions.UTG1:
                    return "UTG1";
                case Positions.UTG2:
                    return "UTG2";
                case Positions.Straddle:
                    return "Straddle";
                default:
                    return null;
            }
        }

        /// <summary>
        /// At six seats or fewer, MP2 is labelled "MP" and MP1 "UTG"; every other seat keeps its
        /// usual label.
        /// </summary>
        public static string ToPosAbbr(this Positions pos, int tableSize)
        {
            if (tableSize <= 6)
            {
                if (pos == Positions.MP2)
                    return "MP";
                if (pos == Positions.MP1)
                    return "UTG";
            }
            return pos.ToPosAbbr();
        }

        public static Positions GetNextPosition(this Positions pos, int tableSize, bool hasStraddle, bool isShortDeck)
        {
            if (isShortDeck)
                return pos.GetNextPositionShortDeck(tableSize, hasStraddle);

            // Shift binds more loosely than subtraction, so this reads 1 << (tableSize - 2). For
            // example, at six seats with a straddle, the seat at bit 4 is followed by Straddle.
            if (hasStraddle && pos == (Positions)(1 << tableSize - 2))
                return Positions.Straddle;
            int num = (int)pos << 1;
            // The next seat is the next higher bit, and anything past bit tableSize - 1 wraps to
            // BB. For example, at six seats bit 5 shifts to 64, which is above 32, so the result
            // is BB.
            return num <= 1 << tableSize - 1 ? (Positions)num : Positions.BB;
        }

        public static Positions GetNextPositionShortDeck(this Positions pos, int tableSize, bool hasStraddle)
        {
            if (hasStraddle)
                throw new NotImplementedException();

            int num = (int)pos << 1;
            // Mirrors GetNextPosition for short deck, with the bound 4 << (tableSize - 1) and BTN
            // as the wrap target.
            return num <= 4 << tableSize - 1 ? (Positions)num : Positions.BTN;
        }

        public static Positions GetNextPositionClockWise(this Positions pos, int playerCount, bool hasStraddle, bool isShortDeck)
        {
            if (isShortDeck)
                return pos.GetNextPositionClockWiseShortDeck(playerCount, hasStraddle);
            // The inverse of GetNextPosition: BB steps back to Straddle when there is one,
            // otherwise to the top seat bit, and Straddle steps back to bit playerCount - 2.
            if (pos == Positions.BB)
                return hasStraddle ? Positions.Straddle : (Positions)(1 << playerCount - 1);
            if (pos == Positions.Straddle)
                return (Positions)(1 << playerCount - 2);
            // Every other seat moves one bit lower.
            return (Positions)((int)pos >> 1);
        }

        public static Positions GetNextPositionClockWiseShortDeck(this Positions pos, int playerCount, bool hasStraddle)
        {
            // Short-deck version that wraps at BTN to Straddle or to bit playerCount + 1. Unlike
            // the other short-deck helpers, it does not throw when there is a straddle.
            if (pos == Positions.BTN)
                return hasStraddle ? Positions.Straddle : (Positions)(4 << playerCount - 1);
            return (Positions)((int)pos >> 1);
        }

        /// <summary>
        /// The order of checks matters. The straddle cases and the heads-up rule come before the
        /// None guard. Heads-up, only SB is counted as in position, whatever herosPos is.
        /// </summary>
        public static bool IsInPositionPostflop(this Positions pos, Positions herosPos, int participantsInHandCount, bool hasStraddle, bool isShortDeck)
        {
            if (isShortDeck)
                return pos.IsInPositionPostflopShortDeck(herosPos, hasStraddle);
            if (hasStraddle)
            {
                // A straddling player is counted as in position only against SB and BB.
                if (pos == Positions.Straddle)
                    return herosPos == Positions.BB || herosPos == Positions.SB;
                // Against a straddling hero, every seat except SB and BB is in position.
                if (herosPos == Positions.Straddle)
                    return pos != Positions.BB && pos != Positions.SB;
            }
            if (participantsInHandCount == 2)
                return pos == Positions.SB;
            if (pos == Positions.None || herosPos == Positions.None)
                return false;
            if (pos == Positions.BB && herosPos == Positions.SB)
                return true;
            // pos must be BTN or a higher flag, and it must either be below the hero's flag or the
            // hero must be SB or a lower flag. The case of BB against SB is handled just above.
            return pos >= Positions.BTN && (pos < herosPos || herosPos <= Positions.SB);
        }

        public static bool IsInPositionPostflopShortDeck(this Positions pos, Positions herosPos, bool hasStraddle)
        {
            if (hasStraddle)
                throw new NotImplementedException();
            if (pos == Positions.None || herosPos == Positions.None)
                return false;
            // In short deck the lower flag value is the one in position.
            return pos < herosPos;
        }

        public static bool IsInPositionPreflop(this Positions pos, Positions heroPos, bool HasStraddle, bool isShortDeck)
        {
            if (isShortDeck)
                return pos.IsInPositionPreflopShortDeck(heroPos, HasStraddle);

            // Has no None guard and no heads-up rule, unlike the postflop test. When both seats
            // are Straddle, the pos check runs first and returns true.
            if (!HasStraddle)
                return pos < heroPos;
            if (pos == Positions.Straddle)
                return true;
            if (heroPos == Positions.Straddle)
                return false;
            return pos < heroPos;
        }

        public static bool IsInPositionPreflopShortDeck(this Positions pos, Positions herosPos, bool hasStraddle)
        {
            return pos.IsInPositionPostflopShortDeck(herosPos, hasStraddle);
        }

        public static bool IsAllPositions(this Positions pos)
        {
            // Requires an exact match with all eleven flags. Subsets and masks with any extra bits
            // give false.
            return pos == (Positions.Straddle |
                           Positions.UTG |
                           Positions.UTG1 |
                           Positions.UTG2 |
                           Positions.MP |
                           Positions.MP1 |
                           Positions.MP2 |
                           Positions.CO |
                           Positions.BTN |
                           Positions.SB |
                           Positions.BB);
        }

        /// <summary>
        /// None counts as no overlap, even when compared with itself.
        /// </summary>
        public static bool Intersect(this Positions pos1, Positions pos2)
        {
            if (pos1 == Positions.None || pos2 == Positions.None)
                return false;

            // True when the two masks share at least one seat bit.
            return (pos1 & pos2) > 0;
        }

        public static bool Overlaps(this Positions pos1, Positions pos2)
        {
            // True when every bit of pos2 is already in pos1, so pos2 is a subset. For example,
            // (BTN | CO).Overlaps(CO) is true but CO.Overlaps(BTN | CO) is false, and a None pos2
            // always gives true.
            return (pos1 | pos2) == pos1;
        }

        public static string GetDescription(this Positions pos)
        {
            string str = null;
            Positions positions1 = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1;
            // If all of UTG through MP1 are present, they are written as the single label
            // "UTG-MP1," and removed from the mask so they are not listed again.
            if ((pos & positions1) == positions1)
            {
                str = "UTG-MP1,";
                pos ^= positions1;
            }
            // The remaining seats are listed from bit 10 down to bit 0, each followed by a comma.
            // CutLastChar then removes the final comma.
            for (int index = 10; index >= 0; --index)
            {
                int num = 1 << index;
                if ((pos & (Positions)num) > 0)
                    str = str + ((Positions)num).ToPosAbbr() + ",";
            }
            return global::Common.StringExtensions.CutLastChar(str);
        }
        public static string ToStringRepresentation(this Positions positions)
        {
            List<Positions> posList = EnumHelper.GetFlags(positions).NotEqual(Positions.None).ToList();
            // A single flag gives its enum name, and an empty mask gives null.
            if (posList.Count == 1)
                return positions.ToString();

            if (posList.Count == 0)
                return null;

            string str = null;
            posList.SortBy((x) => -(int)x);
            Positions last = posList.Last();
            Positions first = posList.First();
            Positions positions2 = first;
            foreach (Positions position in posList.NotEqual<Positions>(first))
            {
                // Walks the list after SortBy and extends the current run while each flag is
                // exactly half the previous one. Any other step closes the run.
                if ((double)positions2 / (double)position == 2.0 && position != last)
                    positions2 = position;
                else if (position != last)
                {
                    str = str + (str != null ? "," : "") + method(first, positions2);
                    first = position;
                    positions2 = position;
                }
                else
                {
                    str += str != null ? "," : "";
                    // For the last flag: if it continues the run, it closes that run; otherwise
                    // the run is closed and the flag is written on its own. Take flags A, B and C
                    // where each is half the one before. A, B and C give "A-C", A and B give
                    // "A,B", and A and C give "A,C".
                    if ((double)positions2 / (double)position == 2.0)
                    {
                        str += method(first, position);
                    }
                    else
                    {
                        str += method(first, positions2);
                        str = str + "," + position.ToString();
                    }
                }
            }
            return str;

            string method(Positions p1, Positions p2)
            {
                // A run of two adjacent flags is joined with a comma, a longer run is shown as
                // first-last with a hyphen, and a run of one flag is just its name.
                if (p1 != p2)
                    return string.Format("{0}{1}{2}", p1, ((double)(int)p1 / (double)(int)p2 == 2.0 ? (object)"," : (object)"-"), p2);
                return p1.ToString();
            }
        }

        public static Positions GetPositionShifted(this Positions pos, int delta, int playersCount, bool hasStraddle)
        {
            if (!hasStraddle)
            {
                // Without a straddle, the seat at bit index minus delta is chosen, and one wrap by
                // playersCount is applied. For example, six players, index 1 and delta 3 give -2,
                // which wraps to 4, so the result is bit 4.
                int index = GetPositionIndex(pos) - delta;
                if (index < 0)
                {
                    index += playersCount;
                }
                else if (index > playersCount - 1)
                {
                    index -= playersCount;
                }
                return (Positions)(1 << index);
            }

            // With a straddle, Straddle counts as index -1, so indexes run from -1 to playersCount
            // - 2 and a wrap applies only below -1.
            int index1 = (pos == Positions.Straddle ? -1 : GetPositionIndex(pos)) - delta;

            if (index1 < -1)
            {
                index1 += playersCount;
            }
            else if (index1 > playersCount - 1)
            {
                index1 -= playersCount;
            }
            // Index -1, or the index just past the last seat, maps back to Straddle. For example,
            // seven players, Straddle and delta 1 give -2, which wraps to 5, so the result is bit
            // 5.
            if (index1 == -1 || index1 == playersCount - 1)
            {
                return Positions.Straddle;
            }

            return (Positions)(1 << index1);
        }

        /// <summary>
        /// This is the bit index of a single flag. Example: the value 8 gives 3. None (0) is
        /// undefined here.
        /// </summary>
        public static int GetPositionIndex(this Positions pos)
        {
            // The double logarithm is truncated, so for a combined mask this gives the index of
            // its highest bit. For example, 6 gives 2.
            return (int)Math.Log((int)pos, 2);
        }

        public static Positions ParsePositionsRange(this string str)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Attribute that only stores the Rooms value passed to it and exposes it through Room.
    /// </summary>
    public class RoomNetworkAttribute : Attribute
    {
        private readonly Rooms _room;

        public RoomNetworkAttribute(Rooms room)
        {
            _room = room;
        }

        public Rooms Room
        {
            get { return _room; }
        }

    }
}
