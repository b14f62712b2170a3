namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// What a room tells of a special tournament beyond its buy-in and speed.
    /// </summary>
    public class SpecialTournamentInfo
    {
        public bool IsMtt { get; set; }
    }
}
