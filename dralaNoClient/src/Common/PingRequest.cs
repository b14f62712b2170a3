using ProtoBuf;

namespace dralaNo.Common
{
    [ProtoContract]
    public class PingRequest
    {
        [ProtoMember(1)]
        public TelvarelClient Client;

        protected PingRequest()
        {
        }

        public PingRequest(TelvarelClient client)
        {
            Client = client;
        }
    }
}
