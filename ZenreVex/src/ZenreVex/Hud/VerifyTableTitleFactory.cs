/*
 * Chooses the IValidator for a room: PokerStars gets LoggedInStatusChecker and every other room
 * AlwaysMatchingChecker, with a new instance built on each call.
 */
using App.Hud.Display;

namespace ZenreVex.Hud
{
    public class VerifyTableTitleFactory
    {
        public static IValidator GetVerifyTableTitle(Poker.Rooms room)
        {
            if (room == Poker.Rooms.PokerStars)
            {
                return new Parsers.LoggedInStatusChecker();
            }

            return new Parsers.AlwaysMatchingChecker();
        }
    }
}
