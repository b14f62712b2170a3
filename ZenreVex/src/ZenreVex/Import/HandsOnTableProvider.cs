using System.Collections.Generic;
using System.Linq;
using Common;
using HandModels;

namespace ZenreVex.Import
{
    /// <summary>
    /// Keeps the latest auto-imported hands of each table window, oldest first, up to
    /// MaxHandsPerTable per window.
    /// </summary>
    public class HandsOnTableProvider : IHandsOnTableProvider
    {
        private const int MaxHandsPerTable = 100;

        private readonly object _lock = new object();
        private readonly Dictionary<nint, List<HandRecord>> _hands = new Dictionary<nint, List<HandRecord>>();

        public HandsOnTableProvider()
        {
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        private void OnHandAutoImported(HandRecord hand)
        {
            // Hands not tied to a table window are not kept.
            if (hand == null || hand.TableHwnd == default)
                return;

            lock (_lock)
            {
                var hands = _hands.GetOrCreate((nint) hand.TableHwnd);
                hands.Add(hand);
                if (hands.Count > MaxHandsPerTable)
                    hands.RemoveAt(0);
            }
        }

        public List<HandRecord> GetLastHandsOnTable(nint tableHwnd)
        {
            lock (_lock)
                return _hands.TryGetValue(tableHwnd, out var hands) ? hands.ToList() : new List<HandRecord>();
        }

        public bool HasHandsOnTable(nint tableHwnd)
        {
            lock (_lock)
                return _hands.TryGetValue(tableHwnd, out var hands) && hands.Count > 0;
        }
    }
}
