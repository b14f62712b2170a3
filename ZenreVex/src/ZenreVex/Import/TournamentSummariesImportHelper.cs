/*
 * Replays stored tournament summaries through a TournamentSummaryImporter that draws psychological
 * data from a PsdForTournamentSummaryProvider, then saves that data, records progress in the
 * unbuilt-summaries provider and saves tournament info. The batch import stops at cancellation but
 * still runs the saving steps for what it has already built. The single import handles one parsed
 * summary and reports its tournament as autoimported.
 */
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess.Entities;
using HandModels;

namespace ZenreVex.Import
{
	/// <summary>
	/// Вспомогательный класс для импорта несохраненных в БД турнирных резюме.
	/// </summary>
	public class TournamentSummariesImportHelper
	{
		/// <summary>
		/// Shared by both methods and resolved from Workflow once, when the class is first used.
		/// </summary>
		public static UnbuiltTournamentSummariesProvider _unbuiltSummariesProvider =
			Workflow.Get<UnbuiltTournamentSummariesProvider>();
		
		/// <summary>
		/// Осуществляет импорт не внесенных пока в БД резюме о турнирах.
		/// </summary>
		public static void ImportSummaries(
			IEnumerable<TournamentSummaryDbData> summaries,
			CancellationToken cancellationToken,
			ITournamentSummariesImportObserver observer)
		{
			LogSessions.Import.EnterMethod("ImportSummaries");
			try
			{
				var psdProvider = new PsdForTournamentSummaryProvider();
				var theProvider = new TournamentSummaryImporter(psdProvider);
				// Ends up holding the IdInDatabase of the last summary processed, not a computed
				// maximum.
				var maxIdBuilt = 0;
				int summariesBuilt = 0;
				Stopwatch stopWatch = Stopwatch.StartNew();
				foreach(TournamentSummaryDbData summary in summaries)
				{
					// Checked before each summary, so a cancelled run still reaches the saving
					// steps below with the summaries done so far.
					if (cancellationToken.IsCancellationRequested)
					{
						LogSessions.Import.LogMessage("Tournament summaries import has been canceled.");
						break;
					}

					// Passing false leaves these statistics changes unmarked for the auto-update
					// server.
					theProvider.TryImportSummary(summary.Data, false);

					if (observer != null)
						observer.OnSummaryImported();

					maxIdBuilt = summary.IdInDatabase;
					summariesBuilt++;
				}

				// Stays 0 when no summary was processed, for example on empty input or when
				// cancelled before the first one, so progress counters are left untouched.
				if (maxIdBuilt != 0)
				{
					_unbuiltSummariesProvider.MarkMaxSummaryIdBuilt(maxIdBuilt);
					_unbuiltSummariesProvider.IncrementSummariesBuiltCount(summariesBuilt);
				}

				// Сохраняем психологические данные
				psdProvider.SaveChanges();

                if (observer != null)
                    observer.OnSummariesImportCompleted();

				// Runs only after the psychological data has been saved and the observer notified.
				Workflow.Get<TournamentInfoRepository>().Save();

				stopWatch.Stop();

				LogSessions.Import.LogMessage(
					$"{summariesBuilt} " +
					$"tournament summaries built for {stopWatch.Elapsed}");
			}
			finally
			{
				LogSessions.Import.LeaveMethod("ImportSummaries");
			}
		}
		
		/// <summary>
		/// Обрабатывает информацию об одном турнире
		/// </summary>
		/// <param name="summary">резюме о турнире</param>
		/// <param name="markPsdAsChangedByAutoImport">необходимо ли помечать
		/// изменения в статистике как значимые для сервера автообновлений</param>
		public static void ImportSingleSummary(TournamentSummaryParseData summary, bool markPsdAsChangedByAutoImport = false)
		{
			var psdProvider = new PsdForTournamentSummaryProvider();
			var theProvider = new TournamentSummaryImporter(psdProvider);

			theProvider.TryImportSummary(summary, markPsdAsChangedByAutoImport);
			// Counts this one summary as built without touching the stored maximum id.
			_unbuiltSummariesProvider.IncrementSummariesBuiltCount(1);
            
            Workflow.Get<ProcessedSummariesProvider>().HandleSummaryAutoimported(summary.TournamentId);
		}
	}
}
