using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Database;
using HandModels;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Loads hands by their id in the database (the handhistory table) and keeps each loaded hand,
    /// so stepping back and forth through a list parses every hand once. The hands it gives out
    /// name it as their provider.
    /// </summary>
    public class HandsCache : IHandsProvider
    {
        private readonly Dictionary<int, HandRecord> _hands = new Dictionary<int, HandRecord>();

        /// <summary>
        /// Null when no hand has this id; a missing hand is asked for again next time.
        /// </summary>
        public HandRecord GetHand(int idInDatase)
        {
            if (_hands.TryGetValue(idInDatase, out var cached))
            {
                return cached;
            }

            var hand = HandsFromDatabaseProvider.GetHand(idInDatase);
            if (hand != null)
            {
                hand.HandsProvider = this;
                _hands[idInDatase] = hand;
            }
            return hand;
        }
    }
}
