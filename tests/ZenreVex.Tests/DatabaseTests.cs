using System.IO;
using System.Linq;
using Common;
using Xunit;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Tests
{
    /// <summary>
    /// Runs against the PostgreSQL on 127.0.0.1:5432 with the program's default server settings
    /// (user postgres and the password ServerConnection carries); ConfigDbServer is pointed at it
    /// as a custom server with a database of its own.
    /// </summary>
    public class DatabaseTests
    {
        private const string TestDatabase = "calsalia_tests";

        private static ServerConnection Server => ConfigDbServer.I.ServerConnection;

        internal static void CreateDatabaseFromNothing()
        {
            ConfigDbServer.I.IsUsingCustomServer = true;
            ConfigDbServer.I.CustomServerConnection = new ServerConnection();
            ConfigDbServer.I.DatabaseName = TestDatabase;
            PgDatabaseHelper.DropDatabase(Server, TestDatabase);

            DatabaseLoader.CreateDatabaseIfNotExists(TestDatabase, Server, null).Wait();
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I;
            DatabaseService.UpdateDatabase();
            UpdateDbHelper.Update();
            LargeObjectsTableHelper.CreateTableIfNotExists();
        }

        [Fact]
        public void DatabaseIsCreatedAndUpdatedFromNothing()
        {
            CreateDatabaseFromNothing();

            Assert.True(DatabaseService.IsBuilt(Server, TestDatabase));
            Assert.Equal(20160521, DatabaseService.GetIntValue("dbversion"));
            Assert.True(DatabaseService.IsDatabaseEmpty());
            Assert.Equal(0, DatabaseService.GetHandsCount());
            Assert.Equal(0, "select count(*) from gamenumbers_import".ExecuteInt());
            Assert.Equal("bytea", "select data_type from information_schema.columns where table_name = 'player_pdi' and column_name = 'winnings_summary'".ExecuteString());

            // A second start finds the database and keeps what it holds.
            DatabaseService.SetValue(DatabaseService.ImportNumberKey, 7);
            DatabaseLoader.CreateDatabaseIfNotExists(TestDatabase, Server, null).Wait();
            UpdateDbHelper.Update();
            Assert.Equal(7, DatabaseService.GetIntValue(DatabaseService.ImportNumberKey));
        }

        [Fact]
        public void UpdatePlayerFunctionInsertsThenUpdatesThePlayersRow()
        {
            CreateDatabaseFromNothing();
            void UpdatePlayer(float vpip, float pfr, int hands) => "select update_player(@room, @nickname, @vpip, @pfr, @hands)".ExecuteNonQuery(
                new Npgsql.NpgsqlParameter("room", (int)Rooms.PokerStars), new Npgsql.NpgsqlParameter("nickname", "Alice"),
                new Npgsql.NpgsqlParameter("vpip", vpip), new Npgsql.NpgsqlParameter("pfr", pfr), new Npgsql.NpgsqlParameter("hands", hands));

            int Column(string column) => $"select {column} from players where nickname = 'Alice' and room_id = 10".ExecuteInt();

            UpdatePlayer(2, 1, 3);
            Assert.Equal((2, 1, 3, 0), (Column("vpip"), Column("pfr"), Column("hands"), Column("vpip_opps")));

            UpdatePlayer(5, 4, 9);
            Assert.Equal(1, "select count(*) from players".ExecuteInt());
            Assert.Equal((5, 4, 9, 0), (Column("vpip"), Column("pfr"), Column("hands"), Column("vpip_opps")));
        }

        [Fact]
        public void ImportedFileCountsAsImportedUntilItChanges()
        {
            CreateDatabaseFromNothing();
            string file = Path.Combine(Path.GetTempPath(), "calsalia-imported-file.txt");
            File.WriteAllText(file, "hand");

            Assert.False(ImportedFilesService.IsFileImportedOrCatch(file, false));
            ImportedFilesService.MarkFileAsImported(file);
            Assert.True(ImportedFilesService.IsFileImportedOrCatch(file, false));

            File.AppendAllText(file, " and another hand");
            Assert.False(ImportedFilesService.IsFileImportedOrCatch(file, false));

            File.Delete(file);
            Assert.False(ImportedFilesService.IsFileImportedOrCatch(file, false));
        }

        [Fact]
        public void ImportedTournamentSummaryInfoLoadsBack()
        {
            CreateDatabaseFromNothing();
            var repository = new TournamentInfoRepository();
            repository.ImportTournamentSummary(new TournamentSummaryParseData
            {
                Room = Rooms.PokerStars, TournamentId = 3123456789, BuyIn = 10, Rake = 1, TotalPlayers = 45, Currency = Currencies.Dollar
            }, out var info);
            repository.Save();

            var loaded = new TournamentInfoRepository();
            loaded.Load();
            var tournament = loaded.Get(3123456789);
            Assert.Equal(10f, tournament.BuyIn);
            Assert.Equal(45, tournament.TotalPlayers);
            Assert.Equal(Rooms.PokerStars, tournament.Room);
        }

        [Fact]
        public void ShortIdWhoseInsertFailedIsStoredWhenAskedAgain()
        {
            CreateDatabaseFromNothing();
            var filterIds = new ZenreVex.Model.FilterIdRepository();
            filterIds.Load();

            // The server loses the database for a moment while the new id is stored.
            ConfigDbServer.I.DatabaseName = TestDatabase + "_gone";
            Assert.ThrowsAny<System.Exception>(() => filterIds.GetShort(1001));
            ConfigDbServer.I.DatabaseName = TestDatabase;

            var shortId = filterIds.GetShort(1001);
            Assert.Equal(1001, new ZenreVex.Model.FilterIdRepository().Load().GetLongId(shortId));
        }

        [Fact]
        public void ImportedPokerStarsTournamentSummaryIsNoLimitHoldemType()
        {
            new TournamentInfoRepository().ImportTournamentSummary(new TournamentSummaryParseData
            {
                Room = Rooms.PokerStars, TournamentId = 3123456790, BuyIn = 10, Rake = 1, TotalPlayers = 45, Currency = Currencies.Dollar
            }, out var info);

            Assert.Equal(Rooms.PokerStars, info.Room);
            Assert.Equal("NL", TournamentType.FromTournamentInfo(info).Game);
        }

        [Fact]
        public void MostActivePlayersStayAsTakenWhenHandsAreAutoImportedBeforeTheyAreRead()
        {
            void AutoImport(string name) => Workflow.EventAggregator.GetEvent<ZenreVex.Import.HandAutoImported>()
                .Publish(HandModels.HandRecord.ParseOrThrow(File.ReadAllText(Path.Combine("Data", "Parsing", name))));
            var repository = new PlayersRepository();
            AutoImport("PacificCash.txt");

            var mostActive = repository.GetMostActivePlayers(3);
            AutoImport("PokerStarsCash.txt");
            AutoImport("PokerStarsThreeBet.txt");
            Assert.All(repository.GetMostActivePlayers(3), p => Assert.Equal(Rooms.PokerStars, p.Player.Room));

            Assert.Equal(3, mostActive.Count());
            Assert.All(mostActive, p => Assert.Equal(Rooms.Pacific, p.Player.Room));
        }
    }
}
