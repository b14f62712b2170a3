/*
 * Adapts a HandRecord into a ReplayerHandListItemViewModel for the synced hand list. The players
 * provider chooses the focused player and the marked-hands provider supplies the mark flag.
 */
using Common;
using HandModels;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Replayer.Helpers;
using ZenreVex.DataView.HandList;

namespace ZenreVex.Replayer
{
  public class ReplayerHandListItemConverter : IConverter<HandRecord, ReplayerHandListItemViewModel>
  {
    private readonly IPlayersProvider _players;
    private readonly IMarkedHandsProvider _imarkedHandsProvider;

    public ReplayerHandListItemConverter(IPlayersProvider players, IMarkedHandsProvider imarkedHandsProvider)
    {
      _players = players;
      _imarkedHandsProvider = imarkedHandsProvider;
    }

    public ReplayerHandListItemViewModel Convert(HandRecord hand)
    {
      // The marked state is read once, at conversion time; a later marking change only shows up if
      // IsMarked is set on the view model.
      return new ReplayerHandListItemViewModel(ReplayerHandListItemHelper.Convert(hand, _players.GetFirstPlayerNickname(hand)), _imarkedHandsProvider.IsHandMarked(hand));
    }
  }
}
