/*
 * Collects players whose base statistics changed and writes them back with one UPDATE ... FROM
 * (VALUES ...) statement. It reuses InsertPlayersCache's Execute but keeps its own set of players
 * instead of per-player text. Add records each player once, and Execute does nothing while the set
 * is empty. GetQuery turns the set into the statement and empties it.
 */
using System.Collections.Generic;
using System.Text;
using ZenreVex.DataModel;

using ZenreVex.Import;

using static Common.PgDatabaseHelper;

namespace ZenreVex.Database

{

    public class UpdatePlayersCache : InsertPlayersCache
    {
        /// <summary>
        /// A set keyed by Player equality, so a player added twice is written once, with the stats
        /// it holds when the query is built.
        /// </summary>
        private HashSet<Player> playersToUpdate = new HashSet<Player>();

        public UpdatePlayersCache(int saveInterval = 0)
            : base(saveInterval)
        {
        }

        public override void Add(Player player)
        {
            // Counted and queued under one lock, so a write that takes the count also takes the
            // player.
            lock (BulkStr)
            {
                base.Add(player);
                if (!playersToUpdate.Contains(player))
                {
                    playersToUpdate.Add(player);
                }
            }
        }

        /// <summary>
        /// Produces no per-player text; the rows come from playersToUpdate in GetQuery.
        /// </summary>
        public override void GetBulkStr(Player player)
        {
        }


        public override void Execute()
        {
            if (playersToUpdate.Count > 0)
            {
                base.Execute();
            }
        }

        public override string GetQuery()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(

                       @"
UPDATE players SET
vpip_cases =insvalues.vpip_cases,
pfr_cases = insvalues.pfr_cases,
vpip_opps = insvalues.vpip_opps,
limp_cases = insvalues.limp_cases,
limp_opps = insvalues.limp_opps,
hands = insvalues.hands
FROM( VALUES
");
            // isFirst becomes true once the first row is written; after that, each row is prefixed
            // with a comma.
            bool isFirst = false;
            foreach (var player in playersToUpdate)
            {
                if (!isFirst)
                {
                    sb.Append("\n(");
                    isFirst = true;
                }
                else
                {
                    sb.Append(",\n(");
                }

                // Values follow the insvalues column list: room, nickname, vpip_cases, pfr_cases,
                // vpip_opps, limp_cases, limp_opps, hands. A player named ab in room 1 with stats
                // 3, 1, 5, 0, 0 and 10 becomes (1,'ab',3,1,5,0,0,10).
                sb.Append((int)player.Room);
                sb.Append(",'");
                // Only the nickname is quoted, after passing through ReplacePgChars; the stats are
                // appended as numbers.
                sb.Append(ReplacePgChars(player.Nickname));
                sb.Append("',");
                sb.Append(player.BaseStats.VpipCases);
                sb.Append(",");
                sb.Append(player.BaseStats.PfrCases);
                sb.Append(",");
                sb.Append(player.BaseStats.VpipOpps);
                sb.Append(",");
                sb.Append(player.BaseStats.LimpCases);
                sb.Append(",");
                sb.Append(player.BaseStats.LimpOpps);
                sb.Append(",");
                sb.Append(player.BaseStats.Hands);
                sb.Append(")");
            }

            // Rows match existing players by room and nickname; a row with no matching player
            // changes nothing, because this statement does not insert.
            sb.Append(@") as insvalues (room_id, nickname, vpip_cases, pfr_cases, vpip_opps,limp_cases, limp_opps, hands)
WHERE 
players.room_id = insvalues.room_id AND players.nickname = insvalues.nickname");

            // The base Execute calls this under its lock, so the queue is emptied with the rows it
            // takes; players added while the command runs wait for the next write.
            playersToUpdate.Clear();
            return sb.ToString();
        }


    }
}
