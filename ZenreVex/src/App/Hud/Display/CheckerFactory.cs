/*
 * Picks a title validator by room: PokerStars gets LoggedInStatusChecker, and every other room
 * gets one that accepts any title.
 */
using ZenreVex.Parsers;

namespace App.Hud.Display
{
    public class CheckerFactory
    {
        public static IValidator CreateChecker(ZenreVex.Poker.Rooms room)
        {
            if (room != ZenreVex.Poker.Rooms.PokerStars)
            {
                return new AlwaysMatchingChecker();
            }
            return new LoggedInStatusChecker();
        }
    }
}
