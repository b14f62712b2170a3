using System;
using System.Globalization;
using System.Linq;
using HandModels;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
	/// <summary>
	/// Reads the hands the PartyPoker caption tool sends: the table window in hex, the first-level
	/// separator, then the hand's history text in PartyPoker format. A hand with no hero takes the
	/// one the hero-name provider picks from the players at the table.
	/// </summary>
	public class DynamicHandHelperPartyCaption : IDynamicHandHelper
	{
		private const char FirstLevelSeparator = '\x001f';

		private readonly IHeronameProvider _heronameProvider;

		public DynamicHandHelperPartyCaption(IHeronameProvider heronameProvider)
		{
			_heronameProvider = heronameProvider;
		}

		public HandRecord OnReceived(string msg)
		{
			var separator = msg.IndexOf(FirstLevelSeparator);
			var tableHwnd = new IntPtr(long.Parse(msg.Substring(0, separator), NumberStyles.HexNumber));
			var hand = HandRecord.Parse(msg.Substring(separator + 1), room: Rooms.PartyPoker);
			if (hand == null)
				return null;

			hand.TableHwnd = tableHwnd;
			if (hand.Hero == null)
			{
				var heroname = _heronameProvider.GetHeroname(Rooms.PartyPoker, hand.Players.Select(p => p.Nickname).ToList());
				var hero = heroname == null ? null : hand.FindPlayer(heroname);
				if (hero != null)
					hero.IsHero = true;
			}
			return hand;
		}
	}
}
