using HandModels;
using ZenreVex.Common;
using ZenreVex.Parsing;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's cash and tournament totals, stored in player_pdi.winnings_summary.
    /// </summary>
    [ProtoContract]
    public class PlayerWinningsSummary
    {
        [ProtoMember(1)]
        public PlayerStatisticsWinData CashWinData { get; set; } = new PlayerStatisticsWinData();

        [ProtoMember(2)]
        public TournamentsWinData TournamentsWinData { get; set; } = new TournamentsWinData();

        public int TotalHandsCount => CashWinData.HandsCount + TournamentsWinData.HandsCount;

        public PlayerWinningsSummary Clone()
        {
            return new PlayerWinningsSummary
            {
                CashWinData = CashWinData.Clone(),
                TournamentsWinData = TournamentsWinData.Clone()
            };
        }

        /// <summary>
        /// One hand of the player: a cash hand counts one cash hand; a tournament hand counts one
        /// tournament hand plus the player's bounty, rebuys and, when he left the tournament, its
        /// result, converted into the currency of the winnings data.
        /// </summary>
        public static PlayerWinningsSummary FromPlayerInHand(PlayerState player, HandRecord hand)
        {
            var summary = new PlayerWinningsSummary();
            if (!hand.Origin.IsTournament)
            {
                summary.CashWinData.HandsCount = 1;
                return summary;
            }

            var twd = summary.TournamentsWinData;
            twd.HandsCount = 1;

            var info = player.TournamentInfo;
            if (info == null || hand.TournamentInfo == null)
                return summary;

            var currency = hand.TournamentInfo.Currency ?? hand.Currency ?? twd.Currency;
            var buyIn = (hand.TournamentInfo.BuyInWithRake ?? 0).ConvertCurrencies(currency, twd.Currency);

            if (info.DidRebuy)
                twd.OnDidRebuy(info.RebuyAmount.ConvertCurrencies(currency, twd.Currency), info.DidDoubleRebuy ? 2 : 1);
            if (info.LeftTournament)
                twd.OnFinishedTournament(info.Prize.ConvertCurrencies(currency, twd.Currency), buyIn);
            if (info.Bounty > 0)
                twd.AddBounty(info.Bounty.ConvertCurrencies(currency, twd.Currency), buyIn);

            return summary;
        }

        /// <summary>
        /// A player's result from a tournament summary: the prize and one buy-in per entry.
        /// </summary>
        public static PlayerWinningsSummary FromTournamentSummary(PlayerTournamentSummaryParseData player, TournamentSummaryParseData tournament)
        {
            var summary = new PlayerWinningsSummary();
            var twd = summary.TournamentsWinData;
            var buyIn = tournament.BuyInWithRake.ConvertCurrencies(tournament.Currency, twd.Currency);

            twd.OnFinishedTournament(player.Prize.ConvertCurrencies(tournament.Currency, twd.Currency), buyIn);
            if (player.EntriesCount > 1)
                twd.OnDidRebuy(buyIn * (player.EntriesCount - 1), player.EntriesCount - 1);

            return summary;
        }
    }
}
