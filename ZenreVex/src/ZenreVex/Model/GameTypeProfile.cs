using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// A named game type: the range of games it covers, the HUD and popup profiles used for it,
    /// how fish and regulars are told apart, and the HUD switching hot keys.
    /// </summary>
    [ProtoContract]
    public class GameTypeProfile
    {
        [ProtoMember(1)]
        public int Id;
        [ProtoMember(2)]
        public string Name;
        [ProtoMember(3)]
        public GameTypesRange GameTypesRange = new GameTypesRange();
        /// <summary>
        /// 0 means no profile chosen.
        /// </summary>
        [ProtoMember(4)]
        public int PopupProfileId;
        [ProtoMember(5)]
        public int DefaultHudProfileId;
        [ProtoMember(6)]
        public FishRegOption FishRegOption = new FishRegOption();
        [ProtoMember(7)]
        public HudProfileHotKeyOptions HudProfileHotKeyOptions = new HudProfileHotKeyOptions();

        /// <summary>
        /// Stands for the game type of a hand no profile takes; it is not stored.
        /// </summary>
        public static readonly GameTypeProfile Unrecognized = new GameTypeProfile { Name = "Unrecognized" };

        public override string ToString() => Name;
    }
}
