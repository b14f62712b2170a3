namespace ZenreVex.DataModel
{
    /// <summary>
    /// Class with base information for refreshing hud after new stats was added.
    /// Created to improve perfomance of one heavy operation - base stats refresh
    /// </summary>
    public class PlayerBaseStatsData
    {
        /// <summary>
        /// Nickname of player to refresh 
        /// </summary>
        public string Nickname;

        /// <summary>
        /// If player did vpip action (if did, data for vpip stats will not be calculated)
        /// </summary>
        public bool DidVpip;

        /// <summary>
        /// If player did pfr action (if did, data for pfr stats will not be calculated)
        /// </summary>
        public bool DidPfr;

        /// <summary>
        /// If player has vpip opp
        /// </summary>
        public bool VpipOpp;

        /// <summary>
        /// If player did limp
        /// </summary>
        public bool DidLimp;

        /// <summary>
        /// If player has limp opp
        /// </summary>
        public bool LimpOpp;
    }
}
