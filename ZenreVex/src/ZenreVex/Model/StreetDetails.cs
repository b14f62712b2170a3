using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Conditions on a street as it starts: the pot and the number of players.
    /// </summary>
    [ProtoContract]
    public class StreetDetails
    {
        [ProtoMember(1)]
        public Range InitialPotRange = Range.ZeroToInf;

        [ProtoMember(2)]
        public Range InitialPlayersCountRange = new Range(2d, 10d);

        public bool IsDefault() => InitialPotRange.Equals(new StreetDetails().InitialPotRange) &&
                                   InitialPlayersCountRange.Equals(new StreetDetails().InitialPlayersCountRange);

        public string GetDescription() =>
            InitialPotRange.GetDescription(Properties.FilterEditor.InitialPot) + "\n" +
            InitialPlayersCountRange.GetDescription(Properties.PopupHudEditor.InitialPlayers, 0);
    }
}
