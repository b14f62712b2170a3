/*
 * Tallies the outcomes of a light import (new hands, duplicates, outdated hands, errors, files and
 * tournament summaries) and times the run with a stopwatch. It turns those counts into a progress
 * percentage and a localized one-line status. The base observer measures progress by files, and
 * the derived observer measures it by hands against an expected total. Lifecycle callbacks raise
 * the matching events: OnStarted restarts the clock, while OnStopped and OnCompleted stop it, log,
 * and send telemetry with speed, hand count and error count.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using System;
using System.Diagnostics;

namespace ZenreVex.Import
{
    public class LightImportFromHandsObserver : LightImportObserver
    {
        public int HandsToImportCount { get; set; }

        /// <summary>
        /// The base is given zero files, so progress is measured by hands, not files.
        /// </summary>
        public LightImportFromHandsObserver( int handsToImportCount )
                : base( 0 )
        {
            HandsToImportCount = handsToImportCount;
        }

        public override double ProgressPercents
        {
            // With a known total, 250 of 1000 hands gives 25. With no positive total, progress
            // jumps from 0 to 100 once OnCompleted has set IsCompleted.
            get { return HandsToImportCount > 0 ? HandsProcessedCount * 100.0 / HandsToImportCount : IsCompleted ? 100 : 0; }
        }

        public override string ProgressDetails
        {
            get
            {
                // Gives "250/1000 Hands, 25 hands/s" when the total is known and "250 Hands,25
                // hands/s" when it isn't. The duplicates part is appended only when there are
                // duplicates, because a null in an interpolation renders as nothing.
                return HandsToImportCount > 0
                        ? $"{HandsProcessedCount}/{HandsToImportCount} {Properties.MainWindow.Hands}" +
                          $", {Speed.Rounded()} {Properties.MainWindow.HandsPerSecond}" +
                          $"{( DuplicatesCount > 0 ? ", " + DuplicatesCount + " " + Properties.MainWindow.Duplicates : null )}"
                        : $"{HandsProcessedCount} {Properties.MainWindow.Hands}" +
                          $",{Speed.Rounded()} {Properties.MainWindow.HandsPerSecond}" +
                          $"{( DuplicatesCount > 0 ? ", " + DuplicatesCount + " " + Properties.MainWindow.Duplicates : null )}";
            }
        }
    }

    public class LightImportObserver : ILightImportObserver
    {
        public int FilesToImportCount { get; set; }

        /// <summary>
        /// Incremented only through OnHandImported; it feeds both Speed and the progress figures.
        /// </summary>
        public int HandsProcessedCount;

        public int DuplicatesCount;
        public int ErrorsCount;

        public int FilesProcessedCount;

        public int OutDatedCount;

        public int TournamentSummariesImported;
        public int TournamentSummariesOutdated;
        public int TournamentSummariesDuplicate;
        public int TournamentSummariesErrors;

        public int DuplicateFiles;

        /// <summary>
        /// Hands per second of clock time, for example 500 hands in 20 s gives 25. It reads 0 until
        /// the clock has run, so it never divides by zero.
        /// </summary>
        public double Speed => ElapsedTime.TotalSeconds > 0 ? HandsProcessedCount / ElapsedTime.TotalSeconds : 0;

        /// <summary>
        /// Restarted by OnStarted and stopped by OnStopped or OnCompleted; ElapsedTime reads it.
        /// </summary>
        public Stopwatch Clock = new Stopwatch();

        /// <summary>
        /// Set only by OnCompleted; the hands observer relies on it to report 100% when no total is
        /// known.
        /// </summary>
        public bool IsCompleted;

        public LightImportObserver( int filesToImportCount )
        {
            FilesToImportCount = filesToImportCount;
        }

        /// <summary>
        /// Only raises Started; the clock is not started until OnStarted.
        /// </summary>
        public void OnPreviewStarted()
        {
            Started?.Invoke();
        }

        public void OnStarted()
        {
            Clock.Restart();
            LogSessions.Import.LogMessage( "Light import STARTED" );
        }

        public void OnPreviewStopped()
        {
            Stopping?.Invoke();
            LogSessions.Import.LogMessage( "STOPIING light import" );
        }

        public void OnStopped()
        {
            // The clock is stopped before the telemetry call, so the reported Speed uses the final
            // elapsed time.
            Clock.Stop();
            Stopped?.Invoke();

            LogSessions.Import.LogMessage( "Light import STOPPED" );

            Telemetry.TrackEvent( TeleEvents.LightImportStopped,
                                  TeleMetrics.HandsPerSecond, Speed,
                                  TeleMetrics.TotalHands, HandsProcessedCount,
                                  TeleMetrics.ErrorsCount, ErrorsCount );
        }

        public void OnCompleted()
        {
            Clock.Stop();
            // Set before Completed is raised, so handlers that read ProgressPercents already see
            // the completed state.
            IsCompleted = true;
            Completed?.Invoke();

            LogSessions.Import.LogMessage( "Light import COMPLETED" );

            Telemetry.TrackEvent( TeleEvents.LightImportCompleted,
                                  TeleMetrics.HandsPerSecond, Speed,
                                  TeleMetrics.TotalHands, HandsProcessedCount,
                                  TeleMetrics.ErrorsCount, ErrorsCount );
        }

        public void OnDuplicate( HandLightParseResult handLight )
        {
            DuplicatesCount++;
        }

        public void OnOutdatedHand( HandLightParseResult handLight )
        {
            OutDatedCount++;
        }

        public void OnError( string hh )
        {
            ErrorsCount++;
        }

        public void OnHandImported( HandLightParseResult handLight )
        {
            HandsProcessedCount++;
        }

        public void OnFileProcessed( string filePath )
        {
            FilesProcessedCount++;
        }

        public void OnDuplicateFile()
        {
            DuplicateFiles++;
        }

        public void OnTournamentSummaryImported()
        {
            TournamentSummariesImported++;
        }

        public void OnTournamentSummaryOutdated()
        {
            TournamentSummariesOutdated++;
        }

        public void OnTournamentSummaryDuplicate()
        {
            TournamentSummariesDuplicate++;
        }

        public void OnTournamentSummaryError()
        {
            TournamentSummariesErrors++;
        }

        public void OnOperationChanged()
        {
            CurrentOperationChanged?.Invoke();
        }

        /// <summary>
        /// The empty-delegate initializers keep these events non-null; Changed has no initializer
        /// and is not raised in this class.
        /// </summary>
        public event Action Started = () => { };

        public event Action Stopping = () => { };

        public event Action Stopped = () => { };

        public event Action Completed = () => { };

        public event Action Changed;

        public string CurrentOperationDescription { get; set; }

        /// <summary>
        /// The import helper sets this to true while flushing its final state and clears it
        /// afterwards.
        /// </summary>
        public bool PerformingProgresslessOperation { get; set; }

        public event Action CurrentOperationChanged = () => { };


        /// <summary>
        /// Files done over files expected, for example 3 of 12 gives 25.
        /// </summary>
        public virtual double ProgressPercents => FilesProcessedCount * 100.0 / FilesToImportCount;

        public virtual string ProgressDetails
        {
            get
            {
                // The file count appears only when a total is known, and hands and speed always
                // appear. Duplicates, outdated hands and duplicate files are appended only when
                // nonzero.
                var ret = "";

                if ( FilesToImportCount > 0 )
                    ret += $"{FilesProcessedCount}/{FilesToImportCount} {Properties.MainWindow.Files}, ";

                ret += $"{HandsProcessedCount} {Properties.MainWindow.Hands}, ";
                ret += $"{Speed.Rounded()} {Properties.MainWindow.HandsPerSecond}";

                if ( DuplicatesCount > 0 )
                    ret += $", {DuplicatesCount} {Properties.MainWindow.Duplicates}";

                if ( OutDatedCount > 0 )
                    ret += $", {OutDatedCount} {Properties.MainWindow.OutDated}";

                if ( DuplicateFiles > 0 )
                    ret += $", {DuplicateFiles} {Properties.MainWindow.DuplicateFiles}";

                // Tournament summaries go on a second line, which is shown once any summary
                // counter is nonzero; the imported count is always the first figure on it.
                if ( ( TournamentSummariesImported > 0 ) || ( TournamentSummariesDuplicate > 0 ) || ( TournamentSummariesErrors > 0 ) || ( TournamentSummariesOutdated > 0 ) )
                {
                    ret += $"\n{TournamentSummariesImported} {Properties.MainWindow.TournamentSummariesImported}";

                    if ( TournamentSummariesDuplicate > 0 )
                        ret += $", {TournamentSummariesDuplicate} {Properties.MainWindow.Duplicates}";

                    if ( TournamentSummariesOutdated > 0 )
                        ret += $", {TournamentSummariesOutdated} {Properties.MainWindow.OutDated}";

                    if ( TournamentSummariesErrors > 0 )
                        ret += $", {TournamentSummariesErrors} {Properties.MainWindow.ErrorsImported}";
                }

                return ret;
            }
        }

        public TimeSpan ElapsedTime => Clock.Elapsed;
    }
}
