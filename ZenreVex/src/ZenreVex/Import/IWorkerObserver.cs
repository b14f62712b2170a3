/*
 * Worker lifecycle callbacks, with a preview call before start and before stop.
 */
namespace ZenreVex.Import
{
    public interface IWorkerObserver
    {
        void OnPreviewStarted();
        void OnStarted();
        void OnPreviewStopped();
        void OnStopped();
        void OnCompleted();
    }
}
