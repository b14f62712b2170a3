using System.Collections.Generic;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Import.Helpers;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
	/// <summary>
	/// Содержит кэш психологических данных с механизмом их автоматического сохранения в базе данных
	/// сразу же после их окончательного обновления. Это становится возможным, так как данные для одного 
	/// игрока в информации о турнире могут быть только одной сплошной группой.
	/// </summary>
	public class PsdForTournamentSummaryProvider : IPsdForTournamentSummaryProvider
	{
		private readonly PsdCache _psdCache;
		
		/// <summary>
		/// Содержит список никнеймов и румов, для которых получали psd в течение обработки
		/// данного файла с инфой о турнире, но их данные не были сохранены.
		/// </summary>
		private readonly HashSet<NicknameRoom> _psdNotSaved;
		
		private readonly object _thisLock = new object();

		/// <summary>
		/// Создает новый экземпляр <see cref="PsdForTournamentSummaryProvider"/>
		/// </summary>
		public PsdForTournamentSummaryProvider()
		{
			_psdCache = Workflow.Get<PsdCache>();
			_psdNotSaved = new HashSet<NicknameRoom>();
		}
		
		/// <summary>
		/// Возвращает психологические данные для указанного игрока. После того, как 
		/// изменение информации об указанном игроке завершены (то есть при вызове
		/// SaveChanges) вызывается механизм сохранения данных в БД
		/// </summary>
		/// <param name="nickname">никнейм</param>
		/// <param name="room">рум</param>
		/// <param name="tournamentId">id турнира (игнорируется)</param>
		public PlayerStatisticsData GetPsd(string nickname, Rooms room, long tournamentId)
		{
			// One lock guards the set of unsaved keys and its use of the shared cache, so callers
			// on several threads don't corrupt the HashSet.
			lock (_thisLock)
			{
				var nRoom = nickname.ToNicknameRoom(room);
				// Duplicates are ignored, so each player is saved only once per SaveChanges,
				// however many times it was requested.
				if (!_psdNotSaved.Contains(nRoom))
				{
					_psdNotSaved.Add(nRoom);
				}

				return _psdCache.GetPsd(nRoom);
			}
		}

		/// <summary>
		/// Окончательно обновляет информацию о всех игроках и сохраняет данные в базе данных.
		/// </summary>
		public void SaveChanges()
		{
			lock (_thisLock)
			{
				// Everything requested since the last call is flushed, and the set is cleared so
				// the next call doesn't save the same players again. If a save throws, the set is
				// not cleared and keeps every key.
				_psdNotSaved.ForEach(this._psdCache.SavePsd);
				_psdNotSaved.Clear();
			}
		}
	}
}
