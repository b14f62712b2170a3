using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class CellBackground
    {
        [ProtoMember(1)]
        public string Background = "Transparent";

        public static CellBackground Default => new CellBackground();
    }
}
