/*
 * Holds a bindable replayer state: a list of seat states and private community cards.
 */
using System.Collections.Generic;
using Common;
using dalbeRel;

namespace ZenreVex.Replayer
{
    public class ReplayerStateViewModel : ObservableObject
    {
        public List<ReplayerStateViewModel> Seats { get; set; }

        private List<Card> CommunityCards { get; set; }
    }
}
