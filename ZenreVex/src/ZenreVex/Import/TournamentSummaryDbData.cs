/*
 * Parsed tournament summary paired with its database row id, used for progress tracking.
 */
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Import
{
	public class TournamentSummaryDbData
	{
		public int IdInDatabase;

		public TournamentSummaryParseData Data;
	}
}
