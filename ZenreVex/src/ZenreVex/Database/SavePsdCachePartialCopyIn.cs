using Common;
using ZenreVex.DataModel;
using Npgsql;
using NpgsqlTypes;

namespace ZenreVex.Database
{
    /// <summary>
    /// Appends partial player statistics to player_pdi in one binary COPY. A player may get
    /// several rows this way; PsdFromDatabaseProvider merges all rows of a player when loading.
    /// </summary>
    public class SavePsdCachePartialCopyIn : PgCopyIn<PlayerStatisticsData>
    {
        public SavePsdCachePartialCopyIn() : base(
            ConfigDbServer.I.ServerConnection,
            ConfigDbServer.I.DatabaseName,
            "COPY player_pdi(nickname, room_id, pdi, pdi_map, winnings_summary, hands_count) FROM STDIN BINARY")
        {
        }

        protected override void WriteIntoStream(PlayerStatisticsData psd, NpgsqlBinaryImporter writer)
        {
            // The write order must match the column list of the COPY command.
            writer.Write(psd.Player.Nickname, NpgsqlDbType.Text);
            writer.Write((int) psd.Player.Room, NpgsqlDbType.Integer);
            writer.Write(psd.SerializeToBytes(), NpgsqlDbType.Bytea);
            writer.Write(PsdStatMapHelper.GetMapBytes(psd), NpgsqlDbType.Bytea);
            writer.Write(psd.WinnningsSummary.SerializeToBytes(), NpgsqlDbType.Bytea);
            writer.Write(psd.WinnningsSummary.TotalHandsCount, NpgsqlDbType.Integer);
        }
    }
}
