/*
 * Typed drop target: OnDragOver returns a bool answer for an object of type T, and Receive takes
 * the object itself.
 */
namespace ZenreVex.Common
{
    public interface IDropReceiver<T>
    {
        bool OnDragOver(T obj);
        void Receive(T obj);
    }
}
