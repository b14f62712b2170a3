/*
 * Keeps the set of marked hands, with calls to mark, unmark, test and list them.
 */
using HandModels;
using System.Collections.Generic;

namespace ZenreVex.Database
{
    public interface IMarkedHandsProvider
    {
        /// <summary>
        /// Listing returns the current marks, while Mark and Unmark change membership for one hand
        /// record each.
        /// </summary>
        IEnumerable<HandRecord> GetMarkedHands();
        void Unmark(HandRecord hand);
        void Mark(HandRecord hand);
        bool IsHandMarked(HandRecord hand);
    }
}
