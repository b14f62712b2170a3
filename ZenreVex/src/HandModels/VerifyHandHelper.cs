using System.Linq;
using ZenreVex.ParseAndProcess.Helpers;

namespace HandModels
{
    /// <summary>
    /// Checks a hand built from live data before it is saved: it must be known by its game number,
    /// have been played by at least two players and have been won by someone.
    /// </summary>
    public static class VerifyHandHelper
    {
        /// <summary>
        /// Throws InvalidHandDataException naming the first check that fails.
        /// </summary>
        public static void VerifyFinalState(HandRecord hand)
        {
            if (hand == null)
                throw new InvalidHandDataException("Hand is null");

            if (hand.GameNumber == 0)
                throw new InvalidHandDataException("Hand has no game number");

            if (hand.Players == null || hand.Players.Count < 2)
                throw new InvalidHandDataException($"Hand #{hand.GameNumber} has less than two players");

            if (!hand.Players.Any(p => p.PotWonAtShowdown > 0))
                throw new InvalidHandDataException($"Hand #{hand.GameNumber} has no winner");
        }
    }
}
