/*
 * Worker observer that is also told of each item handled; the in modifier makes it contravariant
 * in T.
 */
namespace ZenreVex.Import
{
    public interface IEnumerationWorkerObserver<in T>: IWorkerObserver
    {
        void OnItemHandled(T item);
    }
}
