/*
 * Reads hand-history text from a PostgreSQL handhistory table, opening a connection for
 * DatabaseName through ServerConnection on each query. GetNewHands keeps the highest hh_id it has
 * seen in an instance field, so each call returns only rows added since the previous call.
 * VerifyDatabaseType recognises this database kind by the presence of a key_value table.
 */
using System;
using System.Collections.Generic;

using Common;
using Npgsql;

namespace ZenreVex.Database
{
	public class H2N3Service : ISideTrackerService
	{
		public string DatabaseName
		{
			get; set;
		}

		public ServerConnection ServerConnection
		{
			get;
			set;
		}

		public H2N3Service(string databaseName, ServerConnection serverConnection)
		{
			DatabaseName = databaseName;
			ServerConnection = serverConnection;
		}

		private int _lastImportedHandId = -1;

		/// <summary>
		/// The hands stored since the previous call; the first call only notes the last hand.
		/// </summary>
		public IEnumerable<string> GetNewHands()
		{
			int lastHandIdInDatabase = global::Common.QueryExtensions.ExecuteInt("select max(hh_id) from handhistory", ServerConnection.Open(DatabaseName));
			// The upper bound is the maximum read just before, so rows inserted between the two
			// queries are left for the next call rather than lost; e.g. stored 100 and max 105
			// returns ids 101 to 105 in id order and stores 105.
			var hands = _lastImportedHandId < 0
				? new List<string>()
				: global::Common.QueryExtensions.ExecuteQuery("select hh from handhistory where hh_id > @from and hh_id <= @to order by hh_id",
					h => h[0].ToString(), ServerConnection.Open(DatabaseName), null, Gurock.SmartInspect.Level.Error,
					new NpgsqlParameter("from", _lastImportedHandId), new NpgsqlParameter("to", lastHandIdInDatabase));
			_lastImportedHandId = lastHandIdInDatabase;
			return hands;
		}

		public IEnumerable<string> GetAllHands()
		{
			return global::Common.QueryExtensions.ExecuteQuery("select hh from handhistory",
							(h) => h[0].ToString(),
							ServerConnection.Open(DatabaseName));
		}

		public IEnumerable<string> GetAllHands(DateTime minDatePlayed)
		{
			return GetAllHands();
		}


		/// <summary>
		/// A supplied connection is used as is; with null, the table is looked up through
		/// DatabaseName and ServerConnection.
		/// </summary>
		public bool VerifyDatabaseType(NpgsqlConnection conn)
		{
			if (conn != null)
				return PgDatabaseHelper.TableExists("key_value", conn);
			else
				return PgDatabaseHelper.TableExists("key_value", DatabaseName, ServerConnection);
		}
	}
}
