namespace ZenreVex.Poker
{
    public struct PlayerGameTypeId
    {
        /// <summary>
        /// Together with GameTypeId, this keys a player per game type.
        /// </summary>
        public Model.PlayerAliasKey PlayerAliasKey;

        public int GameTypeId;
    }
}
