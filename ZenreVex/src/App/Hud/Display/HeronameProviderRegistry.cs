/*
 * Caches one IHeronameProvider per room in a static dictionary, creating it on first request, so
 * every later call for that room gets the same instance; the lock keeps two threads from both
 * adding one for the same room.
 */
namespace App.Hud.Display
{
    public class HeronameProviderRegistry
    {
        private static readonly System.Collections.Generic.Dictionary<ZenreVex.Poker.Rooms, ZenreVex.Hud.IHeronameProvider> Providers = new System.Collections.Generic.Dictionary<ZenreVex.Poker.Rooms, ZenreVex.Hud.IHeronameProvider>();

        public static ZenreVex.Hud.IHeronameProvider GetHeronameProvider(ZenreVex.Poker.Rooms room)
        {
            lock (Providers)
            {
                if (Providers.TryGetValue(room, out ZenreVex.Hud.IHeronameProvider provider))
                {
                    return provider;
                }

                // PokerStars has its own provider type; every other room gets a
                // RoomHeroNameProvider built for that room.
                if (room == ZenreVex.Poker.Rooms.PokerStars)
                {
                    provider = new ZenreVex.Parsers.PokerStarsHeronameProvider();
                }
                else
                {
                    provider = new ZenreVex.Parsers.RoomHeroNameProvider(room);
                }

                Providers.Add(room, provider);
                return provider;
            }
        }
    }
}
