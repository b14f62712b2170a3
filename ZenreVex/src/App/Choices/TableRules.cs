using System.Collections.Generic;

namespace App.Choices
{
    /// <summary>
    /// How the table deals a live hand: the seats whose players sit at the table but are kept out
    /// of the hand (not dealt in). Only the hand's players are tracked, so with such seats what
    /// they won need not add up to zero.
    /// </summary>
    public class TableRules
    {
        public List<int> LockedSeats = new List<int>();

        public bool HasLockedPlayers() => LockedSeats.Count > 0;
    }
}
