/*
 * Buffers new players as rows of a multi-row INSERT into players. Rows are split into statements
 * of at most 1000 rows, each nickname is bound as a named parameter, and the numbers are written
 * inline. Execute is overridden so that the parameter list is snapshotted and cleared together
 * with the SQL text under the same lock, keeping each @nicknameN in the text paired with its
 * value.
 */
using System;
using System.Collections.Generic;
using Common;
using static Common.Workflow;
using ZenreVex.DataModel;
using Npgsql;

namespace ZenreVex.Database
{
    public class InsertPlayersCache : DbOperationsCache<Player>
    {
        private const string InsertHeader = "INSERT INTO players (room_id, nickname, vpip_cases, pfr_cases, vpip_opps,limp_cases, limp_opps, hands) VALUES";
        private const int RowsPerStatement = 1000;

        private readonly List<NpgsqlParameter> nicknameParameters = new List<NpgsqlParameter>();

        public InsertPlayersCache(int saveInterval = 0) : base(saveInterval) { }

        /// <summary>
        /// Drops the trailing comma that GetBulkStr leaves after the last row.
        /// </summary>
        public override string GetQuery()
        {
            return InsertHeader + 
                BulkStr.ToString().CutLastChar();
        }

        /// <summary>
        /// Follows the base Execute flow but also hands the collected parameters to the command.
        /// Clearing nicknameParameters resets the numbering, so the next batch starts again at
        /// nickname0.
        /// </summary>
        public override void Execute()
        {
            string query = null;
            NpgsqlParameter[] parameters;
            int taken = 0;
            lock (BulkStr)
            {
                if (CountAdded <= 0)
                    return;
                query = this.GetQuery();
                taken = CountAdded;
                parameters = nicknameParameters.ToArray();
                BulkStr.Clear();
                nicknameParameters.Clear();
            }
            try
            {
                using (var conn = ConnectionProvider.GetOpened())
                using (var command = new NpgsqlCommand(query, conn))
                {
                    command.Parameters.AddRange(parameters);
                    command.ExecuteNonQuery();
                }

                lock (BulkStr)
                    CountAdded -= taken;
            }
            catch (Exception ex)
            {
                Logger.Main.LogExceptionUnique("in ExecuteOperationCash", ex, "operationCash");
            }
        }

        /// <summary>
        /// Runs under the base lock, called from Add. Each row takes its index from
        /// nicknameParameters.Count, so a parameter's name matches its position in the list. At
        /// every 1000-row boundary the trailing comma is replaced by a terminator and a fresh
        /// header; for example, 2500 players give three INSERTs of 1000, 1000 and 500 rows.
        /// </summary>
        public override void GetBulkStr(Player player)
        {
            if (nicknameParameters.Count > 0 && nicknameParameters.Count % RowsPerStatement == 0)
            {
                BulkStr.Length--;
                BulkStr.Append(";\n");
                BulkStr.Append(InsertHeader);
            }
            string nicknameParameter = "nickname" + nicknameParameters.Count;
            nicknameParameters.Add(new NpgsqlParameter(nicknameParameter, player.Nickname));
            BulkStr.Append("\n(");
            BulkStr.Append((int)player.Room);
            BulkStr.Append(",@");
            BulkStr.Append(nicknameParameter);
            // --Vpips            
            BulkStr.Append(",");
            BulkStr.Append(player.BaseStats.VpipCases);
            BulkStr.Append(",");
            // --Pfr
            BulkStr.Append(player.BaseStats.PfrCases);
            BulkStr.Append(",");
            // --vpip opps          
            BulkStr.Append(player.BaseStats.VpipOpps);
            BulkStr.Append(",");
            // --limp_cases
            BulkStr.Append(player.BaseStats.LimpCases);
            BulkStr.Append(",");
            // limp_opps then hands, matching the column order in InsertHeader.
            BulkStr.Append(player.BaseStats.LimpOpps);
            BulkStr.Append(",");
            BulkStr.Append(player.BaseStats.Hands);
            // Every row ends with a comma, which GetQuery or the split above later removes.
            BulkStr.Append("),");
        }
    }
}
