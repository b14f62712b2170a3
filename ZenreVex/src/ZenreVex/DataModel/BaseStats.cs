namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's base preflop counters as kept in the players table; Vpip, Pfr and Limp are
    /// percentages of their opportunities (0 when there were none).
    /// </summary>
    public class BaseStats
    {
        public int VpipCases;
        public int PfrCases;
        public int VpipOpps;
        public int LimpCases;
        public int LimpOpps;
        public int Hands;

        public double Vpip => Percent(VpipCases, VpipOpps);

        public double Pfr => Percent(PfrCases, VpipOpps);

        public double Limp => Percent(LimpCases, LimpOpps);

        public void Add(BaseStats other)
        {
            VpipCases += other.VpipCases;
            PfrCases += other.PfrCases;
            VpipOpps += other.VpipOpps;
            LimpCases += other.LimpCases;
            LimpOpps += other.LimpOpps;
            Hands += other.Hands;
        }

        private static double Percent(int cases, int opps)
        {
            return opps == 0 ? 0 : 100.0 * cases / opps;
        }
    }
}
