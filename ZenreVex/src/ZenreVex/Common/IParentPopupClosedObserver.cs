/*
 * Callback run when the parent popup of the implementing item closes.
 */
namespace ZenreVex.Common
{
    public interface IParentPopupClosedObserver
    {
        void OnParentPopupClosed();
    }
}
