/*
 * Tracks unchecked hands for each player alias key, offering a count and the hands themselves, a
 * way to mark all of them checked, and an event when the count changes.
 */
using ZenreVex.Model;
using System.Collections.Generic;

namespace ZenreVex.DataView
{
    public interface IUncheckedHandsService
    {
        /// <summary>
        /// Count and list are separate calls, so a caller that needs only the badge number need not
        /// enumerate the hands.
        /// </summary>
        int GetUncheckedHandsCount(PlayerAliasKey player);
        
        IEnumerable<HandModels.HandRecord> GetUncheckedHands(PlayerAliasKey player);

        /// <summary>
        /// The event carries the changed count's arguments, and SetAllHandsChecked is the call that
        /// clears one player's set.
        /// </summary>
        event System.Action<UncheckedHandsCountChangedEventArgs> UncheckedHandsCountChanged;
        void SetAllHandsChecked(PlayerAliasKey player);
    }
}
