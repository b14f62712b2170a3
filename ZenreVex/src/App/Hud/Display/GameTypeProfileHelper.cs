using HandModels;
using ZenreVex.Model;

namespace App.Hud.Display
{
    public static class GameTypeProfileHelper
    {
        /// <summary>
        /// The most specific game type profile that takes the hand; null when none takes it.
        /// </summary>
        public static GameTypeProfile GetGameTypeProfile(HandRecord hand) => hand.GameTypeProfile;
    }
}
