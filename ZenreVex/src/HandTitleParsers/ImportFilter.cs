using System.Collections.Generic;
using HandModels;
using ZenreVex.Poker;

namespace HandTitleParsers
{
    /// <summary>
    /// The hands already imported from received hand histories, by room and game number, so a
    /// hand received again is neither imported nor saved twice.
    /// </summary>
    public class ImportFilter
    {
        private readonly HashSet<(Rooms Room, long GameNumber)> _hands = new HashSet<(Rooms, long)>();
        private readonly object _sync = new object();

        /// <summary>
        /// False when the hand is already known.
        /// </summary>
        public bool ReceivedNewHand(HandRecord hand)
        {
            lock (_sync)
                return !_hands.Contains((hand.GetRoom(), hand.GameNumber));
        }

        public void AddParsedHand(HandRecord hand)
        {
            lock (_sync)
                _hands.Add((hand.GetRoom(), hand.GameNumber));
        }
    }
}
