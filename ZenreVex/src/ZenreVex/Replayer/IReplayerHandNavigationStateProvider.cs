/*
 * Read-only replay state: whether next or previous actions are available, the current and last
 * Streets values, and a parameterless StateUpdated event for subscribers.
 */
using System;

using dalbeRel;

namespace ZenreVex.Replayer
{
    public interface IReplayerHandNavigationStateProvider
    {
        event Action StateUpdated;

        bool IsNextActionAvailable { get; }
        bool IsPreviousActionAvailable { get; }
        Streets CurrentStreet { get; }
        Streets LastStreet { get; }
    }
}
