using System.Linq;
using Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.DataView.HandList;
using ZenreVex.Replayer;

namespace ZenreVex.MarkedHands
{
    /// <summary>
    /// Opens the marked hands: the replayer on the newest marked hand, with every marked hand in
    /// its hand list.
    /// </summary>
    public static class MarkedHandsService
    {
        public static void OpenMarkedHandsWindow()
        {
            var hands = Workflow.Get<IMarkedHandsProvider>().GetMarkedHands()
                .Select(h => new HandViewProps(h, h.HeroName) { Context = { IsMarkedHandsList = true } })
                .ToList();

            if (hands.Count == 0)
                return;

            new HandViewCollection(hands);
            ReplayerService.ShowReplayer(new ReplayerViewProps(hands[0]));
        }
    }
}
