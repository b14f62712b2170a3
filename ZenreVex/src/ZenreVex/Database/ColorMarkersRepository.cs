/*
 * Stores the color markers a user set for single players, keyed by each entry's Player. Each entry
 * is saved as JSON in a file named from the nickname, a comma and the room abbreviation, for
 * example "name,XX".
 */
using App.Choices;
using Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public class ColorMarkersRepository : KeyValueRepository<NicknameRoom, PlayerColorMarker>
    {
        public ColorMarkersRepository() : 
            base(
                new KeyValueRepositorSaveLoad<NicknameRoom, PlayerColorMarker>(
                    PathsProvider.GetAbsoluteDir<PlayerColorMarker>(),
                    PathsProvider.GetExtension<PlayerColorMarker>(), 
                    new SaveLoadObjectJson(),
                    h => h.Nickname + "," + RoomAttributeExtensions.GetAbbreviation(h.Room)
                ),
                h => h.Player)
        { }
    }
}
