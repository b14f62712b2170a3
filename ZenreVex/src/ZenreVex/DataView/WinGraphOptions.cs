using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Which win-graph lines are drawn and in which units; kept in ConfigWinGraphOptions.
    /// </summary>
    [ProtoContract]
    public class WinGraphOptions
    {
        [ProtoMember(1)]
        public AmountUnits AmountUnits = AmountUnits.BigBlind;
        [ProtoMember(2)]
        public bool IsNetWonShown = true;
        [ProtoMember(3)]
        public bool IsWonAtSdShown = true;
        [ProtoMember(4)]
        public bool IsWonWithoutSdShown = true;
        [ProtoMember(5)]
        public bool IsAllinEvShown = true;

        public bool IsAnyGraphShown() => IsNetWonShown || IsWonAtSdShown || IsWonWithoutSdShown || IsAllinEvShown;
    }
}
