using System.Windows;
using Common;
using ZenreVex.Common;
using IntegerExtensions = ZenreVex.Common.IntegerExtensions;

namespace ZenreVex.Asia.Config
{
    /// <summary>
    /// These rooms reuse the PokerMaster layout. The seat number may be rotated by a per-size
    /// offset, and the result is moved down.
    /// </summary>
    public class ConfigFishPokers : IRoomHudOriginsConfig
    {
        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            // The menu origin is returned before any table-size check, so seat 0 works for any
            // size.
            if (seatNmb == 0)
                return ConfigPokerMaster.HudMenuOrigin;

            // Validation and the table lookup happen in the PokerMaster config, so its supported
            // sizes apply here.
            var point = ConfigPokerMaster.Instance.GetHudOrigin(tableSize, IntegerExtensions.ShiftSeatNmb(seatNmb, ShiftView(tableSize), tableSize));

            // The shift is 10 px at the 1280 px reference height, about 0.0078 of the table
            // height.
            return point.Shift(0, 10.0 / 1280);
        }

        /// <summary>
        /// An offset of 0 leaves the seat order as PokerMaster has it.
        /// </summary>
        private int ShiftView(int tableSize) => 0;
    }
    /// <summary>
    /// Same layout and 10 px shift as the class above.
    /// </summary>
    public class ConfigOhPoker : IRoomHudOriginsConfig
    {
        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            if (seatNmb == 0)
                return ConfigPokerMaster.HudMenuOrigin;

            var point = ConfigPokerMaster.Instance.GetHudOrigin(tableSize, IntegerExtensions.ShiftSeatNmb(seatNmb, ShiftView(tableSize), tableSize));

            return point.Shift(0, 10.0 / 1280);
        }

        private int ShiftView(int tableSize) => 0;
    }

    /// <summary>
    /// Same layout and 10 px shift as the class above.
    /// </summary>
    public class ConfigOnePS : IRoomHudOriginsConfig
    {
        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            if (seatNmb == 0)
                return ConfigPokerMaster.HudMenuOrigin;

            var point = ConfigPokerMaster.Instance.GetHudOrigin(tableSize, IntegerExtensions.ShiftSeatNmb(seatNmb, ShiftView(tableSize), tableSize));

            return point.Shift(0, 10.0 / 1280);
        }

        private int ShiftView(int tableSize) => 0;
    }

    /// <summary>
    /// Same layout and 10 px shift as the class above.
    /// </summary>
    public class ConfigPokerClans : IRoomHudOriginsConfig
    {
        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            if (seatNmb == 0)
                return ConfigPokerMaster.HudMenuOrigin;

            var point = ConfigPokerMaster.Instance.GetHudOrigin(tableSize, IntegerExtensions.ShiftSeatNmb(seatNmb, ShiftView(tableSize), tableSize));

            return point.Shift(0, 10.0 / 1280);
        }

        private int ShiftView(int tableSize) => 0;
    }
    /// <summary>
    /// Same layout and 10 px shift as the class above.
    /// </summary>
    public class ConfigPokerKing : IRoomHudOriginsConfig
    {
        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            if (seatNmb == 0)
                return ConfigPokerMaster.HudMenuOrigin;

            var point = ConfigPokerMaster.Instance.GetHudOrigin(tableSize, IntegerExtensions.ShiftSeatNmb(seatNmb, ShiftView(tableSize), tableSize));

            return point.Shift(0, 10.0 / 1280);
        }

        private int ShiftView(int tableSize) => 0;
    }
    /// <summary>
    /// Same layout and 10 px shift as the class above.
    /// </summary>
    public class ConfigPokerKingdom : IRoomHudOriginsConfig
    {
        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            if (seatNmb == 0)
                return ConfigPokerMaster.HudMenuOrigin;

            var point = ConfigPokerMaster.Instance.GetHudOrigin(tableSize, IntegerExtensions.ShiftSeatNmb(seatNmb, ShiftView(tableSize), tableSize));

            return point.Shift(0, 10.0 / 1280);
        }

        private int ShiftView(int tableSize) => 0;
    }
    /// <summary>
    /// Same as the classes above, except that seats are rotated for 6-, 8- and 9-seat tables.
    /// </summary>
    public class ConfigPokerTime : IRoomHudOriginsConfig
    {
        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            if (seatNmb == 0)
                return ConfigPokerMaster.HudMenuOrigin;

            var point = ConfigPokerMaster.Instance.GetHudOrigin(tableSize, IntegerExtensions.ShiftSeatNmb(seatNmb, ShiftView(tableSize), tableSize));

            return point.Shift(0, 10.0 / 1280);
        }

        private int ShiftView(int tableSize)
        {
            // 8- and 9-seat tables are rotated by 4 seats, and 6-seat tables by 2. Other sizes
            // keep PokerMaster order.
            if(tableSize == 8 || tableSize == 9)
                return 4;
            if(tableSize == 6)
                return 2;
            return 0;
        }
    }
}
