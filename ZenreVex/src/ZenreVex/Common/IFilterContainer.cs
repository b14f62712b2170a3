/*
 * Exposes a readable and writable integer filter id for the object that holds a filter.
 */
namespace ZenreVex.Common
{
    public interface IFilterContainer
    {
        int FilterId { get; set; }
    }
}
