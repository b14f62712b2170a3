using System;
using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// What HandHelper.CalcAmountWon needs to share the pot of a finished hand.
    /// </summary>
    public class AmountWonCalcPars
    {
        public Rooms Room;
        public bool IsCash;
        public bool HasRake;
        public bool HasShowdown;
        public PokerGames PokerGame;
        public BlindSettings Stakes;
        public Board Board;
        public List<AmountWonCalcPlayerPars> Players = new List<AmountWonCalcPlayerPars>();

        public AmountWonCalcPlayerPars GetPlayerPars(string nickname) =>
            Players.FirstOrDefault(h => h.Nickname == nickname) ?? throw new InvalidOperationException("Player " + nickname + " not found");
    }
}
