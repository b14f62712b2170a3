using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One row of the players table: the player and its base stats.
    /// </summary>
    public class Player
    {
        public string Nickname;
        public Rooms Room;
        public BaseStats BaseStats = new BaseStats();
    }
}
