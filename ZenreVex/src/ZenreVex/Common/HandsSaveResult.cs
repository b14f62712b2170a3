namespace ZenreVex.Common
{
    /// <summary>
    /// How many hands and tournament summaries HandsSaveService wrote.
    /// </summary>
    public class HandsSaveResult
    {
        public int HandsSaved;
        public int TournamentSummariesSaved;
    }
}
