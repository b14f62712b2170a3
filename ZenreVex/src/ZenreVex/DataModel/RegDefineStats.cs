/*
 * Counts one player's hands and voluntary-play and preflop-raise hands, and derives VPIP and PFR
 * percentages through Lazy values that are computed on first read. After that first read the
 * cached result stays fixed, so the counters must be final before Vpip or Pfr is read.
 */
using System;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    public class RegDefineStats
    {
        public NicknameRoom NicknameRoom;
        public int Hands;
        public int HandsVpip;
        public int HandsPfr;
        private Lazy<double> lazyVpip;
        public Lazy<double> lazyPfr;

        public double Vpip
        {
            get
            {
                return lazyVpip.Value;
            }
        }

        public double Pfr
        {
            get
            {
                return lazyPfr.Value;
            }
        }

        public RegDefineStats(string nickname, Rooms room)
        {
            NicknameRoom = new NicknameRoom
            {
                Nickname = nickname,
                Room = room
            };
            // Both lazies are built here so that Vpip and Pfr always have a value source.
            lazyVpip = new Lazy<double>((Func<double>)ComputeVpip);
            lazyPfr = new Lazy<double>((Func<double>)ComputePfr);
        }

        private double ComputeVpip()
        {
            // Rounds the ratio to two decimals before scaling, and Math.Round uses
            // round-half-to-even by default: 1 VPIP hand in 8 gives 0.125, which rounds to 0.12
            // and yields 12. With zero hands the result is 100.
            if (Hands != 0) return Math.Round((double)HandsVpip / (double)Hands, 2) * 100.0;
            return 100.0;
        }

        private double ComputePfr()
        {
            // Uses the same rounding and zero-hands rule as ComputeVpip, applied to HandsPfr.
            if (Hands != 0) return Math.Round((double)HandsPfr / (double)Hands, 2) * 100.0;
            return 100.0;
        }
    }
}
