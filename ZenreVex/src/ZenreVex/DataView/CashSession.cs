using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Database;
using ZenreVex.Poker;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One cash session: hands whose gaps stay under SessionsHelper.MaxInactiveIntervalInSession,
    /// with their totals.
    /// </summary>
    public class CashSession
    {
        public DateTime DateStarts { get; set; }
        public DateTime DateEnds { get; set; }
        public WinningsData WinningsData { get; set; }
        public List<HandRecord> HandDatas { get; set; }

        public TimeSpan Length => DateEnds - DateStarts;

        public CashSession(HandRecord firstHand)
        {
            DateStarts = firstHand.Timestamp;
            DateEnds = firstHand.Timestamp;
            WinningsData = new WinningsData(firstHand);
            HandDatas = new List<HandRecord> { firstHand };
        }

        public List<HandRecord> HandDatasCloned() => HandDatas.ToList();

        /// <summary>
        /// Same rule as TournamentSession: inside the span, or less than the inactive interval
        /// before its start or after its end.
        /// </summary>
        public bool OverlapsHand(HandModels.HandRecord hand)
        {
            return new DateRange(DateStarts, DateEnds).Contains(hand.DatePlayed) ||
                   (hand.DatePlayed > DateEnds && hand.DatePlayed - DateEnds < SessionsHelper.MaxInactiveIntervalInSession) ||
                   (hand.DatePlayed < DateStarts && DateStarts - hand.DatePlayed < SessionsHelper.MaxInactiveIntervalInSession);
        }

        /// <summary>
        /// Adds an auto-imported hand of the player, widening the span to take it in.
        /// </summary>
        public void Add(HandModels.HandRecord hand, NicknameRoom player)
        {
            var handData = HandRecord.Create(hand, hand.FindPlayer(player.Nickname), hand.HandId, Workflow.Get<PlayersBaseStatsRepository>());
            DateStarts = DateTimeHelper.Min(handData.Timestamp, DateStarts);
            DateEnds = DateTimeHelper.Max(handData.Timestamp, DateEnds);
            WinningsData.Add(handData);
            HandDatas.Add(handData);
        }
    }
}
