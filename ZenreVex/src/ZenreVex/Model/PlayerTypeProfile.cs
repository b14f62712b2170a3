using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Keeps subtype tag 15 of <see cref="MultiEntity"/> readable in stored data.
    /// </summary>
    [ProtoContract]
    public class PlayerTypeProfile : MultiEntity
    {
    }
}
