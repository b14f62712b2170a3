/*
 * Imports a parsed tournament summary by storing the tournament record and then updating the
 * statistics of selected players, both their tournament summary and their tournament winnings.
 * When OverwriteSummary returns a summary, that summary's winnings are rolled back before the new
 * result is added. Amounts are converted into the currency of each player's win data.
 * TryImportSummary wraps ImportSummary and only logs failures.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import.Helpers;
using ZenreVex.Poker;
using ZenreVex.ParseAndProcess.Entities;
using System;

namespace HandModels
{
    public class TournamentSummaryImporter
    {
        readonly IPsdForTournamentSummaryProvider psdProvider;
        private readonly TournamentInfoRepository tournamentInfoRepository = Workflow.Get<TournamentInfoRepository>();

        public TournamentSummaryImporter(IPsdForTournamentSummaryProvider aPsdProvider)
        {
            psdProvider = aPsdProvider;
        }

        public void TryImportSummary(TournamentSummaryParseData aTournament, bool needToReCreateHudCache = false)
        {
            try
            {
                ImportSummary(aTournament, needToReCreateHudCache);
            }
            catch (Exception ex)
            {
                // Any failure, including a missing nickname, is logged as a warning and swallowed,
                // and players processed before the failure keep their changes.
                LogSessions.Main.LogExceptionUnique("in BuildTournamentSummary", ex, null, Level.Warning);
            }
        }

        public void ImportSummary(TournamentSummaryParseData aTournament, bool needToReCreateHudCache = false)
        {
            var heroName = ConfigHeronames.I.GetSingleHeroname(aTournament.Room);

            tournamentInfoRepository.ImportTournamentSummary(aTournament, out var tournamentInfo);

            foreach (var playerTournamentData in aTournament.PlayerDatas)
            {
                if (String.IsNullOrWhiteSpace(playerTournamentData.Nickname))
                    throw new InvalidOperationException("Nickname can't be null");

                // Only some entries touch statistics: the hero's entry, and every entry when there
                // are at most two players. Every entry also counts when IsImportedFromPT4 is set
                // and no hero name is configured, and in a satellite every entry up to the hero's
                // counts.
                if (playerTournamentData.IsHero || aTournament.PlayerDatas.Count <= 2 || playerTournamentData.Nickname == heroName ||
                    (heroName == null && aTournament.IsImportedFromPT4) || aTournament.IsSatellite)
                {
                    PlayerStatisticsData playerData = psdProvider.GetPsd(playerTournamentData.Nickname, aTournament.Room, aTournament.TournamentId);

                    playerData.TournamentSummaries.OverwriteSummary(aTournament.TournamentId, playerTournamentData, aTournament.StartDate, out var newSummary);

                    // The returned summary's prize minus bounties and its total investment are
                    // rolled back only when the tournament record has a buy-in. These amounts are
                    // converted from the record's currency, not the summary's.
                    if (newSummary != null && tournamentInfo != null && tournamentInfo.BuyIn.HasValue)
                    {
                        var currency = tournamentInfo.Currency;

                        var twd = playerData.WinnningsSummary.TournamentsWinData;

                        var prizeDeltaConverted = (newSummary.Prize - newSummary.Bounties).ConvertCurrencies(currency, twd.Currency);
                        var amountInvest = newSummary.TotalMoneyInvested(tournamentInfo).GetValueOrDefault().ConvertCurrencies(currency, twd.Currency);
                        twd.RollbackTournament(prizeDeltaConverted, amountInvest, 0);
                    }

                    // Investment is the buy-in with rake times the entry count, so a buy-in of 11
                    // with 3 entries adds 33.
                    playerData.WinnningsSummary.TournamentsWinData.OnFinishedTournament(playerTournamentData.Prize.ConvertCurrencies(aTournament.Currency, playerData.WinnningsSummary.TournamentsWinData.Currency),
                        aTournament.BuyInWithRake.ConvertCurrencies(aTournament.Currency, playerData.WinnningsSummary.TournamentsWinData.Currency)
                        * playerTournamentData.EntriesCount);

                    if (needToReCreateHudCache)
                        playerData.IsChangedByAutoImport = true;

                    // In a satellite, entries after the hero's are not processed, so the order of
                    // PlayerDatas decides who is counted.
                    if (aTournament.IsSatellite && playerTournamentData.Nickname == heroName)
                        break;
                }
            }
        }
    }
}
