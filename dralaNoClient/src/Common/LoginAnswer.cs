using System.Collections.Generic;
using ProtoBuf;

namespace dralaNo.Common
{
    /// <summary>
    /// What the serial holds: the products (subscription, upgrades, trials) and the purchased
    /// packs, each with its end date. A refused login holds none.
    /// </summary>
    [ProtoContract]
    public class LoginAnswer
    {
        [ProtoMember(1)]
        public List<LicensedItem> Products = new List<LicensedItem>();

        [ProtoMember(2)]
        public List<LicensedItem> Packs = new List<LicensedItem>();
    }
}
