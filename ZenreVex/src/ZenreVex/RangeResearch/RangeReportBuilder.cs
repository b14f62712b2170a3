/*
 * Builds a range research result for a report. It clears any stored result for the report id,
 * collects matching players, then fills the stats data in one of three ways: calculating the
 * report's stats, an empty placeholder for custom filter or popup reports that have no stats, or
 * loading data for the found players only. Progress goes to an optional observer, and each call
 * replaces the result field.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
	public class RangeReportBuilder
	{
		private readonly IRangeReportBuildObserver observer;

		private RangeReportResultData reportData;

		public RangeReportBuilder(IRangeReportBuildObserver observer)
		{
			this.observer = observer;
		}

		public async Task<RangeReportResultData> BuildReportAsync(RangeReport report, CancellationToken cancellationToken)
		{
			// The token goes only to the build, so cancelling doesn't stop the task from starting.
			return await Task.Factory.StartNew(() => BuildReport(report, cancellationToken));
		}

		public RangeReportResultData BuildReport(RangeReport report, CancellationToken cancellationToken)
		{
			if (report == null)
			{
				throw new ArgumentNullException(nameof(report));
			}

			// The delete runs before the game type check, so an unknown game type still drops the
			// old result.
			global::Common.Workflow.Get<IRangeResearchDbService>().DeleteReport(report.Id);
			this.reportData = new RangeReportResultData();

			if (ConfigGameTypes.I.FindGameTypeProfile(report.GameTypeOptionId) != null)
			{
				this.observer?.OnFindingPlayersStarted();
				foreach (var nicknameRoom in RangeReportBuildHelper.FindPlayers(report, cancellationToken, this.observer).EnumerateCatch(LogSessions.RangeResearch))
				{
					// Once cancelled, the loop keeps enumerating but stops adding players.
					if (!cancellationToken.IsCancellationRequested)
					{
						this.reportData.FoundPlayers.Add(nicknameRoom);
					}
				}
				this.observer?.OnFindingPlayersCompleted();

				if (report.HasStatsToCalculate)
				{
					// A report that hits all players passes a null player set, which means no
					// filtering by player.
					this.reportData.StatsData = RangeReportBuildHelper.CalculateStats(report.StatsToCalculate.ToList(), report.HitsAllPlayers(), report.HitsAllPlayers() ? null : this.reportData.FoundPlayers.ToHashSet(), this.observer, ConfigGameTypes.I.GetGameTypeProfileOrThrow(report.GameTypeOptionId), cancellationToken);
				}
				else if (report.IsCustomFilterReport || report.IsCustomPopupReport)
				{
					this.reportData.StatsData = new GameTypeStatData();
					LogSessions.RangeResearch.LogWarning("Trying to build range research report for custom popup without any stat in it.");
				}
				else
				{
					this.observer?.OnLoadingDataStarted();
					this.reportData.StatsData = new RangeResearchDbServiceOnlyPlayers().GetReportData(this.reportData.FoundPlayers, this.observer, report.GameTypeOptionId, cancellationToken);
					this.observer?.OnLoadingDataCompleted();
				}
			}
			else
			{
				// An unknown game type is only logged, and an empty result is returned.
				LogSessions.RangeResearch.LogErrorUnqiue("GameTypeOption not found in RangeReportBuilder.BuildReport");
			}

			return this.reportData;
		}
	}
}
