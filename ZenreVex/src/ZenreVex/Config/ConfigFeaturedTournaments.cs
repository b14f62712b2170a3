/*
 * Holds a fixed list of featured tournament names per poker room and gives each name a small
 * numeric id. Static initializers run in textual order, so the id maps are built from the list
 * before the static constructor groups the names by room. Ids are the 1-based list position, and
 * id 0 stands for no name.
 */
namespace ZenreVex.Config
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using global::Common;

	using Model;

	using Poker;

	public class ConfigFeaturedTournaments
	{
		public static List<FeaturedTournament> _featuredTournaments = new List<FeaturedTournament>
			{
				new FeaturedTournament(Rooms.PokerStars, "Spin & Go"),
				new FeaturedTournament(Rooms.PokerStars, "Sunday Million"),
				new FeaturedTournament(Rooms.PokerStars, "Big"),
				new FeaturedTournament(Rooms.PokerStars, "Hot"),
				new FeaturedTournament(Rooms.PokerStars, "Sunday Storm"),
				new FeaturedTournament(Rooms.PokerStars, "Super Tuesday"),
				new FeaturedTournament(Rooms.PokerStars, "Women's NLHE"),
				new FeaturedTournament(Rooms.PokerStars, "Bubble Rush"),
				new FeaturedTournament(Rooms.PokerStars, "Bounty Builder"),
				new FeaturedTournament(Rooms.PokerStars, "Splash"),
				new FeaturedTournament(Rooms.PokerStars, "Micro Madness"),
				new FeaturedTournament(Rooms.PokerStars, "Jumbo Shrimp"),
				new FeaturedTournament(Rooms.PokerStars, "WCOOP"),
				new FeaturedTournament(Rooms.PokerStars, "10K Payday"),
				new FeaturedTournament(Rooms.PartyPoker, "Sit & Go Hero"),
				new FeaturedTournament(Rooms.PartyPoker, "Double or Nothing"),
				new FeaturedTournament(Rooms.IPoker, "Twister"),
				new FeaturedTournament(Rooms.IPoker, "iPoker")
			};

		/// <summary>
		/// ToDictionary throws on a repeated name, so two entries sharing a name, even in different
		/// rooms, would make type initialization fail. IndexOf finds the entry itself, so "Spin
		/// &amp; Go" gets 1 and "iPoker" gets 18.
		/// </summary>
		private static readonly Dictionary<string, int> _uniqueNamesIds = _featuredTournaments.ToDictionary(h => h.Name, h => _featuredTournaments.IndexOf(h) + 1);
		private static readonly Dictionary<int, string> _uniqueNames = _uniqueNamesIds.ToDictionary(h => h.Value, h => h.Key);
		private static readonly Dictionary<Rooms, List<string>> _featuredTournamentsNames = new Dictionary<Rooms, List<string>>();

		static ConfigFeaturedTournaments()
		{
			foreach (var pair in _featuredTournaments)
			{
				_featuredTournamentsNames.AddOrAddToList(pair.Room, pair.Name);
			}
		}

		/// <summary>
		/// The id is cast to byte, so it only fits while the list has 255 entries or fewer.
		/// </summary>
		public static byte GetUniqueNameId(string tournamentName)
		{
			if (tournamentName == null)
				return 0;

			return (byte)_uniqueNamesIds.GetValue(tournamentName);
		}

		public static string GetUniqueName(int uniqueNameId)
		{
			return _uniqueNames.GetValue(uniqueNameId);
		}

		public static List<string> FeaturedTournamentsNames(Rooms room)
		{
			// A fresh empty list stands in when the lookup yields null, so callers never get null.
			return _featuredTournamentsNames.GetValue(room) ?? new List<String>();
		}
	}

	public class FeaturedTournament
	{
		public Rooms Room;
		public string Name;

		public FeaturedTournament(Rooms room, string name)
		{
			Room = room;
			Name = name;
		}
	}
}
