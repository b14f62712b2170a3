/*
 * Computes the point where a HUD sits on a table window for a seat number and table size.
 * PokerStars takes a configured origin when one exists, and rooms with a PokerMaster alternative
 * take theirs from a room config helper. The other rooms, and PokerStars without a setting, are
 * placed on an ellipse by GetAutoOrigin, at an angle that GetPolarDegree gives each seat.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using App.Choices;
using Common;
using ZenreVex.Asia.Config;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Poker;



namespace ZenreVex.Hud
{
    public class HudOriginsProvider
    {
        /// <summary>
        /// Seat 0 is passed through unshifted. Other seats outside PokerStars and the PokerMaster
        /// rooms are first shifted by GetShiftingCount, which is 0 for every room but Winamax.
        /// </summary>
        public static Point GetOrigin(int seatNmb, int tableSize, Rooms room, string tableTheme = null)
        {
            if (room == Rooms.PokerStars)
            {
                var hudOrigin = PokerStarsHudOriginsSettings.GetHudOrigin(seatNmb, tableSize, tableTheme);
                return hudOrigin ?? GetAutoOrigin(seatNmb, tableSize, room);
            }
            else if (RoomAttributeExtensions.HasPokerMasterAlternative(room))
            {
                return RoomHudOriginsConfigHelper.GetHudOrigin(tableSize, seatNmb, room);
            }
            else
            {
                return GetAutoOrigin(
                    seatNmb == 0 ? seatNmb : seatNmb.ShiftSeatNmb(GetShiftingCount(room, tableSize), tableSize),
                    tableSize, room);
            }
        }

        /// <summary>
        /// Winamax counts depend on table size, e.g. 6 seats shift by 3 and 9 seats by 4; sizes not
        /// listed, such as 4 or 7, get 0.
        /// </summary>
        private static int GetShiftingCount(Rooms room, int tableSize)
        {
            if (room == Rooms.Winamax)
            {
                switch (tableSize)
                {
                    case 2:
                        return 1;
                    case 3:
                        return 1;
                    case 5:
                        return 2;
                    case 6:
                        return 3;
                    case 8:
                    case 9:
                        return 4;
                    case 10:
                        return 5;
                }
            }

            return 0;
        }

        /// <summary>
        /// Seat 0 gets a fixed point. Other seats lie on an ellipse with semi-axes a = 1 and b =
        /// 0.68, where r is the polar radius for the angle and degrees become radians with 6.28 as
        /// a full turn. X maps -1..1 to 0..0.9, and Y maps -b..b to 0.8..0, so seats with larger
        /// sine sit nearer the top. Example: non-PokerStars six-seat seat 1 has polar degree 0 and
        /// deg 90, so cos is about 0, sin about 1 and r = 0.68, giving roughly (0.45, 0).
        /// </summary>
        public static Point GetAutoOrigin(int seatNmb, int tableSize, Rooms room)
        {
            if (seatNmb == 0) return new Point(0.8684863523573201, 0.03430531732418525);
            Point hudOrigin = new Point();

            double a = 1;
            double b = 0.68;
            double e = Math.Sqrt(1 - Math.Pow(b / a, 2));

            double deg = 90 - GetPolarDegree(seatNmb, tableSize, room);
            double cos = Math.Cos(6.28 * deg / (360));
            double sin = Math.Sin(6.28 * deg / (360));
            double r = b / Math.Sqrt(1 - Math.Pow(e, 2) * Math.Pow(cos, 2));

            hudOrigin.X = (r * cos + a) / 2 * 0.9;
            hudOrigin.Y = (1 - (r * sin + b) / 2 * a / b) * 0.8;

            return hudOrigin;
        }

        /// <summary>
        /// The step is integer-divided before the multiply, e.g. 7 seats give 320 / 6 = 53 degrees
        /// per step. Even sizes spread seats around the full circle. Odd sizes use 320 degrees
        /// starting at 20, or at 180 for PokerStars, whose even sizes start at 108. A table size of
        /// 1 divides by zero in the odd branch and throws.
        /// </summary>
        static double GetPolarDegree(int seat, int tableSize, Rooms room)
        {
            if (room == Rooms.PokerStars)
            {
                if (tableSize % 2 == 0)
                    return 108 + (360 / tableSize) * (seat - 1);

                return 180 + (320 / (tableSize - 1)) * (seat - 1);
            }

            if (tableSize % 2 == 0)
                return (360 / tableSize) * (seat - 1);
            return 20 + (320 / (tableSize - 1)) * (seat - 1);
        }

        /// <summary>
        /// Same ellipse as GetAutoOrigin, with a different fixed point for seat 0 and with angles
        /// from GetPolarDegreeObsolete, which ignores the room and starts every table at 0 degrees.
        /// </summary>
        public static Point GetAutoOriginObsolete(int seatNmb, int tableSize, Rooms room)
        {
            if (seatNmb == 0) return new Point(0.607940446650124, 0.051457975986277875);
            Point hudOrigin = new Point();

            double a = 1;
            double b = 0.68;
            double e = Math.Sqrt(1 - Math.Pow(b / a, 2));

            double deg = 90 - GetPolarDegreeObsolete(seatNmb, tableSize, room);
            double cos = Math.Cos(6.28 * deg / (360));
            double sin = Math.Sin(6.28 * deg / (360));
            double r = b / Math.Sqrt(1 - Math.Pow(e, 2) * Math.Pow(cos, 2));

            hudOrigin.X = (r * cos + a) / 2 * 0.9;
            hudOrigin.Y = (1 - (r * sin + b) / 2 * a / b) * 0.8;

            return hudOrigin;
        }

        static double GetPolarDegreeObsolete(int seat, int tableSize, Rooms room)
        {
            return 360 / tableSize * (seat - 1);
        }
    }
}
