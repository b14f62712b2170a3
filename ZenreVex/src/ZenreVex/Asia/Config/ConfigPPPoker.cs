using System.Windows;
using Common;

namespace ZenreVex.Asia.Config
{
    /// <summary>
    /// Origins as fractions of a 720x1280 table. Only 2-, 3-, 6- and 9-seat tables are supported,
    /// and other sizes throw.
    /// </summary>
    public class ConfigPPPoker : IRoomHudOriginsConfig
    {
        private static Size pppSize = new Size(720, 1280);

        /// <summary>
        /// Seat 0 maps here: 630/720 = 0.875 across and 53/1280 ≈ 0.041 down.
        /// </summary>
        private static Point HudMenuOrigin = new Point(630, 53).Divide(pppSize);

        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            // The size check comes before the seat-0 case, so the menu origin also needs a
            // supported table size.
            if (!HudOrigins.ContainsKey(tableSize))
                throw new System.InvalidOperationException($"Hud origin options not found for table size \"{tableSize}\"");
            if (seatNmb > tableSize)
                throw new System.InvalidOperationException($"Invalid seatNmb = {seatNmb} for table size = {tableSize}");

            if (seatNmb == 0)
                return HudMenuOrigin;

            return HudOrigins[tableSize][seatNmb - 1];
        }

        /// <summary>
        /// Seat n uses entry n - 1, so each list's length must equal its key. Seat 1 is at bottom
        /// centre, 1131/1280 ≈ 0.884 down.
        /// </summary>
        [ProtoBuf.ProtoIgnore]
        public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Point>> HudOrigins = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Point>>()
        {
            {2, new System.Collections.Generic.List<Point>{ new Point(268, 1131).Divide(pppSize), new Point(612, 236).Divide(pppSize)} },
            {3, new System.Collections.Generic.List<Point>{ new Point(268, 1131).Divide(pppSize), new Point(14, 560).Divide(pppSize),  new Point(612, 560).Divide(pppSize)} },
            {6, new System.Collections.Generic.List<Point>{ new Point(268, 1131).Divide(pppSize), new Point(14, 795).Divide(pppSize),  new Point(14, 560).Divide(pppSize),   new Point(14, 180).Divide(pppSize),   new Point(612, 180).Divide(pppSize),   new Point(612, 560).Divide(pppSize) } },
            {9, new System.Collections.Generic.List<Point>{ new Point(268, 1131).Divide(pppSize), new Point(14, 795).Divide(pppSize),  new Point(14, 560).Divide(pppSize),   new Point(14,236).Divide(pppSize),    new Point(195, 22).Divide(pppSize),   new Point(464, 22).Divide(pppSize),    new Point(612, 236).Divide(pppSize),    new Point(612, 560).Divide(pppSize),    new Point(612, 795).Divide(pppSize) } }
        };
    }
}
