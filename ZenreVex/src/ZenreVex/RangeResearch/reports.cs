namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// The columns of the reports table (CreateDatabaseQueries), named in the SQL of
    /// RangeResearchDbServiceOnlyPlayers through nameof.
    /// </summary>
    public class reports
    {
        public int report_id;
        public byte[] header;
        public byte[] data;
    }
}
