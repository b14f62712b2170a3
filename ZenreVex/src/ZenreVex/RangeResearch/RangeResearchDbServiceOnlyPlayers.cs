/*
 * Stores range research reports in a PostgreSQL reports table keyed by report id. Each row holds a
 * serialized header and, for small reports, the serialized data in a bytea column. For large
 * reports, the data goes into large objects whose ids are kept in the header. SaveReport deletes
 * any earlier copy before writing, and GetReportData reads the header first to learn which storage
 * form to load. A second GetReportData overload builds fresh statistics by merging per-player
 * game-type data.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using QueryExtensions = Common.QueryExtensions;
using ZenreVex.Poker;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZenreVex.RangeResearch
{
	public class RangeResearchDbServiceOnlyPlayers: IRangeResearchDbService
	{
		/// <summary>
		/// Hand-count threshold: reports with at least this many hands, and with some filter data,
		/// are stored as large objects.
		/// </summary>
		public const int MaxHandsToStoreAsBytea = 50000000;
		public const int ChunksCountToSplitLargeObject = 20;

		public void SaveReport(RangeReportResult result)
		{
			if (result == null)
				throw new ArgumentNullException(nameof(result));

			// Removing the old row and its large objects first means the insert never meets an
			// existing row and stale large objects are freed.
			DeleteReport(result.Header.Report.Id);

			LogSessions.RangeResearch.EnterMethod(nameof(SaveReport));

			var sw = System.Diagnostics.Stopwatch.StartNew();
			if (result.Data.StatsData == null || result.Data.StatsData.HandsCount < MaxHandsToStoreAsBytea || result.Data.StatsData.FiltersData.Count == 0)
			{
				// The header flags are reset so that a later load reads the data column.
				result.Header.IsSavedAsLargeObjects = false;
				result.Header.LargeObjectIds = null;
				LogSessions.RangeResearch.LogMessage($"Saving report data as bytea cell, hands={result.Data.StatsData?.HandsCount}");
				
				QueryExtensions.ExecuteNonQuery(
					$"INSERT INTO {nameof(reports)}({nameof(reports.report_id)}, {nameof(reports.header)}, {nameof(reports.data)}) " +
					$"VALUES({result.Header.Report.Id}, :header, :data)", new[]
					{
						new NpgsqlParameter("header", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = result.Header.SerializeToBytes() },
						new NpgsqlParameter("data", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = result.Data.SerializeToBytes() },
					});

				sw.Stop();
				LogSessions.RangeResearch.LogMessage($"Report saved for {sw.Elapsed}");
			}
			else
			{
				LogSessions.RangeResearch.LogMessage($"Saving report data as large object, hands={result.Data.StatsData?.HandsCount}");

				result.Header.IsSavedAsLargeObjects = true;
				// Example: with 1000 filters and 100,000,000 hands, splitGroups is 50 and SplitOn
				// receives 20. Above 300,000,000 hands it receives 500. With 30 filters the
				// division gives 0, so Math.Max raises it to 1.
				var splitGroups = result.Data.StatsData.HandsCount > 300000000 ? 2 : 50;
				result.Header.LargeObjectIds = result.Data.SplitOn(Math.Max(1, result.Data.StatsData.FiltersData.Count / splitGroups)).Select(h => h.SerializeLargeObect()).ToList();
				// Only the header goes into the row; the data lives in the large objects listed in
				// the header.
				QueryExtensions.ExecuteNonQuery(
					$"INSERT INTO {nameof(reports)}({nameof(reports.report_id)}, {nameof(reports.header)}) " +
					$"VALUES({result.Header.Report.Id}, :header)", new[]
					{
						new NpgsqlParameter("header", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = result.Header.SerializeToBytes() },
					});

				sw.Stop();
				LogSessions.RangeResearch.LogMessage($"Report saved for {sw.Elapsed}");
			}

			LogSessions.RangeResearch.LeaveMethod(nameof(SaveReport));
		}

		public RangeReportResultData GetReportData(int reportId, int gameTypeOptionId, IReportLoadingObserver observer)
		{
			var header = GetReportHeader(reportId);
			// A missing report gives null rather than an error.
			if (header == null)
				return null;

			if (!header.IsSavedAsLargeObjects)
				return QueryExtensions.ExecuteQuery($"SELECT {nameof(reports.data)} FROM {nameof(reports)} WHERE {nameof(reports.report_id)} = {reportId}", reader => ProtoHelper.Deserialize<RangeReportResultData>((byte[])reader[0])).FirstOrDefault();

			try
			{
				// Each large object is deserialized in the order of the stored ids, and the parts
				// are merged back into one data object.
				return RangeReportResultData.FromSplittedData(header.LargeObjectIds.ToList(h => PgDatabaseHelper.DeserializeLargeObject<RangeReportResultData>(h)));
			}
			catch (Exception e)
			{
				// A read failure is logged as a warning and treated like a missing report.
				LogSessions.RangeResearch.LogExceptionUnique($"in {nameof(RangeResearchDbServiceOnlyPlayers)}.{nameof(GetReportData)}", e, level: Level.Warning);
				return null;
			}
		}

		public GameTypeStatData GetReportData(IEnumerable<NicknameRoom> players, IRangeReportBuildObserver observer, int gameTypeOptionId, CancellationToken cancellationToken)
		{
			var result = new GameTypeStatData();
			var psdProvaider = new PsdFromDatabaseProvider() { IgnoreReportData = true, PsdProtoModel = PlayerStatisticsData.RangeReseachTypeModel };

			foreach (var player in players)
			{
				// Cancellation ends the loop early and returns the data merged so far.
				if (cancellationToken.IsCancellationRequested)
					break;

				var psd = psdProvaider.GetPsd(player);
				if (psd != null)
				{
					var gtd = psd.GetGameTypeDataFull(gameTypeOptionId);
					if (gtd != null)
						result.AddData(gtd);
				}

				// The observer is told once per processed player, even when that player had no
				// data.
				if (observer != null)
					observer.OnPlayersDataLoaded();
			}

			return result;
		}

		public bool HasData(int reportId) => QueryExtensions.ExecuteInt($"SELECT 1 FROM {nameof(reports)} WHERE {nameof(reports.report_id)} = {reportId}") == 1;

		public void DeleteReport(int reportId)
		{
			var header = GetReportHeader(reportId);
			if (header != null && header.IsSavedAsLargeObjects)
			{
				try
				{
					// A failure while deleting large objects is only logged, so the row is still
					// deleted below.
					header.LargeObjectIds?.ForEach(PgDatabaseHelper.DeleteLargeObject);
				}
				catch (Exception e)
				{
					LogSessions.RangeResearch.LogExceptionUnique($"in {nameof(RangeResearchDbServiceOnlyPlayers)}.{nameof(DeleteReport)}", e, level: Level.Warning);
				}
			}

			QueryExtensions.ExecuteNonQuery($"DELETE FROM {nameof(reports)} WHERE {nameof(reports.report_id)} = {reportId}");
		}

		public IEnumerable<RangeReportResultHeader> GetAllReportHeaders() => QueryExtensions.ExecuteQuery($"SELECT {nameof(reports.header)} FROM {nameof(reports)}", reader => ProtoHelper.Deserialize<RangeReportResultHeader>((byte[])reader[0]));

		/// <summary>
		/// Each header is cleared and written back; only the header column is updated.
		/// </summary>
		public void ClearReportsData()
		{
			foreach (var header in GetAllReportHeaders())
			{
				header.ClearData();
				SaveReportHeader(header);
			}
		}

		public RangeReportResultHeader GetReportHeader(int reportId) => QueryExtensions.ExecuteQuery($"SELECT {nameof(reports.header)} FROM {nameof(reports)} WHERE {nameof(reports.report_id)} = {reportId}", reader => ProtoHelper.Deserialize<RangeReportResultHeader>((byte[])reader[0])).FirstOrDefault();

		/// <summary>
		/// UPDATE changes only an existing row; a header with no saved row is not inserted.
		/// </summary>
		public void SaveReportHeader(RangeReportResultHeader header)
		{
			QueryExtensions.ExecuteNonQuery($"UPDATE {nameof(reports)} SET {nameof(reports.header)} = :header WHERE {nameof(reports.report_id)} = {header.Report.Id}", new[]
			{
				new NpgsqlParameter("header", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = header.SerializeToBytes() },
			});
		}
	}
}
