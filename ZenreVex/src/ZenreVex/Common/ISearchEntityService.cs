/*
 * Parameterless search that returns one entity of type T.
 */
namespace ZenreVex.Common
{
    public interface ISearchEntityService<T>
    {
        T Search();
    }
}
