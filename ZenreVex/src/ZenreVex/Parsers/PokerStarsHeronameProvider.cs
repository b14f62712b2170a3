using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Common.WinApiHelper;

namespace ZenreVex.Parsers
{
    /// <summary>
    /// Supplies the hero name for PokerStars: the name the lobby window shows as logged in
    /// ("... Logged in as NAME / ..."), when that player is at the table; otherwise the
    /// configured or auto-imported hero, as for the other rooms.
    /// </summary>
    public class PokerStarsHeronameProvider : ZenreVex.Hud.IHeronameProvider
    {
        private const string LoggedInAs = "logged in as ";

        private readonly RoomHeroNameProvider roomProvider = new RoomHeroNameProvider(ZenreVex.Poker.Rooms.PokerStars);
        private readonly LoggedInStatusChecker loggedInChecker = new LoggedInStatusChecker();

        public string GetHeroname(ZenreVex.Poker.Rooms room, List<string> playersAtTheTable)
        {
            if (room != ZenreVex.Poker.Rooms.PokerStars)
            {
                throw new InvalidOperationException(string.Format("Heroname provider for room {0} can't provide heroname for room {1}", ZenreVex.Poker.Rooms.PokerStars, room));
            }
            var loggedIn = FindLoggedInName();
            if (loggedIn != null && playersAtTheTable.Contains(loggedIn))
            {
                return loggedIn;
            }
            return roomProvider.GetHeroname(room, playersAtTheTable);
        }

        /// <summary>
        /// The name in the title of a PokerStars lobby window that says it is logged in; null when
        /// no such window is open.
        /// </summary>
        private string FindLoggedInName()
        {
            foreach (var process in Process.GetProcessesByName("PokerStars"))
            {
                foreach (var hwnd in SafeNativeMethods.GetWindowsByProcess(process.Id))
                {
                    var title = SafeNativeMethods.GetWindowTitle(hwnd);
                    if (string.IsNullOrEmpty(title) || !loggedInChecker.Validate(title))
                        continue;
                    var start = title.IndexOf(LoggedInAs, StringComparison.OrdinalIgnoreCase);
                    if (start < 0)
                        continue;
                    start += LoggedInAs.Length;
                    var end = title.IndexOf(" /", start, StringComparison.Ordinal);
                    var name = (end < 0 ? title.Substring(start) : title.Substring(start, end - start)).Trim();
                    if (name.Length > 0)
                        return name;
                }
            }
            return null;
        }
    }
}
