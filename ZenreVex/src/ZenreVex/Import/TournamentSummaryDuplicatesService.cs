using Common;
using Gurock.SmartInspect;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
	/// <summary>
	/// Проверяет, надо ли записывать турнир в бд.
	/// Обходит дубликаты
	/// </summary>
	public class TournamentSummaryDuplicatesService
	{
		/// <summary>
		/// The id and room are placed straight into the SQL text. The method returns true only when
		/// the query returns 1, meaning a row exists for this tournament and room.
		/// </summary>
		public bool IsImported(long tournamentId, Rooms room) =>
			QueryExtensions.ExecuteInt($"SELECT 1 " +
			                  $"FROM tournament_summaries " +
			                  $"where tournament_id = {tournamentId}" +
			                  $" and room_id = {(int)room}") == 1;
	}
}
