using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// The marker a user set on one player, stored as one JSON file per player.
    /// </summary>
    public class PlayerColorMarker
    {
        public NicknameRoom Player;
        public ColorMarker ColorMarker;
    }
}
