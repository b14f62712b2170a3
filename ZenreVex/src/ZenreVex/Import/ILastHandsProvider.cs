/*
 * Returns a player's last hands, either all of them or only those with known cards.
 */
using HandModels;
using ZenreVex.Model;
using System.Collections.Generic;

namespace ZenreVex.Import
{
    public interface ILastHandsProvider
    {
        /// <summary>
        /// limit defaults to int.MaxValue, so leaving it out puts no practical cap on the count.
        /// </summary>
        IEnumerable<HandRecord> GetLastHands(PlayerAliasKey player, int limit = int.MaxValue);
        IEnumerable<HandRecord> GetLastHandsKnownCards(PlayerAliasKey player, int limit = int.MaxValue);
    }
}
