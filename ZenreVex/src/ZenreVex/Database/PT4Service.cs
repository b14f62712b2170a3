/*
 * PT4Service reads hand history text from a database that keeps cash and tournament hands in
 * separate tables. It therefore replaces the base class's single cursor with one cursor per table
 * and overrides GetNewHands. The single-id members inherited from the base throw
 * NotSupportedException. Because GetNewHands is an iterator, each cursor moves only when
 * enumeration reaches its assignment: the cash cursor after all cash rows, the tournament cursor
 * after all tournament rows. The full and date-filtered queries run a cash statement followed by a
 * tournament statement.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Import;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZenreVex.Database
{
    public class PT4Service : SideTrackerServiceBase
    {
        /// <summary>
        /// Both cursors start at 0, so the first GetNewHands call yields nothing and only records
        /// the current newest id of each table.
        /// </summary>
        private int _lastImportedCashHandId;
        private int _lastImportedTournamentHandId;

        public override string UniqueTable => "cash_cache";

        public PT4Service(string databaseName, ServerConnection serverConnection) : base(databaseName, serverConnection)
        {
        }

        public override int GetLastHandIdInDatabase()
        {
            throw new NotSupportedException();
        }

        public override IEnumerable<string> GetNewHands()
        {
            int curentLastCashHandId = GetCashGameLastImportedId();
            // If the stored cursor is more than 50 ahead of the table's newest id, a warning is
            // logged and no rows are read, but the cursor is still reset below. For example,
            // cursor 200 with newest 120 gives a gap of 80, so the method warns and the cursor
            // becomes 120. Cursor 130 with newest 120 passes this check, but its range query
            // matches no rows.
            if ((_lastImportedCashHandId - curentLastCashHandId) > 50)
            {
                LogSessions.AutoImport.LogErrorUnqiue("Trying to autoimport from side tracker it is importing hands", "aisidetracker", Level.Warning);
            }
            else if (_lastImportedCashHandId > 0)
            {
                foreach (var newHand in $"select history from cash_hand_histories where id_hand > {this._lastImportedCashHandId} and id_hand <= {curentLastCashHandId}".ExecuteQuery<string>(h => h[0].ToString(), GetConnection()))
                {
                    yield return newHand;
                }
            }
            // The cursor moves to the newest id even when the warning branch skipped reading, so
            // the next call starts from the current table contents.
            _lastImportedCashHandId = curentLastCashHandId;

            // Tournament hands go through the same check and cursor update as cash hands,
            // independently of them.
            int curentLastTournamentHandId = GetTournamentLastImportedId();
            if ((_lastImportedTournamentHandId - curentLastTournamentHandId) > 50)
            {
                LogSessions.AutoImport.LogErrorUnqiue("Trying to autoimport from side tracker it is importing hands", "aisidetracker", Level.Warning);
            }
            else if (_lastImportedTournamentHandId > 0)
            {
                foreach (var newHand in $"select history from tourney_hand_histories where id_hand > {this._lastImportedTournamentHandId} and id_hand <= {curentLastTournamentHandId}".ExecuteQuery<string>(h => h[0].ToString(), GetConnection()))
                {
                    yield return newHand;
                }
            }
            _lastImportedTournamentHandId = curentLastTournamentHandId;
        }

        protected override string GetNewHandsQuery(int lastImportedHandId, int lastHandIdInDatabase)
        {
            throw new NotSupportedException();
        }

        private int GetCashGameLastImportedId()
        {
            return global::Common.QueryExtensions.ExecuteInt($"select id_hand from cash_hand_histories order by id_hand desc limit 1", GetConnection());
        }
        private int GetTournamentLastImportedId()
        {
            return global::Common.QueryExtensions.ExecuteInt($"select id_hand from tourney_hand_histories order by id_hand desc limit 1", GetConnection());
        }

        protected override string GetAllHandsQuery()
        {
            return "select history from cash_hand_histories; select history from tourney_hand_histories";
        }
        /// <summary>
        /// Play dates live in the summary tables, so each history table is joined to its summary on
        /// id_hand. The date is formatted with the invariant culture.
        /// </summary>
        protected override string GetAllHandsQuery(DateTime minDatePlayed)
        {
            return $@"
SELECT 
  cash_hand_histories.history
FROM 
  public.cash_hand_histories, 
  public.cash_hand_summary
WHERE 
  cash_hand_histories.id_hand = cash_hand_summary.id_hand AND
  cash_hand_summary.date_played >= timestamp '{minDatePlayed.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss, CultureInfo.InvariantCulture)}';

SELECT 
  tourney_hand_histories.history
FROM 
  public.tourney_hand_histories, 
  public.tourney_hand_summary
WHERE 
  tourney_hand_histories.id_hand = tourney_hand_summary.id_hand AND
  tourney_hand_summary.date_played >= timestamp '{minDatePlayed.ToString(DateTimeHelper.Format_yyyy_mm_dd_H_mm_ss, CultureInfo.InvariantCulture)}';";
        }
    }
}
