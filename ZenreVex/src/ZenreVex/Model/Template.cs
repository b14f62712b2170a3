using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A named, stored value (font, background, border) that cells can refer to by id.
    /// </summary>
    [ProtoContract]
    public class Template<T> : MultiEntity
    {
        [ProtoMember(1)]
        public T Value;

        public Template()
        {
        }

        public Template(T value)
        {
            Value = value;
        }
    }
}
