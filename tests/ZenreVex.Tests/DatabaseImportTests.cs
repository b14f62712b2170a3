using System.IO;
using System.Linq;
using System.Threading;
using Common;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Database.Services;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Poker;

namespace ZenreVex.Tests
{
    /// <summary>
    /// Hand-history and summary files imported into the test database (see DatabaseTests) by the
    /// program's auto import and manual import.
    /// </summary>
    public class DatabaseImportTests
    {
        /// <summary>
        /// The test database from nothing, with the memory monitor the program's start registers
        /// for the statistics caches.
        /// </summary>
        internal static void CreateDatabaseFromNothing()
        {
            DatabaseTests.CreateDatabaseFromNothing();
            Workflow.RegisterInstance(new MemoryMonitor(new ImportMemoryLimitPolicy(8000), 20000, LogSessions.Main));
        }

        /// <summary>
        /// A folder with a PokerStars, an 888 and a Winamax hand (the parsing samples); the 888 client
        /// writes a "#Game No" line before each hand.
        /// </summary>
        private static string HandsFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "calsalia-auto-import");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            foreach (string sample in new[] { "PokerStarsCash.txt", "WinamaxCash.txt" })
                File.Copy(Path.Combine("Data", "Parsing", sample), Path.Combine(folder, sample));
            File.WriteAllText(Path.Combine(folder, "PacificCash.txt"), "#Game No : 1000000001\r\n" + File.ReadAllText(Path.Combine("Data", "Parsing", "PacificCash.txt")));
            return folder;
        }

        /// <summary>
        /// A base-stats column of a player as the import wrote it to the players table.
        /// </summary>
        private static int PlayersColumn(string column, string nickname, Rooms room) =>
            $"select {column} from players where nickname = '{nickname}' and room_id = {(int)room}".ExecuteInt();

        [Fact]
        public void FolderOfHandHistoriesIsAutoImportedOnceWithPlayersBaseStatsAndArchived()
        {
            CreateDatabaseFromNothing();
            string folder = HandsFolder();
            Workflow.RegisterInstance(new PlayersBaseStatsRepository());

            new AutoImportHelper().ImportNewHands(folder);

            Assert.Equal(3, "select count(*) from handhistory".ExecuteInt());
            Assert.Equal(3, "select count(distinct room_id) from handhistory".ExecuteInt());
            Assert.Equal(9, "select count(*) from players".ExecuteInt());
            Assert.Equal(1, PlayersColumn("hands", "Alice", Rooms.Pacific));
            Assert.Equal(1, PlayersColumn("pfr_cases", "Alice", Rooms.Pacific));
            Assert.Equal(1, PlayersColumn("vpip_cases", "Alice", Rooms.Pacific));
            Assert.Equal(0, PlayersColumn("vpip_cases", "Bob", Rooms.Winamax));

            // The files change and are read again: their hands are in the database already. The
            // reading left no file open.
            foreach (string file in Directory.GetFiles(folder))
                using (var writer = new StreamWriter(File.Open(file, FileMode.Append, FileAccess.Write, FileShare.None)))
                    writer.Write("\r\n");
            new AutoImportHelper().ImportNewHands(folder);
            Assert.Equal(3, "select count(*) from handhistory".ExecuteInt());

            // Archived, a file's hands are written under the archive folder and the file is gone.
            string archive = Path.Combine(Path.GetTempPath(), "calsalia-archive");
            if (Directory.Exists(archive))
                Directory.Delete(archive, true);
            ConfigAutoImport.I.EnableArchive = true;
            ConfigAutoImport.I.ArchiveDirectory = archive;
            new AutoImportHelper().ArchiveFile(Path.Combine(folder, "PacificCash.txt"), null);
            Assert.False(File.Exists(Path.Combine(folder, "PacificCash.txt")));
            Assert.StartsWith("***** 888poker Hand History for Game 1000000001", File.ReadAllText(Assert.Single(Directory.GetFiles(archive, "*", SearchOption.AllDirectories))));
        }

        [Fact]
        public void HandNobodyIsDealtInIsNotStored()
        {
            CreateDatabaseFromNothing();
            string folder = Path.Combine(Path.GetTempPath(), "calsalia-no-players");
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine("Data", "Parsing", "PokerStarsNobodyDealtIn.txt"), Path.Combine(folder, "PokerStarsNobodyDealtIn.txt"), true);
            Workflow.RegisterInstance(new PlayersBaseStatsRepository());

            new AutoImportHelper().ImportNewHands(folder);

            Assert.Equal(0, "select count(*) from handhistory".ExecuteInt());
        }

        [Fact]
        public void TournamentSummaryFileIsImportedOnce()
        {
            CreateDatabaseFromNothing();
            string file = Path.Combine(Path.GetTempPath(), "TS20210601 T3000000001 No Limit Hold'em $4.60 + $0.40.txt");
            File.Copy(Path.Combine("Data", "Parsing", "PokerStarsSummary.txt"), file, true);
            Workflow.RegisterInstance(new PlayersBaseStatsRepository());

            var summary = new AutoImportHelper().ImportTournamentSummary(file);
            new AutoImportHelper().ImportTournamentSummary(file);

            Assert.Equal(3000000001L, summary.TournamentId);
            Assert.Equal(1, "select count(*) from tournament_summaries".ExecuteInt());
        }

        [Fact]
        public void StoredTournamentSummariesAreBuiltOnceAfterTheImport()
        {
            TournamentSummaryFileIsImportedOnce();
            var unbuiltSummaries = Workflow.Get<UnbuiltTournamentSummariesProvider>();

            Assert.Equal(new[] { 3000000001L }, unbuiltSummaries.GetUnbuiltSummaries().Select(s => s.Data.TournamentId));
            TournamentSummariesImportHelper.ImportSummaries(unbuiltSummaries.GetUnbuiltSummaries(), CancellationToken.None, null);

            Assert.Empty(unbuiltSummaries.GetUnbuiltSummaries());
        }
    }
}
