/*
 * Stores fixed HUD origin points per seat for two rooms' table layouts and looks them up by seat
 * and table size. Each room's table is a static two-level dictionary: the outer key is a table
 * size, the inner key is a seat number, and the value is a HudOriginSetting whose Position is
 * returned. In every inner dictionary the seat keys run from 0 up to the outer key, so a table of
 * size n has n+1 entries. The dictionaries are built once when the type is first used, and nothing
 * here changes them afterwards, so concurrent reads need no locking.
 */
using Common;
using System.Collections.Generic;
using System.Windows;

namespace ZenreVex.Hud
{
    /// <summary>
    /// One origin entry: the table size and seat it was written with, a point built from two
    /// coordinates, and an optional theme name.
    /// </summary>
    public class HudOriginSetting
    {
        /// <summary>
        /// The lookups go by the dictionary keys and never read TableSize or SeatNmb; only Position
        /// is returned.
        /// </summary>
        public int TableSize;
        public int SeatNmb;
        public Point Position;
        /// <summary>
        /// Theme is null unless passed, and none of the entries below pass one, so it is null in
        /// all of them.
        /// </summary>
        public string Theme;

        /// <summary>
        /// x and y go straight into Position, with no scaling or range check.
        /// </summary>
        public HudOriginSetting(int tableSize, int seatNmb, double x, double y, string theme = null)
        {
            TableSize = tableSize;
            SeatNmb = seatNmb;
            Position = new Point(x, y);
            Theme = theme;
        }
    }

    /// <summary>
    /// PokerStars origins for table sizes 3, 4, 6, 8 and 9; sizes not listed here have no layout.
    /// </summary>
    public class PokerStarsHudOriginsSettings
    {
        /// <summary>
        /// Collection initializers call Add, so a repeated table size or seat key here throws
        /// during type initialisation, and every later use of the class then fails.
        /// </summary>
        private static readonly Dictionary<int, Dictionary<int, HudOriginSetting>> k_orgins = new Dictionary<int, Dictionary<int, HudOriginSetting>>()
        {
            { 6,
                new Dictionary<int, HudOriginSetting>()
                {
                    { 0, new HudOriginSetting(6, 0, 0.7527333894028595, 0.01221001221001221) },
                    { 5, new HudOriginSetting(6, 5, 0.8191757779646762, 0.07326007326007326) },
                    { 6, new HudOriginSetting(6, 6, 0.8191757779646762, 0.3663003663003663) },
                    { 1, new HudOriginSetting(6, 1, 0.6063919259882254, 0.6935286935286935) },
                    { 2, new HudOriginSetting(6, 2, 0.01345668629100084, 0.3663003663003663) },
                    { 3, new HudOriginSetting(6, 3, 0.01345668629100084, 0.07326007326007326) },
                    { 4, new HudOriginSetting(6, 4, 0.6063919259882254, 0.002442002442002442) },
                }
            },
            { 8,
                new Dictionary<int,HudOriginSetting>()
                {
                    { 0, new HudOriginSetting(9,0,0.8142857142857143,0)},
                    { 6, new HudOriginSetting(9, 6,0.8050420168067227,0.0524390243902439)},
                    { 7, new HudOriginSetting(9,7,0.8394957983193277,0.30121951219512194)},
                    { 8, new HudOriginSetting(9,8,0.8521008403361344,0.5195121951219512)},
                    { 1, new HudOriginSetting(9,1,0.607563025210084,0.725609756097561)},
                    { 2, new HudOriginSetting(9,2,0,0.5195121951219512)},
                    { 3, new HudOriginSetting(9,3,0,0.30121951219512194)},
                    { 4, new HudOriginSetting(9,4,0.01680672268907563,0.0524390243902439)},
                    { 5, new HudOriginSetting(9, 5,0.607563025210084,0)},
                 }
            },
            { 9,
                new Dictionary<int,HudOriginSetting>()
                {
                    { 0, new HudOriginSetting(9, 0, 0.8142857142857143, 0) },
                    { 6, new HudOriginSetting(9, 6, 0.5714285714285714, 0) },
                    { 7, new HudOriginSetting(9, 7, 0.8050420168067227, 0.0524390243902439) },
                    { 8, new HudOriginSetting(9, 8, 0.8394957983193277, 0.30121951219512194) },
                    { 9, new HudOriginSetting(9, 9, 0.8521008403361344, 0.5195121951219512) },
                    { 1, new HudOriginSetting(9, 1, 0.607563025210084, 0.725609756097561) },
                    { 2, new HudOriginSetting(9, 2, 0, 0.5195121951219512) },
                    { 3, new HudOriginSetting(9, 3, 0, 0.30121951219512194) },
                    { 4, new HudOriginSetting(9, 4, 0.01680672268907563, 0.0524390243902439) },
                    { 5, new HudOriginSetting(9, 5, 0.25210084033613445, 0) },
                }
            },
            { 3,
                new Dictionary<int, HudOriginSetting>()
                {
                    { 0, new HudOriginSetting(3, 0, 0.7497893850042123, 0) },
                    { 3, new HudOriginSetting(3, 3, 0.8365627632687447, 0.3194103194103194) },
                    { 1, new HudOriginSetting(3, 1, 0.6133108677337826, 0.7039312039312039) },
                    { 2, new HudOriginSetting(3, 2, 0.020219039595619208, 0.31695331695331697) },
                }
            },
            { 4,
                new Dictionary<int, HudOriginSetting>()
                {
                    { 0, new HudOriginSetting(4, 0, 0.7497893850042123, 0) },
                    { 1, new HudOriginSetting(4, 1, 0.6063919259882254, 0.6935286935286935) },
                    { 2, new HudOriginSetting(4, 2, 0.01345668629100084, 0.07326007326007326) },
                    { 3, new HudOriginSetting(4, 3, 0.6063919259882254, 0.002442002442002442) },
                    { 4, new HudOriginSetting(4, 4, 0.8191757779646762, 0.07326007326007326) },
                }
            },
        };

