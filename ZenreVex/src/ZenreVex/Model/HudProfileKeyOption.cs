using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The id of a HUD profile a hot key switches to.
    /// </summary>
    [ProtoContract]
    public class HudProfileKeyOption
    {
        [ProtoMember(1)]
        public int Entity;
    }
}
