using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The blinds' combined fold/call/raise frequency against a steal.
    /// </summary>
    [ProtoContract]
    public class BlindsVsStealCellContent : SystemStatCellContent
    {
        [ProtoMember(1)]
        public ActionTypes ActionType;
    }
}
