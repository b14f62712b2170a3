/*
 * Tracks a range report build as it moves through four phases: finding players, loading data,
 * calculating statistics and saving. The builder calls the On… methods in that order. The phase
 * flags they set decide which counters ProgressDetails and ProgressPercents report. Both
 * properties check finding, then loading, then statistics, so an earlier phase wins if several
 * flags are set. One stopwatch runs from the start of finding until saving completes. It is
 * restarted when statistics begin, so hands-per-second covers only that phase.
 */
using System;
using Common;
using ZenreVex.Common;

namespace ZenreVex.RangeResearch
{
    public class RangeReportBuildObserver : IRangeReportBuildObserver, IProgressProvider
    {
        public RangeReportBuildObserver(int totalPlayers)
        {
            _totalPlayers = totalPlayers;
        }
        public string ProgressDetails
        {
            get
            {
                if (IsFindingPlayers)
                {
                    return $"{FoundPlayers}/{_totalPlayers} {Properties.RangeResearch.PlayersFound}";
                }
                else if (IsLoadingData)
                {
                    return $"{LoadedPlayers}/{FoundPlayers} {Properties.RangeResearch.PlayersLoaded}";
                }
                else if (IsCalculatingStatistics)
                {
                    // Case share is rounded to whole percents, for example 30 cases of 120
                    // opportunities gives 25%. Zero opportunities shows 0 so no division by zero
                    // happens. Hands per second divides processed hands by the seconds elapsed
                    // since OnCalculatingStatsStarted restarted the stopwatch.
                    return $"{StatCases}/{StatOpps} ({(StatOpps == 0 ? 0 : Math.Round(StatCases * 100d / StatOpps))}%), {HandsProcessed}/{HandsToProcess} {Properties.RangeResearch.HandsProcessed}, {(HandsProcessed / _stopWatch.Elapsed.TotalSeconds).Rounded()} {Properties.MainWindow.HandsPerSecond}";
                }
                return null;
            }
        }

        public string CurrentOperationDescription { get; private set; }

        public TimeSpan ElapsedTime => _stopWatch.Elapsed;

        public double ProgressPercents
        {
            get
            {
                if (IsFindingPlayers)
                {
                    // Progress counts players examined, not players found, against the constructor
                    // total; for example 50 of 200 gives 25.
                    return (double)PlayersProcessedWhileFinding / _totalPlayers * 100;
                }
                else if (IsLoadingData)
                {
                    // When no players were found there is nothing to load, so the phase reports
                    // itself complete instead of dividing by zero.
                    if (FoundPlayers <= 0)
                    {
                        return 100;
                    }
                    return (double)LoadedPlayers / FoundPlayers * 100;
                }
                else if (IsCalculatingStatistics)
                {
                    if (HandsToProcess <= 0)
                    {
                        return 100;
                    }
                    return (double)HandsProcessed / HandsToProcess * 100;
                }
                // Saving sets no counted flag, so it and any idle state report 100.
                return 100;
            }
        }

        public bool PerformingProgresslessOperation { get; private set; }

        public event Action CurrentOperationChanged;
        public event Action Started;
        public event Action Completed;
        public event Action Changed;

        public bool IsFindingPlayers;
        public bool IsLoadingData;
        public bool IsSaving;
        public bool IsCalculatingStatistics;

        public int HandsToProcess { get; set; }
        public int HandsProcessed { get; set; }

        private readonly int _totalPlayers;
        public int StatCases;
        public int StatOpps;

        public int FoundPlayers = 0;
        public int PlayersProcessedWhileFinding = 0;
        public int LoadedPlayers = 0;

        private System.Diagnostics.Stopwatch _stopWatch;

        public void OnFindingPlayersStarted()
        {
            // Creates the stopwatch that OnCalculatingStatsStarted and OnSavingCompleted later
            // use, so this method has to run before them.
            _stopWatch = System.Diagnostics.Stopwatch.StartNew();
            IsFindingPlayers = true;
            CurrentOperationDescription = Properties.RangeResearch.FindingPlayers;
            CurrentOperationChanged?.Invoke();
            Started?.Invoke();
        }

        public void OnFindingPlayerProcessed()
        {
            PlayersProcessedWhileFinding++;
        }

        public void OnPlayerFound()
        {
            FoundPlayers++;
        }

        public void OnFindingPlayersCompleted()
        {
            IsFindingPlayers = false;
        }

        public void OnCalculatingStatsCompleted()
        {
            IsCalculatingStatistics = false;
        }

        /// <summary>
        /// Adds batches of cases and opportunities; OnStatOppFound adds a single opportunity with
        /// no matching case.
        /// </summary>
        public void OnStatCaseOppsFound(int cases, int opps)
        {
            StatCases += cases;
            StatOpps += opps;
        }

        public void OnStatOppFound()
        {
            StatOpps++;
        }
        
        public void OnCalculatingStatsStarted()
        {
            // Restarting clears the time spent finding and loading, so ElapsedTime and the hands
            // rate cover only the statistics phase from here on.
            _stopWatch.Restart();
            IsCalculatingStatistics = true;
            CurrentOperationDescription = Properties.RangeResearch.CalculatingStatistics;
            CurrentOperationChanged?.Invoke();
        }

        public void OnLoadingDataStarted()
        {
            IsLoadingData = true;
            CurrentOperationDescription = Properties.RangeResearch.BuildingData;
            CurrentOperationChanged?.Invoke();
        }

        public void OnPlayersDataLoaded()
        {
            LoadedPlayers++;
        }

        public void OnLoadingDataCompleted()
        {
            IsLoadingData = false;
        }

        public void OnSavingStarted()
        {
            IsSaving = true;
            // Saving has no counters to report, so it is flagged as progressless for the progress
            // display.
            PerformingProgresslessOperation = true;
            CurrentOperationDescription = Properties.RangeResearch.SavingResults;
            CurrentOperationChanged?.Invoke();
        }

        public void OnSavingCompleted()
        {
            IsSaving = false;
            // Completed fires before the stopwatch stops, so handlers that read ElapsedTime still
            // see it running.
            Completed?.Invoke();
            _stopWatch.Stop();
        }
    }
}
