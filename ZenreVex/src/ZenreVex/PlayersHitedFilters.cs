/*
 * Pairs a nickname with filter ids; the constructor replaces the default empty list with its
 * argument.
 */
using System.Collections.Generic;

namespace ZenreVex
{
	public class PlayersHitedFilters {
		public List<int> HitedFilters = new List<int>();
		public string Nickname;

		public PlayersHitedFilters(string nickname, List<int> hitedFilters) {
			this.Nickname = nickname;
			this.HitedFilters = hitedFilters;
		}
	}
}
