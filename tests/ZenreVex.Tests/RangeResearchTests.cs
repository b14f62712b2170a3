using System.IO;
using System.Linq;
using System.Threading;
using Common;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.RangeResearch;

namespace ZenreVex.Tests
{
    /// <summary>
    /// A range research report built by RangeReportBuilder over hands auto-imported into the test
    /// database (set up as in DatabaseImportTests).
    /// </summary>
    public class RangeResearchTests
    {
        /// <summary>
        /// The test database with two PokerStars hands of Alice, Bob and Carol auto-imported.
        /// </summary>
        private static void ImportTwoHands()
        {
            DatabaseImportTests.CreateDatabaseFromNothing();
            // At start the program loads the players of the (here empty) database; Load itself
            // reports to Telemetry, which reads WPF screen sizes, so the test marks it done.
            Workflow.RegisterInstance(new PlayersBaseStatsRepository { IsLoaded = true });
            Workflow.RegisterInstance<IRangeResearchDbService>(new RangeResearchDbServiceOnlyPlayers());
            string folder = Path.Combine(Path.GetTempPath(), "calsalia-range-research");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine("Data", "Parsing", "PokerStarsCash.txt"), Path.Combine(folder, "PokerStarsCash.txt"));
            File.Copy(Path.Combine("Data", "Replayer", "PokerStarsAllIn.txt"), Path.Combine(folder, "PokerStarsAllIn.txt"));
            // The process-wide set of auto-imported hands belongs to the databases the tests drop:
            // emptied before and after, the other tests' hands and these do not shadow each other.
            AutoImportHelper.AutoImportedHands.Clear();
            new AutoImportHelper().ImportNewHands(folder);
            AutoImportHelper.AutoImportedHands.Clear();
        }

        [Fact]
        public void RangeReportFindsThePlayersItsVpipRangeHitsAmongImportedHands()
        {
            ImportTwoHands();

            // Alice raised and Carol called in both hands; Bob folded his small blind twice.
            var report = new RangeReport { Id = 1, GameTypeOptionId = 1, BaseStatsRange = new BaseStatsRange { VpipRange = new Common.Range(50, 100) } };
            var data = new RangeReportBuilder(null).BuildReport(report, CancellationToken.None);

            Assert.Equal(2, DatabaseService.GetHandsCount());
            Assert.Equal(new[] { "Alice", "Carol" }, data.FoundPlayers.Select(p => p.Nickname).OrderBy(n => n));
        }

        [Fact]
        public void RangeReportWithColorMarkerFindsOnlyThePlayersMarkedWithIt()
        {
            ImportTwoHands();
            var markers = new ColorMarkersProvider(new ColorMarkersRepository(), new AliasColorMarkersRepository(), new RegHelper());
            Workflow.RegisterInstance<IColorMarkersProvider>(markers);
            ColorMarker fish = ConfigColorMarkers.I.ColorMarkers.First(m => !m.IsReg);
            markers.SetMarker("Carol".ToNicknameRoom(Rooms.PokerStars), fish);
            markers.SetMarker("Bob".ToNicknameRoom(Rooms.PokerStars), ConfigColorMarkers.I.ColorMarkers.First(m => m.IsReg));

            var report = new RangeReport { Id = 2, GameTypeOptionId = 1, ColorMarkerId = fish.Id };
            var data = new RangeReportBuilder(null).BuildReport(report, CancellationToken.None);

            Assert.Equal("Carol", data.FoundPlayers.Single().Nickname);
        }
    }
}
