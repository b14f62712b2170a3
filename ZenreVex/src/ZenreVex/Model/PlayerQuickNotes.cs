using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The quick notes written on one player.
    /// </summary>
    [ProtoContract]
    public class PlayerQuickNotes
    {
        [ProtoMember(1)]
        public string Player;

        [ProtoMember(2)]
        public List<string> QuickNotes = new List<string>();
    }
}
