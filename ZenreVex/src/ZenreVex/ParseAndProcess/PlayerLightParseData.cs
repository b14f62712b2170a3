using System.Linq;
using HandModels;
using ZenreVex.Parsing;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// A player's preflop base stats from one hand: whether he put money in voluntarily (vpip),
    /// raised preflop (pfr) or limped, and whether he had the chance to.
    /// </summary>
    public class PlayerLightParseData
    {
        public string Nickname { get; set; }
        public bool DidVpip { get; set; }
        public bool DidPfr { get; set; }
        public bool HadVpipOpp { get; set; }
        public bool DidLimp { get; set; }
        public bool HadLimpOpp { get; set; }

        /// <summary>
        /// The player's data from the hand's preflop actions; a player who did not act preflop gets
        /// data with no flags set.
        /// </summary>
        public static PlayerLightParseData FromLivePlayerInfo(PlayerState player, HandRecord hand)
        {
            var preflop = hand.Origin.StreetsParseData.FirstOrDefault(s => s.Street == dalbeRel.Streets.Preflop);
            var smallBlind = hand.Players.FirstOrDefault(p => p.PostedSmallBlind)?.Nickname;
            return preflop?.Actions.GetPlayerLightParseData(smallBlind).FirstOrDefault(p => p.Nickname == player.Nickname)
                ?? new PlayerLightParseData { Nickname = player.Nickname };
        }
    }
}
