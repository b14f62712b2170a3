using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.Model;
using HandModels;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Runs a filter over the stored hands and lists the hands where some player hit it. Each search
    /// goes on from the last checked hand and stops after CasesPerSearch more cases.
    /// </summary>
    public class TestFilterViewModel : ObservableObject, IFilterCheckObserver
    {
        public const int CasesPerSearch = 100;

        private readonly FilterCheckProxy filterProxy;
        private readonly object syncLock = new object();
        private CancellationTokenSource cancellation;
        private int lastCheckedHandId;
        private int casesInSearch;
        private int processedHandsCount;
        private int casesCount;
        private int opportunitiesCount;
        private bool isSearching;

        public TestFilterViewModel(Filter filter)
        {
            Filter = filter;
            filterProxy = new FilterCheckProxyConverter().Convert(filter);
            FindMoreHandsCommand = new RelayCommand(FindMoreHands, () => !IsSearching);
        }

        public Filter Filter { get; }

        public ObservableCollection<HandHitedTest> FoundHands { get; } = new ObservableCollection<HandHitedTest>();

        public ICommand FindMoreHandsCommand { get; }

        public int ProcessedHandsCount { get => processedHandsCount; set { processedHandsCount = value; RaisePropertyChanged(); } }

        public int CasesCount { get => casesCount; set { casesCount = value; RaisePropertyChanged(); } }

        public int OpportunitiesCount { get => opportunitiesCount; set { opportunitiesCount = value; RaisePropertyChanged(); } }

        public bool IsSearching { get => isSearching; set { isSearching = value; RaisePropertyChanged(); } }

        private void FindMoreHands()
        {
            IsSearching = true;
            casesInSearch = 0;
            cancellation = new CancellationTokenSource();
            var fromHandId = lastCheckedHandId;
            var token = cancellation.Token;

            Task.Run(() =>
            {
                try
                {
                    FilterCheckHelper.CheckHands(filterProxy, DatabaseService.GetHandsWithIdGreaterThan(fromHandId), this, token,
                        Workflow.Get<IRegHelper>() ?? new RegHelper_EveryoneFish(), new ActionHitsStatRangesAll());
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception e)
                {
                    LogSessions.Editor.LogException(e);
                }
                finally
                {
                    DispatcherHelper.InvokeIfNotSTA(() => IsSearching = false);
                }
            });
        }

        public void OnHandProcessed(HandRecord hand)
        {
            lock (syncLock)
            {
                if (hand.HandId > lastCheckedHandId)
                    lastCheckedHandId = hand.HandId;
            }

            DispatcherHelper.InvokeIfNotSTA(() => ProcessedHandsCount++);
        }

        public void OnCaseFound(HandRecord hand, string hitedPlayer)
        {
            DispatcherHelper.InvokeIfNotSTA(() =>
            {
                FoundHands.Add(new HandHitedTest { Hand = hand, HitedPlayer = hitedPlayer });
                CasesCount++;
            });

            if (Interlocked.Increment(ref casesInSearch) >= CasesPerSearch)
                cancellation.Cancel();
        }

        public void OnOpportunitiyFound(HandRecord hand, string hitedPlayer)
        {
            DispatcherHelper.InvokeIfNotSTA(() => OpportunitiesCount++);
        }
    }
}
