/*
 * Hand list for the replayer: hands come from a DelayedLoadingHandsCollection over the given ids,
 * and ReplayerHandListItemConverter turns each HandRecord into an item view model.
 */
using System.Collections.Generic;
using HandModels;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.Replayer
{
  public class ReplayerHandListCollection : SyncObservableCollection<HandRecord, ReplayerHandListItemViewModel>
  {
    public ReplayerHandListCollection(List<int> handIds, IPlayersProvider players, IMarkedHandsProvider iMarkedHandsProvider)
      : base(new DelayedLoadingHandsCollection(handIds), new ReplayerHandListItemConverter(players, iMarkedHandsProvider))
    {
    }
  }
}
