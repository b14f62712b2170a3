using ZenreVex.ParseAndProcess;

namespace ZenreVex.Poker
{
    /// <summary>
    /// A player's tournament result in one hand: whether he left the tournament, his place, prize,
    /// bounty and rebuys. Unknown values read as zero or false.
    /// </summary>
    public class PlayerHandTournamentInfo
    {
        public bool LeftTournament;
        public int Place;
        public double Prize;
        public double Bounty;
        public bool DidRebuy;
        public bool DidDoubleRebuy;
        public double RebuyAmount;

        public static PlayerHandTournamentInfo FromParsedData(PlayerTournamentInfoParseData data)
        {
            return new PlayerHandTournamentInfo
            {
                LeftTournament = data.LeftTournament ?? false,
                Place = data.Place ?? 0,
                Prize = data.Prize ?? 0,
                Bounty = data.Bounty ?? 0,
                DidRebuy = data.DidRebuy ?? false,
                DidDoubleRebuy = data.DidDoubleRebuy ?? false,
                RebuyAmount = data.RebuyAmount ?? 0
            };
        }
    }
}
