using ZenreVex.Common;
using ZenreVex.Config;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// An image or a text shown on a player when its boolean <see cref="StatisticalExpression"/> holds.
    /// </summary>
    [ProtoContract]
    public class Badge : MultiEntity
    {
        [ProtoMember(1)]
        public StatisticalExpression StatisticalExpression = new StatisticalExpression();

        [ProtoMember(2)]
        public string ImageFileName;

        [ProtoMember(3)]
        public string Text;

        [ProtoMember(4)]
        public bool IsText;

        [ProtoMember(5)]
        public BorderOptions Border = new BorderOptions();

        [ProtoMember(6)]
        public string Background;

        [ProtoMember(7)]
        public FontOptions FontOptions = new FontOptions();

        public string ImageFilePath => Directories.Images + "\\" + ImageFileName;
    }
}
