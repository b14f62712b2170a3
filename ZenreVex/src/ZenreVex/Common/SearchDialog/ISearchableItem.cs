/*
 * Searchable item: read-only text, plus a hit flag and a priority that a search pass writes back.
 */
namespace ZenreVex.Common.SearchDialog
{
    public interface ISearchableItem
    {
        string SearchableText { get; }
        bool HitsSearchCriteria { get; set; }
        int SearchPriority { get; set; }
    }
}
