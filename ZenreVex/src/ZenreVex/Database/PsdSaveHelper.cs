/*
 * Replaces a player's stored statistics in player_pdi by deleting the existing row for that
 * nickname and room and inserting a fresh one, both in a single command text.
 */
using Common;
using dalbeRel;
using ZenreVex.DataModel;
using Npgsql;
using NpgsqlTypes;

namespace ZenreVex.Database
{
    public class PsdSaveHelper
    {
        public static void OverridePsdData(PlayerStatisticsData psd)
        {
            // The nickname is bound once as :nickname and used by both statements. The room id and
            // hand count are inlined as integers, and the pdi, pdi_map and winnings_summary
            // columns receive bytea blobs serialized from psd.
            global::Common.QueryExtensions.ExecuteNonQuery($@"
DELETE FROM 
    player_pdi 
WHERE 
    nickname = :nickname AND
    room_id={(int) psd.Player.Room};

INSERT INTO player_pdi (nickname, room_id, pdi, pdi_map, winnings_summary, hands_count) 
VALUES (:nickname,{(int) psd.Player.Room}, :pdi, :pdi_map, :winnings_summary, {psd.WinnningsSummary.TotalHandsCount}); 
", new[]
                {
                    new NpgsqlParameter("nickname", NpgsqlDbType.Text) { Value = psd.Player.Nickname },
                    new NpgsqlParameter("pdi", NpgsqlDbType.Bytea) { Value = psd.SerializeToBytes() },
                    new NpgsqlParameter("pdi_map", NpgsqlDbType.Bytea) { Value = PsdStatMapHelper.GetMapBytes(psd) },
                    new NpgsqlParameter("winnings_summary", NpgsqlDbType.Bytea) { Value = psd.WinnningsSummary.SerializeToBytes() }
                });
        }
    }
}
