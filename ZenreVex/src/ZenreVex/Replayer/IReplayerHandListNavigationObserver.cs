/*
 * Two parameterless callbacks, one for the previous hand and one for the next.
 */
namespace ZenreVex.Replayer
{
    public interface IReplayerHandListNavigationObserver
    {
        void OnPreviousHand();
        void OnNextHand();
    }
}
