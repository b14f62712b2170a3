/*
 * Passes the extent height, vertical offset and viewport height after a vertical scroll.
 */
namespace ZenreVex.DataView
{
    public interface IVerticalScrollingObserver
    {
        void OnVerticalScroll(double extentheight, double verticalOffset, double viewportHeight);
    }
}
