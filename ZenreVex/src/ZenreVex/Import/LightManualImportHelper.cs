/*
 * Runs a manual import that reads hand histories from files or raw strings and parses them in
 * parallel. Hands older than the cutoff, and hands already in the database, are reported and
 * skipped. The remaining hands update per-player base stats and are streamed to a bulk-copy
 * writer. Files recognized as tournament summaries take a separate path with their own duplicate
 * check and writer. Construction marks the stored hand history as inconsistent and creates the
 * writers, so Dispose must run to flush the stats, widen the stored date range, restore
 * consistency, signal stop or completion, and close the writers.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CollectionExtentions = Common.CollectionExtentions;

namespace ZenreVex.Import
{
    public sealed class LightManualImportHelper : IDisposable
    {
        /// <summary>
        /// Both are taken from Workflow when the helper is constructed and are shared by every
        /// import call on it.
        /// </summary>
        private readonly PlayersBaseStatsRepository _playersBaseStats = Workflow.Get<PlayersBaseStatsRepository>();
        private readonly CheckDuplicates _checkDups = Workflow.Get<CheckDuplicates>();


        public CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// Reset at the start of each ImportFrom call and incremented by ImportHands for each newly
        /// written hand; it is the value those calls return.
        /// </summary>
        private int _handsCount;
        /// <summary>
        /// Start at the opposite extremes so the first new hand sets both; Stop ignores them if
        /// they were never moved. These differ from the readonly _minDate cutoff.
        /// </summary>
        private DateTime _mindate =DateTime.MaxValue;
        private DateTime _maxdate =DateTime.MinValue;

        private readonly LightImportObserver _observer;
        /// <summary>
        /// Cutoff: hands played before it, and summaries that started before it, are counted as
        /// outdated instead of saved.
        /// </summary>
        private readonly DateTime _minDate;
        /// <summary>
        /// Passed to both writers and stamped on every row they write.
        /// </summary>
        private readonly int      _lastImportNmb;

        private SaveHandLightServiceCopyIn     _saveLightService;
        private SaveTournamentSummaryCopyIn    _saveSummaryService;
        private TournamentSummaryDuplicatesService _tournamentSummaryDuplCheck;

        public LightManualImportHelper( LightImportObserver observer, CancellationToken cancellationToken, DateTime minDatePlayed, int lastImportNmb = 0 )
        {
            CancellationToken = cancellationToken;
            _observer = observer;
            _minDate = minDatePlayed;
            _lastImportNmb = lastImportNmb;
            Init();
        }

        private void Init()
        {
            // Cleared before any row is written; Stop sets it back to true after the run.
            DatabaseService.IsHandHistoryConstistent = false;
            _saveLightService   = new SaveHandLightServiceCopyIn(_lastImportNmb);
            _saveSummaryService = new SaveTournamentSummaryCopyIn(_lastImportNmb);
            _tournamentSummaryDuplCheck = new TournamentSummaryDuplicatesService();
            _checkDups.Reset();
        }

        public int ImportFromFiles( IEnumerable<string> files )
        {
            _handsCount = 0;

            var tournamentSummariesCount = 0;
            try
            {
                foreach ( var file in files )
                {
                    if ( CancellationToken.IsCancellationRequested )
                        break;

                    // A file already recorded as imported is only counted as a duplicate file and
                    // is not read.
                    if ( ImportedFilesService.IsFileImportedOrCatch( file, false ) )
                    {
                        _observer.OnDuplicateFile();
                    }
                    else
                    {
                        var parsedHandsCount = 0;

                        // XML files are read with the iPoker reader, and every hand in them is
                        // parsed as an iPoker hand.
                        if ( file.IsInXmlFormat() )
                        {
                            parsedHandsCount = ImportHands( HandsFromFilesProvider.GetHhFromIpokerFile( file ).NotNull().AsParallel().WithCancellation( CancellationToken ).
                                    Select( h => ParseLightHelper.ParseLightOrCatch( h, Rooms.IPoker ) ).NotNull() );
                        }
                        else // not xml
                        {
                            var importedAsSummary = false;

                            // A summary file name alone is not enough: if parsing the text returns
                            // null, the file is read as hand histories instead.
                            if ( TournamentSummaryParseHelper.IsTournamentSummary( file.GetJustFileName() ) )
                            {
                                var summaryText = File.ReadAllText( file ).Trim();
                                var parseData = TournamentSummaryParseHelper.ParseOrCatch( summaryText );
                                if ( parseData != null )
                                {
                                    // Counted only when the summary is actually written, not when
                                    // it is a duplicate, outdated or failed.
                                    tournamentSummariesCount += ImportTournamentSummary( summaryText, parseData ) ? 1 : 0;
                                    importedAsSummary = true;
                                }
                            }

                            if ( !importedAsSummary )
                            {
                                using ( var hhEnumerator = new HhFromFileEnumerator( file ) )
                                {
                                    try
                                    {
                                        parsedHandsCount = ImportHands( hhEnumerator.ToHhStrokesEnumeration().NotNull().AsParallel().WithCancellation( CancellationToken ).
                                                Select( h => ParseLightHelper.ParseLightOrCatch( h.Hh, h.Strokes ) ).NotNull() );
                                    }
                                    catch ( OperationCanceledException )
                                    {
                                        // Cancellation during parallel parsing leaves the file
                                        // loop before OnFileProcessed, so the file is neither
                                        // counted nor marked.
                                        break;
                                    }
                                }
                            }
                        }

                        _observer.OnFileProcessed( file );

                        // ImportHands returns the number of outdated hands, not new ones. A file
                        // is therefore marked imported only when none of its hands fell before the
                        // cutoff and the run wasn't cancelled; 40 hands with 3 outdated leave it
                        // unmarked. Summary files keep the count at 0.
                        if ( parsedHandsCount == 0 && !CancellationToken.IsCancellationRequested )
                            ImportedFilesService.MarkFileAsImported( file );
                    }
                }
            }
            catch ( OperationCanceledException ) { }
            finally
            {
                // Runs in finally, so summaries written before a cancellation are still added to
                // the provider's count.
                if ( tournamentSummariesCount > 0 )
                    Workflow.Get<UnbuiltTournamentSummariesProvider>().IncrementSummariesCount( tournamentSummariesCount );
            }
            return _handsCount;
        }

        /// <summary>
        /// Strings are parsed without a room argument. Cancellation ends the call quietly, and the
        /// return value is the number of new hands written.
        /// </summary>
        public int ImportFromHandHistory( IEnumerable<string> handhistories )
        {
            _handsCount = 0;

            try
            {
                ImportHands(
                        handhistories.AsParallel().WithCancellation( CancellationToken ).Select( h => ParseLightHelper.ParseLightOrCatch( h ) ).NotNull() );
            }
            catch ( OperationCanceledException ) { }
            return _handsCount;
        }

        /// <summary>
        /// The enumerator is driven by hand, so an exception thrown by MoveNext on the parallel
        /// query, or while handling one hand, is caught inside the loop and reported. Returns the
        /// number of outdated hands.
        /// </summary>
        public int ImportHands( IEnumerable<HandLightParseResult> hands )
        {
            var outdateds = 0;

            var hands2import = hands.GetEnumerator();
            HandLightParseResult currentHand = null;
            while ( true )
            {
                try
                {
                    // Cancellation is checked before each hand is pulled.
                    if ( CancellationToken.IsCancellationRequested || !hands2import.MoveNext() )
                        break;
                    currentHand = hands2import.Current;

                    // A hand with no DatePlayed compares false here, so it is never treated as
                    // outdated.
                    if ( currentHand.DatePlayed < _minDate )
                    {
                        outdateds++;
                        _observer.OnOutdatedHand( currentHand );
                        continue;
                    }

                    // Only hands whose room and game number are not yet in the database update
                    // player stats and get written.
                    if ( !_checkDups.DoesHandsExistsInDb( currentHand.Room, currentHand.GameNumber ) )
                    {
                        // Every player entry of the hand adds to that player's base stats in the
                        // repository; Stop flushes them.
                        CollectionExtentions.ForEach( currentHand.PlayersParseData, h=>
                                                                        _playersBaseStats.UpdateBaseStats( h.Nickname, currentHand.Room, h.DidVpip, h.DidPfr, h.HadVpipOpp, h.DidLimp, h.HadLimpOpp )
                                                     );

                        _saveLightService.Write( currentHand );
                        _observer.OnHandImported( currentHand );
                        _handsCount++;

                        // Tracks the date range of newly written hands only, so that Stop can
                        // widen the database's stored range.
                        if ( currentHand.DatePlayed < _mindate )
                            _mindate = currentHand.DatePlayed??DateTime.Now;
                        if ( currentHand.DatePlayed > _maxdate )
                            _maxdate = currentHand.DatePlayed??DateTime.Now;
                    }
                    else
                    {
                        _observer.OnDuplicate( currentHand );
                    }
                }
                catch ( OperationCanceledException ) { }
                catch ( AggregateException ae )
                {
                    // Parallel parsing wraps failures in an AggregateException, and each inner
                    // exception is reported as its own error.
                    foreach ( var e in ae.InnerExceptions )
                    {
                        // A parsing exception carries its own hand text; any other exception
                        // reports the current hand and is logged.
                        if ( e is HandParsingException parsingException )
                            _observer.OnError( parsingException.Hh );
                        else
                        {
                            _observer.OnError( currentHand?.HH.ToString() );
                            LogSessions.Import.LogExceptionUnique( "in ImportHelper.ImportLightHands", e );
                        }
                    }
                }
                catch ( HandParsingException hpe )
                {
                    _observer.OnError( hpe.Hh );
                }
                catch ( Exception ex )
                {
                    _observer.OnError( currentHand?.HH.ToString() );
                    LogSessions.Import.LogExceptionUnique( "in ImportHelper.ImportLightHands", ex );
                }
            }

            return outdateds;
        }

        /// <summary>
        /// Checks for a duplicate first, then the cutoff, and then writes. Returns true only when
        /// the summary was written; any exception counts as a summary error and returns false.
        /// </summary>
        public bool ImportTournamentSummary(string summaryText, TournamentSummaryParseData parseData)
        {
            try
            {
                if (_tournamentSummaryDuplCheck.IsImported(parseData.TournamentId, parseData.Room))
                {
                    _observer.OnTournamentSummaryDuplicate();
                }
                else
                {
                    if ( parseData.StartDate < _minDate )
                    {
                        _observer.OnTournamentSummaryOutdated();
                    }
                    else
                    {
                        _saveSummaryService.Write( new TournamentSummarySaveData { ParseData = parseData, SummaryText = summaryText } );
                        _observer.OnTournamentSummaryImported();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                _observer.OnTournamentSummaryError();
                LogSessions.Import.LogExceptionUnique( "in LightManualImportHelper.ImportTournamentSummary", e );
            }

            return false;
        }

        private void Stop()
        {
            // Marks the following flush as an operation without progress until OnOperationChanged
            // is raised.
            _observer.PerformingProgresslessOperation = true;
            _playersBaseStats.FlushChanges();

            // The stored range only ever grows: the maximum moves only when a new hand is later,
            // and the minimum only when one is earlier.
            if (_maxdate != DateTime.MinValue && DatabaseService.MaxDatePlayed < _maxdate)
                DatabaseService.MaxDatePlayed = _maxdate;
            if ( _mindate != DateTime.MaxValue &&DatabaseService.MinDatePlayed > _mindate )
                DatabaseService.MinDatePlayed = _mindate;
            DatabaseService.IsHandHistoryConstistent = true;
            _observer.PerformingProgresslessOperation = false;
            _observer.OnOperationChanged();

            // The token decides whether the observer hears stopped or completed.
            if ( CancellationToken.IsCancellationRequested )
                _observer.OnStopped();
            else
                _observer.OnCompleted();
  

            // The writers are disposed last, after the observer has been notified.
            _saveLightService.Dispose();
            _saveSummaryService.Dispose();

        }

        public void Dispose()
        {
            Stop();
        }
    }
}
