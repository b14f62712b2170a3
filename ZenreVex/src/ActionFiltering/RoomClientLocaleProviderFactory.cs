using System.Collections.Generic;
using ZenreVex.Integration.Services;
using ZenreVex.Poker;

namespace ActionFiltering
{
    /// <summary>
    /// Picks the way to read a room client's locale: a room's own provider when one is registered,
    /// else the language of the client's executable.
    /// </summary>
    public class RoomClientLocaleProviderFactory
    {
        private readonly Dictionary<Rooms, IClientLocaleProvider> _providers = new Dictionary<Rooms, IClientLocaleProvider>();
        private readonly IClientLocaleProvider _defaultProvider = new ExecutableLocaleProvider();

        public IClientLocaleProvider FindRoomClientLocaleProvider(Rooms room)
        {
            return _providers.TryGetValue(room, out var provider) ? provider : _defaultProvider;
        }
    }
}
