/*
 * Moves hand-history and tournament-summary files into an archive directory, with both methods
 * holding one shared lock so archiving on one instance runs one call at a time. ArchiveFile moves
 * a summary file, recognised by its name, to a Summaries folder dated from its content. Any other
 * file has its parsed hands saved through HandsSaveService, and the source is deleted once any
 * hand was saved. Archive does the same for a whole directory of hand files, excluding temp data.
 */
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Helpers;
using HandModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static Common.FileHelper;
using static Common.Workflow;
using static ZenreVex.Common.LogSessions;
using static ZenreVex.Import.HandsFromFilesProvider;

namespace ZenreVex.Import
{
    public class ArchiveService
    {
        private readonly object lockObj = new object();

        /// <summary>
        /// The true argument turns any call to this method into a compile error.
        /// </summary>
        [Obsolete("Не архивирует турнирные итоги начиная с 3.2.1", true)]
        public void Archive(string directoryToGetHands, string dirOut)
        {
            lock (lockObj)
            {
                LogSessions.AutoImport.EnterMethod("Archive " + directoryToGetHands + " -> " + dirOut);
                if (Directory.Exists(directoryToGetHands))
                {
                    IEnumerable<HandRecord> hands = GetHandsExludingTempData(directoryToGetHands);
                    var result = Get<HandsSaveService>().SaveHands(hands: hands, dirOut: dirOut, skipDuplicateBundles: true);
                    LogSessions.AutoImport.LogMessage($"{result.HandsSaved} hands saved");

                    // Only files that yield at least one hand are deleted; files with no parsed
                    // hands stay in the source directory.
                    List<string> toDelete = GetHhFilesExcludingTempData(directoryToGetHands)
                        .Where(h => GetHandsFromFile(h).Any())
                        .ToList();

                    LogSessions.AutoImport.LogMessage($"{toDelete.Count} files archived from {directoryToGetHands} to {dirOut}");
                    foreach (var file in toDelete)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch (Exception e)
                        {
                            LogSessions.AutoImport.LogException("Can't remove file while archiving: " + file, e);
                        }
                    }
                }

                LogSessions.AutoImport.LeaveMethod("Archive " + directoryToGetHands + " -> " + dirOut);
            }
        }

        /// <summary>
        /// fs is an optional stream the caller holds on filePath and is closed just before the move
        /// or delete. toLog switches only the enter, result and leave messages; exceptions are
        /// logged either way.
        /// </summary>
        public void ArchiveFile(string filePath, string dirOut, FileStream fs, bool toLog = true)
        {
            lock (lockObj)
            {
                if (toLog) LogSessions.AutoImport.EnterMethod("ArchiveFile " + filePath + " -> " + dirOut);
                try
                {
                    if (File.Exists(filePath))
                    {
                        if (TournamentSummaryParseHelper.IsTournamentSummary(GetJustFileName(filePath)))
                        {
                            try
                            {
                                DateTime? date = TournamentSummaryParseHelper.ParseDateTime(File.ReadAllText(filePath));
                                // Without a parsed date the file lands directly in Summaries; with
                                // one it goes under year, month and day folders named by unpadded
                                // numbers, so month three becomes "3", not "03".
                                string newPath = !date.HasValue
                                    ? dirOut + "\\Summaries\\" + Path.GetFileName(filePath)
                                    : string.Format("{0}\\Summaries\\{1}\\{2}\\{3}\\{4}", dirOut, date.Value.Year, date.Value.Month, date.Value.Day, Path.GetFileName(filePath));
                                // Closing the caller's stream first releases its handle so it
                                // cannot block the move.
                                fs?.Close();

                                // An earlier file at the target is removed first, since File.Move
                                // throws when the destination exists.
                                RemoveIfExists(newPath);
                                File.Move(filePath, CreateDirectory(newPath));
                                return;
                            }
                            catch (Exception e)
                            {
                                // A failure in reading, parsing or moving leaves the summary in
                                // place; the return still runs the outer finally.
                                LogSessions.AutoImport.LogException("Failed to archive tournament summary file " + filePath, e);
                                return;
                            }
                        }

                        var hands = GetHandsFromFile(filePath);
                        var result = Get<HandsSaveService>().SaveHands(hands: hands, dirOut: dirOut, skipDuplicateBundles: true);
                        if (toLog) LogSessions.AutoImport.LogMessage($"{result.HandsSaved} hands saved");

                        // With no hands saved the source file is kept rather than deleted.
                        if (result.HandsSaved > 0)
                        {
                            try
                            {
                                fs?.Close();
                                File.Delete(filePath);
                            }
                            catch (Exception e)
                            {
                                LogSessions.AutoImport.LogException("Can't remove file while archiving: " + filePath, e);
                            }
                        }
                    }
                }
                finally
                {
                    if (toLog) LogSessions.AutoImport.LeaveMethod("ArchiveFile " + filePath + " -> " + dirOut);
                }
            }
        }
    }
}
