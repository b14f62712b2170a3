using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class StacksizeCellContent : SystemStatCellContent, IShoudBeShownIfStatisticsProhibited
    {
    }
}
