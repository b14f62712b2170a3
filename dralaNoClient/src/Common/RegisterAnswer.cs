using ProtoBuf;

namespace dralaNo.Common
{
    [ProtoContract]
    public class RegisterAnswer
    {
        [ProtoMember(1)]
        public bool IsRegistered;
    }
}
