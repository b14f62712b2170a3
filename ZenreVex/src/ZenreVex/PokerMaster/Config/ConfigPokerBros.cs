using System.Windows;
using Common;
using ZenreVex.Asia.Config;

namespace ZenreVex.PokerMaster.Config
{
    /// <summary>
    /// Stores overlay origins as fractions of a 720x1280 table, so they scale with any window size.
    /// </summary>
    public class ConfigPokerBros : IRoomHudOriginsConfig
    {
        public const double MomoHeight = 1280;

        private static Size pokerBrosSize = new Size(720, MomoHeight);
        /// <summary>
        /// Seat 0 uses this menu origin. For example, 630/720 = 0.875 and 53/1280 ≈ 0.041.
        /// </summary>
        public static Point HudMenuOrigin = new Point(630, 53).Divide(pokerBrosSize);

        /// <summary>
        /// Seats are 1-based, with 0 meaning the menu. Unknown table sizes and seats above the
        /// table size throw. A negative seat fails on the list index instead.
        /// </summary>
        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            // Checked before the seat-0 case, so even the menu origin needs a known table size.
            if (!HudOrigins.ContainsKey(tableSize))
                throw new System.InvalidOperationException($"Hud origin options not found for table size \"{tableSize}\"");
            if (seatNmb > tableSize)
                throw new System.InvalidOperationException($"Invalid seatNmb = {seatNmb} for table size = {tableSize}");

            if (seatNmb == 0)
                return HudMenuOrigin;

            return HudOrigins[tableSize][seatNmb - 1];
        }

        /// <summary>
        /// Each list runs from seat 1 at the bottom. Its length must equal the key, because the
        /// seat number indexes it directly. Seat 1 sits at y = 1280 - 149 = 1131 px.
        /// </summary>
        [ProtoBuf.ProtoIgnore]
        public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Point>> HudOrigins = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Point>>()
        {
            {2, new System.Collections.Generic.List<Point>{ new Point(85, 996).Divide(pokerBrosSize),    new Point(495, 109).Divide(pokerBrosSize)} },
            {3, new System.Collections.Generic.List<Point>{ new Point(268, MomoHeight - 149).Divide(pokerBrosSize),    new Point(14, 375).Divide(pokerBrosSize),    new Point(612, 375).Divide(pokerBrosSize)} },
            {4, new System.Collections.Generic.List<Point>{ new Point(268, MomoHeight - 149).Divide(pokerBrosSize),    new Point(14, 375).Divide(pokerBrosSize),    new Point(295, 22).Divide(pokerBrosSize) , new Point(612, 375).Divide(pokerBrosSize)} },
            {5, new System.Collections.Generic.List<Point>{ new Point(268, MomoHeight - 149).Divide(pokerBrosSize),    new Point(14, 375).Divide(pokerBrosSize),    new Point(195, 22).Divide(pokerBrosSize) , new Point(464, 22).Divide(pokerBrosSize), new Point(612, 375).Divide(pokerBrosSize)} },
            {6, new System.Collections.Generic.List<Point>{ new Point(268, MomoHeight - 149).Divide(pokerBrosSize),    new Point(14, 650).Divide(pokerBrosSize),    new Point(14, 225).Divide(pokerBrosSize) ,    new Point(295, 22).Divide(pokerBrosSize),    new Point(612, 225).Divide(pokerBrosSize),    new Point(612, 650).Divide(pokerBrosSize) } },
            {7, new System.Collections.Generic.List<Point>{ new Point(268, MomoHeight - 149).Divide(pokerBrosSize),    new Point(14, 650).Divide(pokerBrosSize),    new Point(14, 225).Divide(pokerBrosSize) ,    new Point(195, 22).Divide(pokerBrosSize),    new Point(464, 22).Divide(pokerBrosSize),    new Point(612, 225).Divide(pokerBrosSize),    new Point(612, 650).Divide(pokerBrosSize) } },
            {8, new System.Collections.Generic.List<Point>{ new Point(268, MomoHeight - 149).Divide(pokerBrosSize),    new Point(14, 765).Divide(pokerBrosSize),    new Point(14, 530).Divide(pokerBrosSize) ,    new Point(14, 306).Divide(pokerBrosSize),     new Point(295, 22).Divide(pokerBrosSize),    new Point(612, 306).Divide(pokerBrosSize),    new Point(612, 530).Divide(pokerBrosSize),    new Point(612, 765).Divide(pokerBrosSize) }},
            {9, new System.Collections.Generic.List<Point>{ new Point(268, MomoHeight - 149).Divide(pokerBrosSize),    new Point(14, 765).Divide(pokerBrosSize),    new Point(14, 530).Divide(pokerBrosSize) ,    new Point(14, 306).Divide(pokerBrosSize),    new Point(195, 22).Divide(pokerBrosSize),    new Point(464, 22).Divide(pokerBrosSize),    new Point(612, 306).Divide(pokerBrosSize),    new Point(612, 530).Divide(pokerBrosSize),    new Point(612, 765).Divide(pokerBrosSize) } }
        };
    }
}
