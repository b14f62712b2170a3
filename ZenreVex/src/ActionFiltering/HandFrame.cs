using System.Collections.Generic;
using System.Linq;
using App.Choices;

namespace ActionFiltering
{
    /// <summary>
    /// One frame of a live hand: the hand's info and the table state at that moment.
    /// </summary>
    public class HandFrame
    {
        public HandInfo HandInfo;
        public FrameState State = new FrameState();
        public bool IsCombinationState;
        public bool IsFinal;

        public FrameState StreetState => State;

        public List<PlayerFrame> GetPlayers() => State.Seating.Players;
        public List<PlayerFrame> A() => GetPlayers();
        public IEnumerable<PlayerFrame> GetPlayersInHand() => GetPlayers().Where(p => !p.b());

        public PlayerFrame FindPlayer(int seatNmb) => GetPlayers().FirstOrDefault(p => p.Info.GetSeatNmb() == seatNmb);
        public PlayerFrame A(int seatNmb) => FindPlayer(seatNmb);
        public PlayerFrame GetPlayer(int seatNmb) => FindPlayer(seatNmb) ?? throw new KeyNotFoundException("No player frame at seat " + seatNmb);
        public PlayerFrame a(int seatNmb) => GetPlayer(seatNmb);

        public PlayerFrame FindPlayerFrame(string nick) => GetPlayers().FirstOrDefault(p => p.Info.GetNick() == nick);
        public PlayerFrame GetPlayerFrame(string nick) => FindPlayerFrame(nick) ?? throw new KeyNotFoundException("No player frame for " + nick);

        public void RemovePlayer(PlayerInfo info) => GetPlayers().RemoveAll(p => p.Info.A(info));

        public PlayerFrame GetBigBlind() => GetPlayers().FirstOrDefault(p => p.Info.IsBigBlind());

        /// <summary>
        /// The first player still in the hand whom the frame shows without an action yet.
        /// </summary>
        public PlayerFrame GetActivePlayer() => GetPlayersInHand().FirstOrDefault(p => !p.ActionType.IsKnown());

        public bool IsHeroTurn => HandInfo != null && HandInfo.HasHero() && GetActivePlayer()?.Info.GetNick() == HandInfo.GetHeroNick();
    }
}
