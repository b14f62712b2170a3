/*
 * Callback that receives a Range value after it has changed.
 */
namespace ZenreVex.Common
{
    public interface IRangeChangedObserver
    {
        void OnRangeChanged(Range range);
    }
}
