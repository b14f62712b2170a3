using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// The stat ranges (in %) within which a player with enough hands counts as a regular.
    /// </summary>
    [ProtoContract]
    public class FishRegOption
    {
        [ProtoMember(1, IsRequired = true)]
        public int MinHandsCount = 20;
        [ProtoMember(2, IsRequired = true)]
        public int MinHandsCountToBeReg = 100;
        [ProtoMember(3)]
        public Range VpipRange = new Range(10, 30);
        [ProtoMember(4)]
        public Range PfrRange = new Range(8, 25);
        [ProtoMember(5)]
        public Range LimpRange = new Range(0, 5);
        [ProtoMember(6)]
        public Range VpipPfrDifference = new Range(0, 8);
    }
}
