using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One entry of a street in the hand details: a single action, or a run of folds.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(MultipleFoldsActionHandPlotInfo))]
    [ProtoInclude(101, typeof(SingleActionHandPlotInfo))]
    public interface IActionHandPlotInfo
    {
    }
}
