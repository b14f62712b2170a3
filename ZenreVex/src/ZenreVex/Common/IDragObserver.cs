/*
 * Parameterless notifications for the start, each movement step and the end of a drag.
 */
namespace ZenreVex.Common
{
    public interface IDragObserver
    {
        void OnDragCompleted();
        void OnDragStarted();
        void OnDragDelta();
    }
}
