/*
 * Searches for a MultiEntity subtype, starting from an initial search text.
 */
namespace ZenreVex.Common.SearchDialog
{
    public interface ISearchMultiEntityService<T> where T : MultiEntity
    {
        T Search(string initialSearchStroke);
    }
}
