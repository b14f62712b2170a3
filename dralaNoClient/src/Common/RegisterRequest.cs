using ProtoBuf;

namespace dralaNo.Common
{
    [ProtoContract]
    public class RegisterRequest
    {
        [ProtoMember(1)]
        public TelvarelClient Client;

        protected RegisterRequest()
        {
        }

        public RegisterRequest(TelvarelClient client)
        {
            Client = client;
        }
    }
}
