/*
 * Exports hand records, and any tournament summaries the save service writes, to a folder the user
 * picks. The dialog path shows a progress window, runs the blocking Export on a background task
 * through ExportAsync, and reports the saved counts in a message box. Closing the progress window
 * cancels the export through the shared cancelTokenSource field, which each dialog export replaces
 * with a new one. Export can also be called directly with a caller's own token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Database.Interfaces;
using ZenreVex.Properties;
using HandModels;

namespace ZenreVex.Database
{
    public class ExportHandsHelper
    {
        /// <summary>
        /// Created for each dialog export and disposed when it finishes; the window's Closed
        /// handler reads it to request cancellation.
        /// </summary>
        private CancellationTokenSource cancelTokenSource;

        /// <summary>
        /// exports tournament summaries too
        /// </summary>
        public async Task ExportWithDialog(IEnumerable<int> handsIds, ITournamentSummaryTextProvider iTournamentSummaryTextProvider,
            bool groupByFolders = true)
        {
            // Turns the ids into hand records and passes them, with the same options, to the
            // overload below.
            await ExportWithDialog(HandsFromDatabaseProvider.ToHandsFromDatabase(handsIds),
                iTournamentSummaryTextProvider, groupByFolders);
        }

        /// <summary>
        /// exports tournament summaries too
        /// </summary>
        public async Task ExportWithDialog(IEnumerable<HandRecord> hands, ITournamentSummaryTextProvider iTournamentSummaryTextProvider,
            bool groupByFolders = true)
        {
            var dir = Workflow.Get<IFileDialogs>().ChooseDirectory();
            // A null result means the user dismissed the folder dialog, so nothing is exported.
            if (dir != null)
            {
                try
                {
                    var window = new ExportProgressWindow().SetOpenInCenterMouse();
                    window.Show();

                    cancelTokenSource = new CancellationTokenSource();

                    // Subscribed after the token source exists, so a user closing the window
                    // cancels the running export.
                    window.Closed += WindowOnClosed;
                    HandsSaveResult result;
                    try
                    {
                        result = await ExportAsync(hands, dir, cancelTokenSource.Token, iTournamentSummaryTextProvider, groupByFolders);
                    }
                    finally
                    {
                        cancelTokenSource?.Dispose();

                        // Unsubscribed before Close, so closing the window at the end does not
                        // call Cancel on the source already disposed above, which would throw
                        // ObjectDisposedException.
                        window.Closed -= WindowOnClosed;
                        window.Close();
                    }

                    // The summaries sentence is appended only when at least one summary was saved;
                    // a null interpolation adds nothing.
                    Workflow.Get<IMessageDialogService>().ShowOkDialog(
                        $"{result.HandsSaved} {Properties.Poker.HandsExported}!" +
                        $"{(result.TournamentSummariesSaved > 0 ? $" {result.TournamentSummariesSaved} {Properties.Poker.TournamentSummariesExported}!" : null)}");

                    window = null;
                }
                catch (Exception)
                {
                }
            }
        }

        private void WindowOnClosed(object sender, EventArgs e)
        {
            cancelTokenSource?.Cancel();
        }

        public async Task<HandsSaveResult> ExportAsync(IEnumerable<HandRecord> hands, string dir, CancellationToken cancellationToken, ITournamentSummaryTextProvider iTournamentSummaryTextProvider, bool groupByFolders = true)
        {
            // Runs the synchronous Export on a thread pool task, so the UI thread stays free while
            // the progress window is shown.
            return await Task.Factory.StartNew(() =>
            {
                return Export(hands, dir, cancellationToken, iTournamentSummaryTextProvider, groupByFolders);
            });
        }

        public HandsSaveResult Export(IEnumerable<HandRecord> hands, string directory, CancellationToken cancellationToken, ITournamentSummaryTextProvider iTournamentSummaryTextProvider, bool groupByFolder = true)
        {
            try
            {
                DirectoryHelper.CreateIfNotExists(directory);
                // The directory must exist before saving; the service receives the token and the
                // folder-grouping choice.
                return Workflow.Get<HandsSaveService>().SaveHands(hands, directory, cancellationToken, iTournamentSummaryTextProvider, groupByFolder);
            }
            catch (Exception exc)
            {
                // Logs the failure, then rethrows it so callers still see the exception.
                LogSessions.Main.LogExceptionUnique($"in {nameof(ExportHandsHelper)}.{nameof(Export)}", exc);
                throw;
            }
        }
    }
}