        /// <summary>
        /// Looks up the seat's origin in two steps, first by table size and then by seat. For
        /// example, seat 7 at size 9 gives (0.8050420168067227, 0.0524390243902439).
        /// </summary>
        public static Point? GetHudOrigin(int seatNmb, int tableSize, string tableTheme = "Nova")
        {
            // The argument order differs from the lookup order: the seat comes first in the
            // signature, but the outer key is the table size.
            var origins_8 = k_orgins.GetValue(tableSize);
            // A null here means there is no layout for this table size, so no seat is looked up.
            if (origins_8 == null)
            {
                return null;
            }
            // The null-conditional operator turns a null seat entry into a null result instead of
            // an exception. A found entry's Point is returned as a value copy, since Point is a
            // struct.
            return origins_8.GetValue(seatNmb)?.Position;
        }
    }





    /// <summary>
    /// Winamax origins for table sizes 3, 5, 6, 9 and 10, read the same way as the PokerStars
    /// table. The size-9 layouts of both rooms hold the same points.
    /// </summary>
    public class WinamaxHudOriginSettings
    {
        /// <summary>
        /// This table matches the PokerStars one in shape but not in seat numbering. At size 6,
        /// seat 1 maps to (0.01345668629100084, 0.3663003663003663) here and to
        /// (0.6063919259882254, 0.6935286935286935) there, so entries cannot be copied between the
        /// tables by seat.
        /// </summary>
        private static readonly Dictionary<int, Dictionary<int, HudOriginSetting>> k_orgins = new Dictionary<int, Dictionary<int, HudOriginSetting>>()
        {
            {   5,
                new Dictionary<int, HudOriginSetting>()
                {
                    { 0, new HudOriginSetting(5, 0,0.7527333894028595,0.01221001221001221) },
                    { 1, new HudOriginSetting(5,  1, 0.6144404332129964, 0.878132118451025) },
                    { 2, new HudOriginSetting(5, 2, 0.023826714801444042, 0.5056947608200456) },
                    { 3, new HudOriginSetting(5, 3, 0.3292418772563177, 0.06036446469248292) },
                    { 4, new HudOriginSetting(5, 4, 0.8324909747292418, 0.05922551252847381) },
                    { 5, new HudOriginSetting(5, 5, 0.8512635379061372, 0.4886104783599089) },
                }
            },
            { 6,
                new Dictionary<int, HudOriginSetting>()
                {
                    { 0, new HudOriginSetting(6, 0, 0.7527333894028595, 0.01221001221001221) },
                    { 4, new HudOriginSetting(6, 4, 0.8191757779646762, 0.07326007326007326) },
                    { 5, new HudOriginSetting(6, 5, 0.8191757779646762, 0.3663003663003663) },
                    { 6, new HudOriginSetting(6, 6, 0.6063919259882254, 0.6935286935286935) },
                    { 1,new HudOriginSetting(6, 1, 0.01345668629100084, 0.3663003663003663) },
                    { 2, new HudOriginSetting(6, 2, 0.01345668629100084, 0.07326007326007326) },
                    { 3, new HudOriginSetting(6, 3, 0.6063919259882254, 0.002442002442002442) },
                }
            },
            { 9,
                new Dictionary<int, HudOriginSetting>()
                {
                    { 0, new HudOriginSetting(9, 0, 0.8142857142857143, 0) },
                    { 6, new HudOriginSetting(9, 6, 0.5714285714285714, 0) },
                    { 7, new HudOriginSetting(9, 7, 0.8050420168067227, 0.0524390243902439) },
                    { 8, new HudOriginSetting(9, 8, 0.8394957983193277, 0.30121951219512194) },
                    { 9, new HudOriginSetting(9, 9, 0.8521008403361344, 0.5195121951219512) },
                    { 1, new HudOriginSetting(9, 1, 0.607563025210084, 0.725609756097561) },
                    { 2, new HudOriginSetting(9, 2, 0, 0.5195121951219512) },
                    { 3, new HudOriginSetting(9, 3, 0, 0.30121951219512194) },
                    { 4, new HudOriginSetting(9, 4, 0.01680672268907563, 0.0524390243902439) },
                    { 5, new HudOriginSetting(9, 5, 0.25210084033613445, 0) },
                }
            },
            { 10,
                new Dictionary<int,HudOriginSetting>()
                {
                    { 0, new HudOriginSetting(9, 0, 0.8142857142857143, 0)},
                    { 7, new HudOriginSetting(9, 7, 0.5714285714285714, 0)},
                    { 8, new HudOriginSetting(9, 8, 0.8050420168067227,0.0524390243902439)},
                    { 9, new HudOriginSetting(9,9,0.8394957983193277,0.30121951219512194)},
                    { 10, new HudOriginSetting(9,10,0.8521008403361344,0.5195121951219512)},
                    { 1, new HudOriginSetting(9, 1,0.607563025210084,0.725609756097561)},
                    { 2, new HudOriginSetting(9, 2,0,0.5195121951219512)},
                    { 3, new HudOriginSetting(9, 3,0,0.30121951219512194)},
                    { 4, new HudOriginSetting(9, 4,0.01680672268907563,0.0524390243902439)},
                    { 5, new HudOriginSetting(9, 5,0.25210084033613445,0)},
                    { 6, new HudOriginSetting(9,6,0.46218487394957986,0)},
                 }
            },
            { 3,
                new Dictionary<int, HudOriginSetting>()
                {
                    { 0, new HudOriginSetting(3, 0, 0.7497893850042123, 0) },
                    { 3, new HudOriginSetting(3, 3, 0.8365627632687447, 0.3194103194103194) },
                    { 1, new HudOriginSetting(3, 2, 0.6133108677337826, 0.7039312039312039) },
                    { 2, new HudOriginSetting(3, 1, 0.020219039595619208, 0.31695331695331697) },
                }
            },
        };

        /// <summary>
        /// Uses the same two-step lookup without a theme argument. For example, seat 10 at size 10
        /// gives (0.8521008403361344, 0.5195121951219512).
        /// </summary>
        public static Point? GetHudOrigin(int seatNmb, int tableSize)
        {
            // Sizes 4 and 8 exist only in the PokerStars table, and sizes 5 and 10 exist only
            // here.
            var origins_8 = k_orgins.GetValue(tableSize);
            if (origins_8 == null)
            {
                return null;
            }
            return origins_8.GetValue(seatNmb)?.Position;
        }
    }
}
