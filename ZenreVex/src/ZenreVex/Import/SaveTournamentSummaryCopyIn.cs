/*
 * Bulk-loads tournament summaries into the tournament_summaries table through a PostgreSQL binary
 * COPY, writing one row per summary with every row stamped with the import number given to the
 * constructor.
 */
using System;
using System.Globalization;
using Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess.Entities;
using Npgsql;
using NpgsqlTypes;

namespace ZenreVex.Import
{
	public class SaveTournamentSummaryCopyIn : PgCopyIn<TournamentSummarySaveData>
	{
		private readonly int _sLastImportNmb;

		public SaveTournamentSummaryCopyIn(int lastImportNmb) : base(
			ConfigDbServer.I.ServerConnection,
			ConfigDbServer.I.DatabaseName,
			"COPY tournament_summaries(tournament_id, room_id," +
			"summary,data,last_import_nmb) FROM STDIN BINARY")
		{
			_sLastImportNmb = lastImportNmb;
		}

		protected override void WriteIntoStream(TournamentSummarySaveData data, NpgsqlBinaryImporter writer)
		{
			// These five writes must keep the order and types of the column list in the COPY
			// command, since binary COPY matches fields by position.
			writer.Write(data.ParseData.TournamentId, NpgsqlDbType.Bigint);
			writer.Write<Int16>((Int16)data.ParseData.Room, NpgsqlDbType.Smallint);
			// Windows line breaks become "\n" so the stored text is the same whichever line
			// endings the source had.
			writer.Write(data.SummaryText.Replace("\r\n", "\n"), NpgsqlDbType.Text);
			writer.Write(ProtoHelper.SerializeToBytes(data.ParseData), NpgsqlDbType.Bytea);
			writer.Write(_sLastImportNmb, NpgsqlDbType.Integer);
		}
	}
}
