/*
 * Accumulates a player's tournament money results: prizes, bounties, buy-ins, tournament and hand
 * counts, and chip EV. Finished tournaments, bounties, rebuys and protobuf summaries add to the
 * totals, RollbackTournament subtracts one result, and Add(TournamentsWinData) merges two
 * accumulators. ROI is derived from a running sum of prize-to-buy-in ratios rather than from the
 * money totals.
 */
using System;
using System.Collections.Generic;
using Placeholders;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class TournamentsWinData
    {
        [ProtoMember(1)]
        public double Prizes { get; private set; }
        [ProtoMember(2)]
        public double Bounties { get; set; }
        [ProtoMember(3)]
        public double BuyIns { get; private set; }

        [ProtoMember(4)]
        public int CompletedTournamentsCount { get; private set; }
        [ProtoMember(5)]
        public int HandsCount { get; set; }
        [ProtoMember(7)]
        public int BuyinsCount { get; private set; }
        /// <summary>
        /// Sum of prize / buy-in for each result, i.e. winnings measured in buy-ins; e.g. a 30
        /// prize on a 10 buy-in adds 3.
        /// </summary>
        [ProtoMember(8)]
        public double ReturnedBuyinsCount { get; private set; }

        [ProtoMember(9)]
        public double ChipEV { get; private set; }

        /// <summary>
        /// Example: 4 buy-ins with 6 returned gives (6 - 4) / 4 = 0.5. With BuyinsCount 0 this is
        /// double division, giving NaN when nothing was returned.
        /// </summary>
        public double Roi => (ReturnedBuyinsCount - BuyinsCount) / BuyinsCount;
        /// <summary>
        /// Not stored or serialized; it is read from the configuration each time.
        /// </summary>
        public Currencies Currency => ConfigCurrencies.I.MainCurrency;

        /// <summary>
        /// Only NaN is mapped to 0; any other value is scaled to a percentage.
        /// </summary>
        public double RoiInPercents => !double.IsNaN(Roi) ? Roi * 100 : 0;
        /// <summary>
        /// Double division, so with no completed tournaments the result is NaN or infinity rather
        /// than an exception.
        /// </summary>
        public double AverageChipEV => ChipEV / CompletedTournamentsCount;

        public double NetWon => Prizes - BuyIns;

        public void OnFinishedTournament(double prize, double buyIn)
        {
            Prizes += prize;
            // A zero buy-in still adds the prize and counts the tournament, but skips the ratio so
            // there is no division by zero.
            if (buyIn > 0)
            {
                BuyIns += buyIn;
                ReturnedBuyinsCount += prize / buyIn;
            }

            ++CompletedTournamentsCount;

            ++BuyinsCount;
        }

        /// <summary>
        /// Reverses OnFinishedTournament and also removes the given bounties; the caller must pass
        /// the same prize and buy-in that were added, or ReturnedBuyinsCount drifts.
        /// </summary>
        public void RollbackTournament(double prize, double buyInSum, double bounties)
        {
            Prizes -= prize;
            Bounties -= bounties;
            if (buyInSum > 0)
            {
                BuyIns -= buyInSum;
                ReturnedBuyinsCount -= prize / buyInSum;
            }

            --CompletedTournamentsCount;

            --BuyinsCount;
        }

        public void AddBounty(double bounty, double buyIn)
        {
            // A bounty raises both Prizes and Bounties, so it counts toward NetWon and, with a
            // positive buy-in, toward ROI.
            Prizes += bounty;
            Bounties += bounty;
            if (buyIn > 0)
                ReturnedBuyinsCount += bounty / buyIn;
        }

        public void OnDidRebuy(double rebuyAmount, int rebuysCount)
        {
            // Rebuys raise BuyIns and BuyinsCount without adding any returns, so they lower ROI.
            if(rebuyAmount > 0 && rebuysCount > 0)
            {
                BuyIns += rebuyAmount;
                BuyinsCount += rebuysCount;
            }
        }

        public void Add(TournamentsWinData data)
        {
            Prizes += data.Prizes;
            BuyIns += data.BuyIns;
            ReturnedBuyinsCount += data.ReturnedBuyinsCount;
            Bounties += data.Bounties;

            CompletedTournamentsCount += data.CompletedTournamentsCount;
            BuyinsCount += data.BuyinsCount;
            HandsCount += data.HandsCount;
            ChipEV += data.ChipEV;
        }

        public TournamentsWinData Add(PlayerTournamentSummary summary, TournamentInfo tournamentInfo, Currencies currency)
        {
            if (summary == null)
                throw new ArgumentNullException(nameof(summary));
            if (tournamentInfo == null)
                throw new ArgumentNullException(nameof(tournamentInfo));

            var prize = summary.Prize.ConvertCurrencies(tournamentInfo.Currency, currency);
            var bounties = summary.Bounties.ConvertCurrencies(tournamentInfo.Currency, currency);
            // TotalMoneyInvested may be null; it then becomes 0, and like the prize and bounties
            // it is converted from the tournament's currency into the requested one.
            var buyIn = summary.TotalMoneyInvested(tournamentInfo).GetValueOrDefault().ConvertCurrencies(tournamentInfo.Currency, currency);
            Prizes += prize;
            BuyIns += buyIn;
            Bounties += bounties;

            if (buyIn > 0)
                ReturnedBuyinsCount += prize / buyIn;

            ++CompletedTournamentsCount;

            ++BuyinsCount;

            HandsCount += summary.HandsCount;

            ChipEV += summary.ChipEV;
            return this;
        }

        /// <summary>
        /// Copies every serialized field into a new instance; the private setters are reachable
        /// here because the initializer runs inside the class.
        /// </summary>
        public TournamentsWinData Clone()
        {
            return new TournamentsWinData
            {
                Prizes = Prizes,
                Bounties = Bounties,
                BuyIns = BuyIns,
                CompletedTournamentsCount = CompletedTournamentsCount,
                HandsCount = HandsCount,
                BuyinsCount = BuyinsCount,
                ReturnedBuyinsCount = ReturnedBuyinsCount,
                ChipEV = ChipEV
            };
        }
    }
}
