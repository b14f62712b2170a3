using System;
using System.Linq;
using App.Choices;

namespace CalsaLiaTrafficBridge
{
    /// <summary>
    /// Learns the hero of a PokerMaster table from the room states the server sends: the hero is
    /// the player whose cards are the hero cards of the state.
    /// </summary>
    public class PmHeroUuidFromTrafficProvider
    {
        private readonly PmHeroUuidsCache _cache;

        public PmHeroUuidFromTrafficProvider(PmHeroUuidsCache cache)
        {
            _cache = cache;
        }

        public void HandlescState(RoomStateChange stateChange, IntPtr tableHwnd)
        {
            var heroCards = stateChange?.HeroCardIds;
            if (heroCards == null || heroCards.Length == 0 || heroCards.Any(c => c == 0) || stateChange.Room?.Players == null)
                return;

            var hero = stateChange.Room.Players.FirstOrDefault(p => p?.Player != null && p.Player.HandId != 0
                                                                   && p.HasFirstCards(heroCards.Length)
                                                                   && p.CardCodes.Take(heroCards.Length).SequenceEqual(heroCards));
            if (hero != null)
                _cache.Add(hero.Player.HandId, tableHwnd);
        }

        /// <summary>
        /// The hero known for this table when he sits in the state, else the first hero seen in the
        /// traffic who sits in it; null when none does.
        /// </summary>
        public long? FindFirstPossibleHeroUuid(RoomStateChange stateChange, IntPtr tableHwnd)
        {
            var room = stateChange?.Room;
            if (room == null)
                return null;

            var tableHero = _cache.GetByTable(tableHwnd);
            if (tableHero.HasValue && room.FindPlayer(tableHero.Value) != null)
                return tableHero;

            foreach (var uuid in _cache.GetAll())
            {
                if (room.FindPlayer(uuid) != null)
                    return uuid;
            }

            return null;
        }
    }
}
