/*
 * Free-text log entry with a title, message and detail, saved as subtype 3 of LogObjectBase next
 * to screens.
 */
using HandFrameBuilding;

namespace Screening
{
    [ProtoBuf.ProtoContract]
    public class TextLogObject : LogObjectBase
    {
        [ProtoBuf.ProtoMember(1)]
        public string Title;
        [ProtoBuf.ProtoMember(2)]
        public string Message;
        [ProtoBuf.ProtoMember(3)]
        public string Detail;

        public TextLogObject()
        {

        }
    }
}
