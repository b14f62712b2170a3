/*
 * Shows a hand history string; topMost is false when the caller omits it.
 */
namespace ZenreVex.Replayer
{
    public interface IShowHandHistoryService
    {
        void ShowHandHistory(string hh, bool topMost = false);
    }
}
