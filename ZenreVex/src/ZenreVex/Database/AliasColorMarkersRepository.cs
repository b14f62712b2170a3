/*
 * Stores the color marker a user set for each alias, keyed by AliasId. The base repository saves
 * each entry as JSON under the marker's directory and extension, and names each file from that
 * key.
 */
using Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public class AliasColorMarkersRepository : KeyValueRepository<int, AliasColorMarker>
    {
        public AliasColorMarkersRepository()
            : base(
                new KeyValueRepositorSaveLoad<int, AliasColorMarker>(
                    PathsProvider.GetAbsoluteDir<AliasColorMarker>(),
                    PathsProvider.GetExtension<AliasColorMarker>(),
                    new SaveLoadObjectJson(),
                    h => h.ToString()
                ),
                h => h.AliasId)
        { }
    }
}
