using ProtoBuf;

namespace dralaNo.Common
{
    /// <summary>
    /// The installation that asks the server: the registered user name, the serial key and the
    /// machine's fingerprint (trials go by machine). Every request carries it as field 1.
    /// </summary>
    [ProtoContract]
    public class TelvarelClient
    {
        [ProtoMember(1)]
        public string Name;

        [ProtoMember(2)]
        public string Serial;

        [ProtoMember(3)]
        public string FingerPrint;

        public TelvarelClient()
        {
        }

        public TelvarelClient(string name, string serial, string fingerPrint)
        {
            Name = name;
            Serial = serial;
            FingerPrint = fingerPrint;
        }
    }
}
