using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The HUD profiles a game type can switch to by hot key.
    /// </summary>
    [ProtoContract]
    public class HudProfileHotKeyOptions
    {
        [ProtoMember(1)]
        public List<HudProfileKeyOption> HotKeyEntityOptions = new List<HudProfileKeyOption>();
    }
}
