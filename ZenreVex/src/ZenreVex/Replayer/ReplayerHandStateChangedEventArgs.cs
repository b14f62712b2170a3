/*
 * Describes a move between two replayer hand states.
 */
using ZenreVex.Model;

namespace ZenreVex.Replayer
{
  public class ReplayerHandStateChangedEventArgs
  {
    public ReplayerHandState NewState;
    public ReplayerHandState OldState;
    public bool ChangedToNextState;

    /// <summary>
    /// True only for a move that is not forward and lands on a different state object; when both
    /// references are the same, neither direction is reported.
    /// </summary>
    public bool ChangedToPreviousState => !ChangedToNextState && !ReferenceEquals(NewState, OldState);

    public ReplayerHandStateChangedEventArgs(ReplayerHandState oldState, ReplayerHandState newState, bool changedToNextState)
    {
      OldState = oldState;
      NewState = newState;
      ChangedToNextState = changedToNextState;
    }
  }
}
