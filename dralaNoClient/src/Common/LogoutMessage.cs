using ProtoBuf;

namespace dralaNo.Common
{
    [ProtoContract]
    public class LogoutMessage
    {
        [ProtoMember(1)]
        public TelvarelClient Client;

        protected LogoutMessage()
        {
        }

        public LogoutMessage(TelvarelClient client)
        {
            Client = client;
        }
    }
}
