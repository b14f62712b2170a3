/*
 * Two read-only flags saying whether a next or previous hand is available.
 */
namespace ZenreVex.Replayer
{
    public interface IReplayerHandListNavigationStateProvider
    {
        bool IsNextHandAvailable { get; }
        bool IsPreviousHandAvailable { get; }
    }
}
