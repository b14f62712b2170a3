/*
 * Gives access to hand histories that have not yet been built into stats.
 */
using ZenreVex.Import.Entities;
using System;
using System.Collections.Generic;

namespace ZenreVex.Import
{
    public interface IUnbuiltHandsProvider
    {
        /// <summary>
        /// Listing and counting each have an overload with a minimum play date and one without it.
        /// </summary>
        IEnumerable<HandHistoryFromDb> GetUnbuiltHands();
        IEnumerable<HandHistoryFromDb> GetUnbuiltHands(DateTime minDatePlayed);

        int GetUnbuiltHandsCount(DateTime minDatePlayed);
        int GetUnbuiltHandsCount();

        /// <summary>
        /// HasUnbuiltHands and HasBuiltHands answer yes or no without a count.
        /// </summary>
        bool HasUnbuiltHands();
        /// <summary>
        /// Hands are marked as built by integer id, and Flush is a separate call.
        /// </summary>
        void MarkHandAsBuilt(int hhId);
        void Flush();

        bool HasBuiltHands();
    }
}
