using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class NicknameCellContent : TextCellContent, IShoudBeShownIfStatisticsProhibited
    {
        /// <summary>
        /// Longer nicknames are cut to this length; null means no limit.
        /// </summary>
        [ProtoMember(1)]
        public int? MaxLength;
    }
}
