using System;
using System.Collections.Generic;
using dalbeRel;
using JalriVo;
using JalriVo.LiveActions;

namespace JalriVo.Tests
{
    /// <summary>
    /// Builds the messages of one short-handed hand: four seats, dealer on 1, blinds on 2 and 3.
    /// </summary>
    internal static class LiveHandFixture
    {
        public static StartHandLive Start() => new StartHandLive
        {
            RoomId = 1,
            GameNumber = 1001,
            Date = new DateTime(2024, 3, 5, 14, 7, 9),
            Currency = Currency.Dollar,
            TableName = "Alpha",
            TableSize = 6,
            SBAmount = 0.5,
            BBAmount = 1,
            Seats = new List<PlayerSeatInfoLive>
            {
                new PlayerSeatInfoLive { SeatNmb = 1, Nickname = "Ann", Stacksize = 100, IsDealer = true },
                new PlayerSeatInfoLive { SeatNmb = 2, Nickname = "Bob", Stacksize = 80, PostedSmallBlind = true },
                new PlayerSeatInfoLive { SeatNmb = 3, Nickname = "Cid", Stacksize = 120.5, PostedBigBlind = true, IsHero = true, PocketCards = "AsKs" },
                new PlayerSeatInfoLive { SeatNmb = 4, Nickname = "Dee", Stacksize = 60 },
            }
        };

        public static ActionLive Act(int seat, ActionType type, double? amount = null, double? raiseDiff = null) =>
            new ActionLive { SeatNmb = seat, Type = type, Amount = amount, IsAllin = false, RaiseAmountDifference = raiseDiff };

        public static DealLive Deal(Streets street, string board) =>
            new DealLive { Street = street, Board = Board.Parse(board) };

        /// <summary>
        /// Preflop: Dee folds, Ann raises to 3, Bob folds, Cid calls. Flop Ah Kd 7c: Cid checks, Ann
        /// bets 4, Cid calls. Turn 2s: both check. River 9h: both check; Cid shows and wins 16.5.
        /// </summary>
        public static List<ILiveAction> Messages()
        {
            var summary = new SummaryLive();
            summary.AddPocketCards(3, "AsKs");
            summary.AddPocketCards(1, "QhQd");
            summary.AddPotWon(3, 16.5);
            summary.GetPlayerInfo(3).IsWinner = true;

            return new List<ILiveAction>
            {
                Start(),
                Act(4, ActionType.Fold),
                Act(1, ActionType.Raise, 3, 2),
                Act(2, ActionType.Fold),
                Act(3, ActionType.Call, 2),
                Deal(Streets.Flop, "AhKd7c"),
                Act(3, ActionType.Check),
                Act(1, ActionType.Bet, 4),
                Act(3, ActionType.Call, 4),
                Deal(Streets.Turn, "AhKd7c2s"),
                Act(3, ActionType.Check),
                Act(1, ActionType.Check),
                Deal(Streets.River, "AhKd7c2s9h"),
                Act(3, ActionType.Check),
                Act(1, ActionType.Check),
                summary,
                new HandEndLive()
            };
        }
    }
}
