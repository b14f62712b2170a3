/*
 * Loads a player's statistics from the player_pdi table and merges them into one
 * PlayerStatisticsData. The instance GetPsd reads every pdi blob stored for the nickname and room
 * pair, hands them to the static GetPsd, and logs the byte count and load speed. The static
 * overload deserializes each blob with the optional protobuf model and folds later blobs into the
 * first one. The report hand records from those later blobs are then attached in one batch at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ZenreVex.Common;
using Gurock.SmartInspect;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using Common;
using Npgsql;
using Placeholders;
using ProtoBuf.Meta;

namespace ZenreVex.Database
{
	public class PsdFromDatabaseProvider : IPlayerStatisticsDataProvider
	{
		public bool IgnoreReportData;
		public RuntimeTypeModel PsdProtoModel;

		public PlayerStatisticsData GetPsd(NicknameRoom player)
		{
			LogSessions.Database.EnterMethod($"PsdFromDatabaseProvider.FindPsd({player})");

			var watch = Stopwatch.StartNew();
			var size = 0;
			var pdiList = new List<object>();
			using (var c = ConnectionProvider.GetOpened())
			using (var cmd = new NpgsqlCommand("select pdi from player_pdi where nickname = @nickname and room_id = @roomId", c))
			{
				// A null nickname is sent as DBNull, and in SQL "nickname = NULL" matches no row,
				// so the result is then null.
				cmd.Parameters.AddWithValue("nickname", (object) player.Nickname ?? DBNull.Value);
				cmd.Parameters.AddWithValue("roomId", (int) (player.Room));
				using (var reader = cmd.ExecuteReader())
					while (reader.Read()) pdiList.Add(reader[0]);
			}
			var psd = GetPsd(pdiList.ToArray(), out size, IgnoreReportData, PsdProtoModel);
			watch.Stop();

			LogSessions.Database.LogMessage($"Loading {size} bytes for {watch.Elapsed}");
			LogSessions.Database.LeaveMethod($"PsdFromDatabaseProvider.FindPsd({player})");

			// Speed is logged only when data was read. For example, 5,000,000 bytes in 2 seconds
			// logs 2.5.
			if (size > 0)
			{
				LogSessions.Database.WatchDouble("Psd load speed mb/sec", size/1000000.0/watch.Elapsed.TotalSeconds);
			}

			return psd;
		}

		/// <summary>
		/// Rows are merged in the order the reader returned them. An empty array returns null with
		/// bytesCount 0. Any failure, including a blob that is not byte[], surfaces as
		/// InvalidOperationException wrapping the cause.
		/// </summary>
		public static PlayerStatisticsData GetPsd(object[] pdiArray, out int bytesCount, bool ignoreReportData = false,
												  RuntimeTypeModel psdProtoModel = null)
		{
			try
			{
				PlayerStatisticsData psdFinal = null;

				var finalCashDatas = new List<HandRecord>();
				var finalTournDatas = new List<HandRecord>();

				bytesCount = 0;

				foreach (var pdi in pdiArray)
				{
					bytesCount += ((byte[]) pdi).Length;
					var psd = ((byte[]) pdi).Deserialize<PlayerStatisticsData>(psdProtoModel);

					// The first blob becomes the merge target as deserialized, so its report data
					// is not copied into the collection lists.
					if (psdFinal == null) psdFinal = psd;
					else
					{
						psdFinal.AddData(psd, false);

						if (psd.ReportData != null && !ignoreReportData)
						{
							if (psd.ReportData.CashDatas.Count > 0) finalCashDatas.AddRange(psd.ReportData.CashDatas);

							if (psd.ReportData.TourneysDatas.Count > 0) finalTournDatas.AddRange(psd.ReportData.TourneysDatas);
						}
					}
				}

				// Report records are added once after the loop rather than per blob, and are
				// skipped entirely when ignoreReportData is set.
				if (!ignoreReportData)
				{
					psdFinal?.AddReportData(finalCashDatas, finalTournDatas);
				}

				return psdFinal;
			}
			catch (Exception e)
			{
				throw new InvalidOperationException(
					"Failed to read player's statistics data from the database. Please, rebuild stats or create new database.", e);
			}
		}
	}
}
