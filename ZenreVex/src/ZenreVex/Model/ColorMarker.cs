using System;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A colour marker the user can put on a player; IsReg says whether it is the kind of marker
    /// given by default to regulars (otherwise to fish). Color is a "#RRGGBB" string. A new marker
    /// gets a fresh Id; range reports keep it as their ColorMarkerId.
    /// </summary>
    [ProtoContract]
    public class ColorMarker
    {
        [ProtoMember(1)]
        public Guid Id = Guid.NewGuid();

        [ProtoMember(2)]
        public string Name;

        [ProtoMember(3)]
        public string Color;

        [ProtoMember(4)]
        public bool IsReg;
    }
}
