/*
 * A player's result in one tournament (place, prize, bounties, rebuys, dates, hand count and chip
 * EV), stored with protobuf. The money methods take buy-in, rebuy amount and currency from a
 * TournamentInfo passed in and return null when the buy-in is unknown. Add merges two summaries of
 * the same tournament.
 */
using System;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class PlayerTournamentSummary
    {
        [ProtoMember(1)]
        public long TournamentId { get; set; }

        [ProtoMember(2)]
        public int Place { get; set; }

        [ProtoMember(3)]
        public float Prize { get; set; }

        [ProtoMember(4)]
        public float Bounties { get; set; }

        [ProtoMember(5)]
        public short RebuysCount { get; set; }

        [ProtoMember(6)]
        public DateTime DateStart { get; set; }

        [ProtoMember(7)]
        public DateTime DateEnd { get; set; }

        [ProtoMember(8)]
        public short HandsCount { get; set; }

        [ProtoMember(9)]
        public bool ReceivedDataFromSummary { get; set; }

        [ProtoMember(10)]
        public double ChipEV { get; set; }

        /// <summary>
        /// Zero when DateEnd is not after DateStart, so an unset end date never yields a negative
        /// span.
        /// </summary>
        public TimeSpan Duration {
            get {
                if (DateEnd > DateStart) {
                    return DateEnd - DateStart;
                }

                return TimeSpan.Zero;
            }
        }


        

        /// <summary>
        /// Copies all ten serialized properties into a new instance.
        /// </summary>
        public PlayerTournamentSummary Clone()
        {
            return new PlayerTournamentSummary {
                TournamentId = TournamentId,
                Place = Place,
                Prize = Prize,
                RebuysCount = RebuysCount,
                DateStart = DateStart,
                DateEnd = DateEnd,
                HandsCount = HandsCount,
                ReceivedDataFromSummary = ReceivedDataFromSummary,
                Bounties = Bounties,
                ChipEV = ChipEV
            };
        }


        /// <summary>
        /// Prize minus buy-in minus rebuys times rebuy amount, in the tournament's currency;
        /// bounties are not counted. Example: prize 50, buy-in 10 and 2 rebuys of 5 give 50 - 10 -
        /// 10 = 30.
        /// </summary>
        public double? NetWon(TournamentInfo info) {
            if (info == null) {
                throw new ArgumentNullException(nameof(info));
            }

            double? totalInvested = info.BuyIn == null ? null : (RebuysCount * info.RebuyAmount);
            double? totalNetWon = totalInvested == null ? null : (Prize - info.BuyIn.Value - totalInvested);

            return totalNetWon;
        }

        public double? NetWonInDollar(TournamentInfo info) {
            if (info.Currency == Currencies.Dollar) {
                return NetWon(info);
            }

            if (info.BuyIn == null) {
                return null;
            }

            double? totalNetWon = NetWon(info);

            return totalNetWon.Value.ToDollar(info.Currency);
        }

        /// <summary>
        /// Buy-in plus rebuys, for example 10 + 2 * 5 = 20.
        /// </summary>
        public double? TotalMoneyInvested(TournamentInfo info) {
            if (info.BuyIn == null) {
                return null;
            }

            double? buyin = info.BuyIn;
            double? rebuy = RebuysCount * info.RebuyAmount;
            double? totalInvested = buyin + rebuy;

            return totalInvested;
        }

        public double? TotalMoneyInvestedInDollar(TournamentInfo info) {
            if (info.BuyIn == null) {
                return null;
            }

            double? totalInvested = TotalMoneyInvested(info);

            return totalInvested.Value.ToDollar(info.Currency);
        }

        /// <summary>
        /// Merges a second summary of the same tournament. Rebuys, hands, chip EV and bounties add
        /// up, the dates widen to cover both, and the prize takes the larger. Place keeps the
        /// better of two positive places and otherwise the larger value, so 3 and 5 give 3, and 3
        /// and 0 also give 3. TournamentId and ReceivedDataFromSummary stay unchanged.
        /// </summary>
        public void Add(PlayerTournamentSummary summary) {
            if (summary.TournamentId != TournamentId) {
                throw new InvalidOperationException($"Trying to union two PlayerTournamentSummary with different TournamentId : {TournamentId}, {summary.TournamentId}");
            }

            RebuysCount += summary.RebuysCount;
            DateEnd = DateTimeHelper.Max(DateEnd, summary.DateEnd);
            DateStart = DateTimeHelper.Min(DateStart, summary.DateStart);
            Prize = Math.Max(Prize, summary.Prize);
            Place = (Place > 0 && summary.Place > 0) ? Math.Min(Place, summary.Place) : Math.Max(Place, summary.Place);

            HandsCount += summary.HandsCount;
            ChipEV += summary.ChipEV;

            Bounties += summary.Bounties;
        }
    }
}
