using ProtoBuf;

namespace dralaNo.Common
{
    [ProtoContract]
    public class AsiaUsagePost
    {
        [ProtoMember(1)]
        public TelvarelClient Client;

        protected AsiaUsagePost()
        {
        }

        public AsiaUsagePost(TelvarelClient client)
        {
            Client = client;
        }
    }
}
