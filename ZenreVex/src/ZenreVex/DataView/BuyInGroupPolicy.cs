/*
 * Builds the grouping key for buy-in reports: a BuyinRake holding the net buy-in and the rake,
 * each rounded to two places, plus the tournament currency.
 */
using Common;
using ZenreVex.Poker;
using System;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class BuyInGroupPolicy : ITournamentSummaryGroupPolicy
    {
        public object GetGroup(PlayerTournamentSummary summary, TournamentInfo tournamentInfo) {
            BuyinRake result = new BuyinRake();
            // The net buy-in is the buy-in minus the rake, so a buy-in of 11 with a rake of 1
            // gives 10.
            result.BuyIn = tournamentInfo.BuyIn.HasValue ? ((double)(tournamentInfo.BuyIn - tournamentInfo.Rake).Value).Rounded(2) : default(double?);
            result.Rake = tournamentInfo.BuyIn.HasValue ? Math.Round(tournamentInfo.Rake.Value, 2) : default(double?);
            result.Currency = tournamentInfo.Currency;
            return result;
        }
    }
}
