using System;
using ProtoBuf;

namespace dralaNo.Common
{
    /// <summary>
    /// One product or pack of a licence: its name (a product name or a pack id) and the moment
    /// it runs out. A trial is a product with IsTrial set.
    /// </summary>
    [ProtoContract]
    public class LicensedItem
    {
        [ProtoMember(1)]
        public string Name;

        [ProtoMember(2)]
        public DateTime ValidUntil;

        [ProtoMember(3)]
        public bool IsTrial;
    }
}
