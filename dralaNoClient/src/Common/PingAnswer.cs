using ProtoBuf;

namespace dralaNo.Common
{
    /// <summary>
    /// The ping's reply; nothing in it is read yet.
    /// </summary>
    [ProtoContract]
    public class PingAnswer
    {
    }
}
