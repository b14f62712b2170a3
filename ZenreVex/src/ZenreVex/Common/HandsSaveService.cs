using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Common;
using HandModels;
using ZenreVex.Database.Interfaces;

namespace ZenreVex.Common
{
    /// <summary>
    /// Writes hand histories as text files: one bundle file per room, day and table (or
    /// tournament), in folders room\yyyy-MM-dd when grouped, and the summaries of the hands'
    /// tournaments into "Summaries" when a summary text provider is given. With
    /// skipDuplicateBundles a hand whose text the bundle already holds is not written again.
    /// </summary>
    public class HandsSaveService
    {
        private const string HandsSeparator = "\r\n\r\n\r\n";

        public HandsSaveResult SaveHands(IEnumerable<HandRecord> hands, string dirOut, CancellationToken cancellationToken = default(CancellationToken),
            ITournamentSummaryTextProvider summaryTextProvider = null, bool groupByFolders = true, bool skipDuplicateBundles = false)
        {
            var result = new HandsSaveResult();
            var tournaments = new HashSet<long>();

            foreach (var bundle in hands.Where(h => h != null).GroupBy(h => GetBundlePath(h, dirOut, groupByFolders)))
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                var existing = skipDuplicateBundles && File.Exists(bundle.Key) ? File.ReadAllText(bundle.Key) : null;
                var texts = bundle.Select(h => h._handHistory.Trim())
                    .Where(text => existing == null || !existing.Contains(text))
                    .ToList();

                foreach (var hand in bundle)
                {
                    var tournamentId = hand.TournamentInfo?.TournamentId;
                    if (hand.Origin.IsTournament && tournamentId.HasValue && tournaments.Add(tournamentId.Value) && summaryTextProvider != null)
                        result.TournamentSummariesSaved += SaveSummary(summaryTextProvider, tournamentId.Value, hand, dirOut) ? 1 : 0;
                }

                if (texts.Count == 0)
                    continue;

                DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(bundle.Key));
                var prefix = File.Exists(bundle.Key) && new FileInfo(bundle.Key).Length > 0 ? HandsSeparator : string.Empty;
                File.AppendAllText(bundle.Key, prefix + string.Join(HandsSeparator, texts));
                result.HandsSaved += texts.Count;
            }

            return result;
        }

        private static bool SaveSummary(ITournamentSummaryTextProvider summaryTextProvider, long tournamentId, HandRecord hand, string dirOut)
        {
            var text = summaryTextProvider.FindSummaryText(tournamentId, hand.GetRoom());
            if (string.IsNullOrEmpty(text))
                return false;

            var dir = dirOut + "\\Summaries";
            DirectoryHelper.CreateIfNotExists(dir);
            File.WriteAllText(dir + "\\" + hand.GetRoom() + " " + tournamentId + ".txt", text);
            return true;
        }

        private static string GetBundlePath(HandRecord hand, string dirOut, bool groupByFolders)
        {
            var table = hand.Origin.IsTournament && hand.TournamentInfo?.TournamentId != null
                ? "T" + hand.TournamentInfo.TournamentId
                : hand.TableName;
            var date = hand.DatePlayed.ToString("yyyy-MM-dd");
            var name = FileHelper.ReplaceRestrictedCharsInFileName(hand.GetRoom() + " " + date + " " + table) + ".txt";
            return groupByFolders
                ? dirOut + "\\" + hand.GetRoom() + "\\" + date + "\\" + name
                : dirOut + "\\" + name;
        }
    }
}
