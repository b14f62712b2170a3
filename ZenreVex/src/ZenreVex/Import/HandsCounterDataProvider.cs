using Common;
using HandModels;

namespace ZenreVex.Import
{
    /// <summary>
    /// Counts the hands the auto import has stored since the program started, cash and
    /// tournament apart.
    /// </summary>
    public class HandsCounterDataProvider
    {
        private int _cashHandsCount;
        private int _tournamentHandsCount;

        public HandsCounterDataProvider()
        {
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        public int CashHandsCount => _cashHandsCount;
        public int TournamentHandsCount => _tournamentHandsCount;
        public int HandsCount => _cashHandsCount + _tournamentHandsCount;

        private void OnHandAutoImported(HandRecord hand)
        {
            if (hand == null)
                return;

            if (hand.Origin.IsTournament)
                System.Threading.Interlocked.Increment(ref _tournamentHandsCount);
            else
                System.Threading.Interlocked.Increment(ref _cashHandsCount);
        }
    }
}
