/*
 * Static entry points to the PostgreSQL database: connecting to and probing servers, creating and
 * building a schema, reading hand history rows, and using a key_value table as a store of named
 * counters, flags and dates. Most methods use the server connection and database name from
 * ConfigDbServer.I unless a ServerConnection is passed in. The key_value helpers escape keys with
 * PgDatabaseHelper.ReplacePgChars. SetValue and IncrementValue only update rows that already
 * exist, so a key's row must be present (RefreshKeyValues seeds eight of them) before writes to it
 * have any effect.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common;
using Gurock.SmartInspect;
using HandModels;
using ZenreVex.Database.Queries;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Import.Entities;
using ZenreVex.Poker;
using Npgsql;

namespace ZenreVex.Database
{
    public class DatabaseService
    {
        #region constants

        /// <summary>
        /// Each constant is the key column of one key_value row, read and written through
        /// GetIntValue, GetValue, SetValue and IncrementValue.
        /// </summary>
        public static string HhIdOfLastBuiltHandKey = "hh_id_of_last_built_hand";

        public static string HhCountKey = "hh_count";

        public static string BuiltHandsCountKey = "built_hands_count";

        public static string ImportNumberKey = "import_nmb";

        public static string IsHandHistoryConsistentKey = "is_handhistory_consistent";

        public static string IsPlayersPdiConsistentKey = "is_players_pdi_consistent";

        public static string MinDatePlayedKey = "min_date_played";

        public static string MaxDatePlayedKey = "max_date_played";
        
        public static string MaxImportedSummaryIdKey = "max_imported_summary_id";
        
        public static string TournamentSummariesCountKey = "tournament_summaries_count";
        
        public static string TournamentSummariesBuiltCountKey = "tournament_summaries_built_count";
        #endregion

        #region connection

        /// <summary>
        /// Opens and immediately disposes a connection only to test it; any exception, such as a
        /// wrong password or a missing database, yields false. Null arguments fall back to the
        /// configured server and database name.
        /// </summary>
        public static bool TryConnect(ServerConnection sc = null, string databaseName = null)
        {
            try
            {
                using ((sc ?? ConfigDbServer.I.ServerConnection).Open(databaseName ?? ConfigDbServer.I.DatabaseName))
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Tries two built-in passwords in turn against the postgres maintenance database and
        /// returns the first one that connects, or null when neither works; only the password is
        /// set on each new ServerConnection.
        /// </summary>
        public static string TryPasswords()
        {
            if (TryConnect(new ServerConnection { Password = "dbpass" }, "postgres"))
                return "dbpass";
            if (TryConnect(new ServerConnection { Password = "postgrespass" }, "postgres"))
                return "postgrespass";
            return null;
        }

        public static bool TryPassword(string pass)
        {
            return TryConnect(new ServerConnection { Password = pass }, "postgres");
        }

        /// <summary>
        /// The filter is deferred, so each database is probed, with a connection of its own, only
        /// as the result is enumerated.
        /// </summary>
        public static IEnumerable<string> GetH2NDatabases(ServerConnection sc)
        {
            return PgDatabaseHelper.GetAllDatabases(sc).Where(h => IsHand2Note3Database(sc, h));
        }

        public static bool IsHand2Note3Database(ServerConnection sc, string databaseName)
        {
            using (NpgsqlConnection conn = sc.Open(databaseName))
                return IsHand2Note3Database(conn);
        }

        /// <summary>
        /// A database qualifies when both the player_pdi and key_value tables exist; their contents
        /// are not checked.
        /// </summary>
        public static bool IsHand2Note3Database(NpgsqlConnection conn)
        {
            return PgDatabaseHelper.TablesExists("player_pdi", "key_value", conn);
        }
        
        public static bool VerifyDatabase(ServerConnection sc = null, string databaseName = null)
        {
            using (NpgsqlConnection conn = (sc ?? ConfigDbServer.I.ServerConnection).Open(databaseName ?? ConfigDbServer.I.DatabaseName))
                return IsHand2Note3Database(conn);
        }

        #endregion

        #region create\build database

        /// <summary>
        /// Runs three steps on separate connections. The language script runs on a connection
        /// opened without a database name, and its failure is only logged so creation goes on. A
        /// failure of the CREATE DATABASE script is logged and rethrown. Finally BuildDatabase
        /// fills the new database.
        /// </summary>
        public static void CreateDatabase(ServerConnection sc, string databaseName)
        {
            try
            {
                using (NpgsqlConnection conn = sc.Open())
                    global::Common.QueryExtensions.ExecuteNonQuery(CreateDatabaseQueries.CreateLanguage(), conn);
            }
            catch (Exception ex)
            {
                Logger.Main.LogException("in CreateDatabase.CreateLanguage", ex);
            }

            try
            {
                using (NpgsqlConnection conn = sc.Open())
                    global::Common.QueryExtensions.ExecuteNonQuery(CreateDatabaseQueries.CreateDatabase(databaseName), conn);
            }
            catch (Exception ex)
            {
                Logger.Main.LogException("Can't create database \"" + databaseName + "\"", ex);
                throw;
            }

            BuildDatabase(databaseName, sc);
        }

        /// <summary>
        /// The build script and the post-build script run on two separate connections, in that
        /// order. If either fails, the half-built database is dropped, any failure of the drop is
        /// swallowed, and the original exception is rethrown so callers see the build error.
        /// </summary>
        public static void BuildDatabase(string databaseName, ServerConnection sc)
        {
            try
            {
                using (NpgsqlConnection conn = sc.Open(databaseName))
                    global::Common.QueryExtensions.ExecuteNonQuery(CreateDatabaseQueries.BuildDatabase(), conn);

                using (NpgsqlConnection conn = sc.Open(databaseName))
                    global::Common.QueryExtensions.ExecuteNonQuery(CreateDatabaseQueries.PostBuild(), conn);
            }
            catch (Exception ex)
            {
                Logger.Main.LogException("Can't build database \"" + databaseName + "\"", ex);

                try
                {
                    PgDatabaseHelper.DropDatabase(sc, databaseName);                    
                }
                catch (Exception)
                {
                    // ignored
                }
                
                throw;
            }
        }

        /// <summary>
        /// Takes the presence of the handhistory table as proof that the schema was built.
        /// </summary>
        public static bool IsBuilt(ServerConnection sc, string databaseName)
        {
            return PgDatabaseHelper.TableExists("handhistory", databaseName, sc);
        }

        #endregion
        
        public static IEnumerable<HandRecord> GetAllHands()
        {
            return QueryExtensions.ExecuteGetHands("select hh_id, room_id, hh  from handhistory");
        }

        public static IEnumerable<HandHistoryFromDb> GetAllHandHistoryRows()
        {
            return QueryExtensions.ExecuteHandHistoriesFromDb("select hh_id, room_id, hh  from handhistory");
        }


        /// <summary>
        /// Ascending hh_id order lets a caller resume from the last id it has processed.
        /// </summary>
        public static IEnumerable<HandRecord> GetHandsWithIdGreaterThan(int hhId)
        {
            return QueryExtensions.ExecuteGetHands(string.Format(
                "select hh_id, room_id, hh  from handhistory where hh_id > {0} order by hh_id asc", hhId));
        }

        public static int GetIntValue(string key)
        {
            return global::Common.QueryExtensions.ExecuteInt($"select value from key_value where key = '{PgDatabaseHelper.ReplacePgChars(key)}'");
        }

        /// <summary>
        /// Each probe maps a returned row to true; the database counts as empty only when neither
        /// handhistory nor tournament_summaries yields a row.
        /// </summary>
        public static bool IsDatabaseEmpty()
        {
            return !(global::Common.QueryExtensions.ExecuteSingleValue("select 1 from handhistory limit 1", h => true) ||
                   global::Common.QueryExtensions.ExecuteSingleValue("select 1 from tournament_summaries limit 1",
                       h => true));
        }

        /// <summary>
        /// The value is formatted through string interpolation, so numbers and dates are stored as
        /// text. Only an existing key row is updated, and an absent key changes nothing.
        /// </summary>
        public static void SetValue(string key, object value)
        {
            global::Common.QueryExtensions.ExecuteNonQuery($"UPDATE key_value SET value = '{PgDatabaseHelper.ReplacePgChars($"{value}")}' where key = '{PgDatabaseHelper.ReplacePgChars(key)}'");
        }

        public static string GetValue(string key)
        {
            return global::Common.QueryExtensions.ExecuteSingleValue("SELECT value from key_value where key ='" + PgDatabaseHelper.ReplacePgChars(key) + "'", h => h.ToString());
        }

        /// <summary>
        /// Read-then-write: the new value is computed in C# from GetIntValue, e.g. a stored 5 plus
        /// a value of 3 writes '8'. A zero increment skips both queries.
        /// </summary>
        public static void IncrementValue(string key, int value)
        {
            if(value != 0)
                global::Common.QueryExtensions.ExecuteNonQuery($"UPDATE key_value SET value ='{GetIntValue(key) + value}' where key = '{PgDatabaseHelper.ReplacePgChars(key)}'");
        }

        /// <summary>
        /// A fresh PostgreSQL sequence reports last_value 1 before any nextval, so 1 cannot tell
        /// zero rows from one, and in that case count(*) is taken instead. Otherwise the last
        /// issued hh_id serves as the count, e.g. after ids 1..250 it returns 250 without scanning
        /// the table.
        /// </summary>
        public static int GetHandsCount()
        {
            var seqLastValue = global::Common.QueryExtensions.ExecuteInt("SELECT last_value FROM handhistory_hh_id_seq");
            return seqLastValue == 1 ? global::Common.QueryExtensions.ExecuteInt("SELECT count(*) FROM handhistory") : seqLastValue;
        }

        /// <summary>
        /// True only when a row with this gamenumber and room exists; the room enum is written as
        /// its integer value.
        /// </summary>
        public static bool DatabaseContainsHand(long gamenumber, Rooms room)
        {
            return global::Common.QueryExtensions.ExecuteSingleValue<int>(
                       $"select 1 from handhistory where gamenumber = {gamenumber} and room_id={(int)room}") == 1;
        }

        /// <summary>
        /// Stored as 1 or 0; any other stored value reads as false.
        /// </summary>
        public static bool IsPlayersPdiConsistent
        {
            get { return DatabaseService.GetIntValue(DatabaseService.IsPlayersPdiConsistentKey) == 1; }
            set { DatabaseService.SetValue(DatabaseService.IsPlayersPdiConsistentKey, value == true ? 1 : 0); }
        }

        public static bool IsHandHistoryConstistent
        {
            get { return DatabaseService.GetIntValue(DatabaseService.IsHandHistoryConsistentKey) == 1; }
            set { DatabaseService.SetValue(DatabaseService.IsHandHistoryConsistentKey, value == true ? 1 : 0); }
        }

        /// <summary>
        /// An empty stored value means no date has been recorded and reads as DateTime.MinValue, so
        /// any real date compares greater. The setter uses a fixed invariant-culture format, so the
        /// stored text does not depend on the machine's culture.
        /// </summary>
        public static DateTime MaxDatePlayed
        {
            get
            {
                if (string.IsNullOrEmpty(GetValue(MaxDatePlayedKey)))
                    return DateTime.MinValue;
                return DateTimeHelper.Parse(GetValue(MaxDatePlayedKey));
            }
            set { SetValue(MaxDatePlayedKey, value.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss, CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Mirrors MaxDatePlayed: an empty value reads as DateTime.MaxValue, so any real date
        /// compares smaller.
        /// </summary>
        public static DateTime  MinDatePlayed
        {
            get {
                if (string.IsNullOrEmpty(GetValue(MinDatePlayedKey)))
                    return DateTime.MaxValue;
                return DateTimeHelper.Parse(GetValue(MinDatePlayedKey)); }
            set { SetValue(MinDatePlayedKey, value.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss, CultureInfo.InvariantCulture)); }
        }
        
        public static int GetBuiltHandsCount()
        {
            return GetIntValue(BuiltHandsCountKey);
        }

        /// <summary>
        /// Deletes every key_value row and reseeds eight keys with starting values: import number
        /// 1, counters and last built id 0, both consistency flags 1, and empty date strings that
        /// the date properties read as unset.
        /// </summary>
        public static void RefreshKeyValues()
        {
            PgDatabaseHelper.ClearTable("key_value");
            global::Common.QueryExtensions.ExecuteNonQuery(@"INSERT INTO key_value VALUES
            ('import_nmb', '1'),
            ('built_hands_count','0'),
            ('hh_count','0'),
            ('hh_id_of_last_built_hand','0'),
            ('is_handhistory_consistent','1'),
            ('is_players_pdi_consistent','1'),
            ('min_date_played',''),
            ('max_date_played','');");
        }

        public static void UpdateDatabase()
        {
            CreateDatabaseQueries.UpdateDatabase();
        }
    }
}
