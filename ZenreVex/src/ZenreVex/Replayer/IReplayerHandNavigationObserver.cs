/*
 * Callbacks for stepping through a replayed hand: next or previous action, switching to a given
 * street, reset, and skipping to the end.
 */
using dalbeRel;

namespace ZenreVex.Replayer
{
    public interface IReplayerHandNavigationObserver
    {
        void OnNextAction();
        void OnPreviousAction();
        void OnSwitchStreet(Streets street);
        void OnReset();
        void OnSkipToEnd();
    }
}
