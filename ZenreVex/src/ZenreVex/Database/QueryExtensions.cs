/*
 * Runs a caller-supplied SQL query and turns each row into a hand object, reading column 0 as an
 * integer id, column 1 as a Rooms value and column 2 as text. Both methods are lazy iterators: the
 * connection and reader stay open until enumeration ends or the enumerator is disposed. A row that
 * fails to convert is dropped and enumeration continues with the next row.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using Gurock.SmartInspect;
using ZenreVex.Import;
using ZenreVex.Import.Entities;
using ZenreVex.Model;
using ZenreVex.Poker;
using HandModels;
using JetBrains.Annotations;
using Npgsql;
using ProtoBuf.Meta;

namespace ZenreVex.Database
{
	public static class QueryExtensions
	{
		public static IEnumerable<HandRecord> ExecuteGetHands(this string q)
		{
			using (var c = ConnectionProvider.GetOpened())
			using (var cmd = new NpgsqlCommand(q, c))
			using (var reader = new CancelableDataReaderProxy(cmd.ExecuteReader(), cmd))
				while (reader.Dr.Read())
				{
					HandRecord hd = null;

					try
					{
						// Conversion errors for this row, including ones thrown by
						// HandRecord.Create, are swallowed without logging.
						hd = HandRecord.Create(reader.Dr[0].ToInt(), (Rooms)reader.Dr[1].ToInt(), reader.Dr[2].ToString());
					}
					catch (Exception e)
					{
						/* ignored */
					}

					if (hd != null) yield return hd;
				}
		}

		public static IEnumerable<HandHistoryFromDb> ExecuteHandHistoriesFromDb(this string q)
		{
			using (var c = ConnectionProvider.GetOpened())
			using (var cmd = new NpgsqlCommand(q, c))
			using (var reader = new CancelableDataReaderProxy(cmd.ExecuteReader(), cmd))
				while (reader.Dr.Read())
				{
					HandHistoryFromDb hh = null;

					try
					{
						hh = new HandHistoryFromDb((string) reader.Dr[2], reader.Dr[0].ToInt(), (Rooms) (reader.Dr[1].ToInt()));
					}
					catch (Exception e)
					{
						// Unlike ExecuteGetHands, failures are logged as a warning before the row
						// is dropped.
						LogSessions.Database.LogExceptionUnique("in ExecuteHandHistoriesFromDb", e, null, Level.Warning);
					}

					if (hh != null) yield return hh;
				}
		}
	}
}
