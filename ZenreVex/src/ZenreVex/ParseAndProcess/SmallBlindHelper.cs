/*
 * Derives a small blind from a big blind: a few listed sizes map to fixed values, compared with
 * IsAlmostEqual, and every other size is halved. For example, 0.25 gives 0.1.
 */
using Common;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess {
    public class SmallBlindHelper {
        public static double GetLimitSmallBlind(double bigBlind, Rooms room) {
            if (bigBlind.IsAlmostEqual(15)) {
                return 10;
            }
            if (bigBlind.IsAlmostEqual(5)) {
                return 2;
            }
            if (bigBlind.IsAlmostEqual(3)) {
                return 1;
            }
            if (bigBlind.IsAlmostEqual(0.05)) {
                return 2 / 100.0;
            }
            if (bigBlind.IsAlmostEqual(0.25)) {
                return 1 / 10.0;
            }
            // This is the fallback for unlisted sizes; for example, 0.10 gives 0.05.
            return bigBlind / 2;
        }
    }
}
