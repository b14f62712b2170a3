using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The filter statistics of a player over all game types, stored beside the full data
    /// (player_pdi.pdi_map) so expressions can be evaluated without it.
    /// </summary>
    [ProtoContract]
    public class PsdStatMap
    {
        [ProtoMember(1)]
        public Dictionary<ushort, StatData> Data = new Dictionary<ushort, StatData>();
    }
}
