using App.Choices;

namespace App.Hud.Display
{
    /// <summary>
    /// The games the HUD builds live hands for from the side software's messages.
    /// </summary>
    public static class GameRules
    {
        /// <summary>
        /// Hold'em and Omaha; other variants are not followed.
        /// </summary>
        public static bool IsSupported(GameTypeInfo game) => game != null && (game.IsHoldem || game.IsOmaha);
    }
}
