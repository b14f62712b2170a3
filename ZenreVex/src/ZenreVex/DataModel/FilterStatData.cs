namespace ZenreVex.DataModel
{
    /// <summary>
    /// The StatData of one filter, with the filter's short id.
    /// </summary>
    public class FilterStatData
    {
        public readonly ushort FilterShortId;

        public readonly StatData StatData;

        public FilterStatData(ushort filterShortId, StatData statData)
        {
            FilterShortId = filterShortId;
            StatData = statData;
        }
    }
}
