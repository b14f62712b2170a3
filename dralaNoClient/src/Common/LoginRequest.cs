using ProtoBuf;

namespace dralaNo.Common
{
    [ProtoContract]
    public class LoginRequest
    {
        [ProtoMember(1)]
        public TelvarelClient Client;

        protected LoginRequest()
        {
        }

        public LoginRequest(TelvarelClient client)
        {
            Client = client;
        }
    }
}
