using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Common;
using Common.CompositeEvents;
using dalbeRel;
using UpToYou.Client;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.NewsFeed;
using ZenreVex.Poker;
using ZenreVex.Updater;

namespace ZenreVex.Tests
{
    public class ShellTests
    {
        [Fact]
        public void ConfigSingletonSavesLoadsBackAndPublishesSingletonChanged()
        {
            ConfigHudGeneral published = null;
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigHudGeneral>>().Subscribe(h => published = h);

            var config = new ConfigHudGeneral { DisablePopups = true, HudAreaGapX = 7 };
            config.Save();

            Assert.Same(config, published);
            var loaded = new ConfigHudGeneral().Load();
            Assert.True(loaded.DisablePopups);
            Assert.Equal(7, loaded.HudAreaGapX);
        }

        [Fact]
        public void NotesIconShowdownOnlyOptionTurnedOffStaysOffAfterSaveAndLoad()
        {
            new ConfigNotesIcon { ToShowOnlyWithShowdown = false }.Save();

            Assert.False(new ConfigNotesIcon().Load().ToShowOnlyWithShowdown);
        }

        [Fact]
        public void FirstRunMigrationRunsOnceAndIsRecorded()
        {
            var update = new CountingUpdate("9.9.9." + Guid.NewGuid().ToString("N"));

            UpdateFirstRunner.Run(update);
            UpdateFirstRunner.Run(update);

            Assert.Equal(1, update.Runs);
            Assert.True(new ConfigUpdates().Load().IsRunned(update.Version));
        }

        [Fact]
        public void DynamicMessageParserReadsHandStartActionsAndDeal()
        {
            const char s1 = '\x001f', s2 = '\x001e', s3 = '\x001d';
            long game = 7000000000L + new Random().Next(1000000);

            var start = (StartHandMessageData)DynamicMessageParser.Parse(
                string.Join(s1.ToString(), "StartHand", game.ToString(), "4242", "0.5", "1", "0", "6",
                    string.Join(s2.ToString(),
                        string.Join(s3.ToString(), "0", "Alice", "100.5", "3", "1"),
                        string.Join(s3.ToString(), "1", "EmptySeat"),
                        string.Join(s3.ToString(), "2", "Bob", "80", "4", "0"))),
                SideSoftware.WPNTools);
            var raise = (ActionMessageData)DynamicMessageParser.Parse(
                string.Join(s1.ToString(), "Action", game.ToString(), "Alice", "4", "2.5"), SideSoftware.WPNTools);
            var fold = (ActionMessageData)DynamicMessageParser.Parse(
                string.Join(s1.ToString(), "Action", game.ToString(), "Bob", "1"), SideSoftware.WPNTools);
            var flop = (DealMessageData)DynamicMessageParser.Parse(
                string.Join(s1.ToString(), "Deal", game.ToString(), "1", "10h", "Jd", "2c"), SideSoftware.WPNTools);

            Assert.Equal(new IntPtr(4242), start.TableHwnd);
            Assert.Equal(1, start.BBAmount);
            Assert.Equal(new[] { "Alice", "Bob" }, start.Players.Select(p => p.Nickname));
            Assert.Equal(1, start.Players[0].SeatNmb);
            Assert.Equal(100.5, start.Players[0].InitialStacksize);
            Assert.False(start.Players[0].IsSittingOut);
            Assert.True(start.Players[1].IsSittingOut);

            Assert.Equal(ActionTypes.Raise, raise.ActionType);
            Assert.Equal(2.5, raise.BetAmount);
            Assert.Equal(start.TableHwnd, raise.TableHwnd);
            Assert.Equal(ActionTypes.Fold, fold.ActionType);

            Assert.Equal(Streets.Flop, flop.Street);
            Assert.Equal(3, flop.NewBoardCards.Count);
            Assert.Equal(start.TableHwnd, flop.TableHwnd);
        }

        [Fact]
        public void StartupUpdateCheckAgainstAnEmptyHostInstallsNothing()
        {
            string hostFolder = Path.Combine(Path.GetTempPath(), "empty-host-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(hostFolder);
            using (var host = new UpdateHost.FilesHost(hostFolder, FreePort()))
            {
                ConfigUpdates.Instance.FilesHostUrl = host.Url;
                var filesBefore = Directory.GetFiles(Environment.CurrentDirectory, "*", SearchOption.AllDirectories).Length;

                var context = UpdateModule.CheckStartupUpdate();

                Assert.Empty(context.AllUpdates);
                Assert.Empty(context.FindRequiredStartupUpdates());
                Assert.False(CheckForUpdatesModule.IsUpdateRunnerQueued());
                Assert.Equal(filesBefore, Directory.GetFiles(Environment.CurrentDirectory, "*", SearchOption.AllDirectories).Length);
            }
        }

        [Fact]
        public void SettingsPageSavesOnlyWhenEdited()
        {
            var page = new ConfigStatsBuildingViewModel(new ConfigStatsBuilding().Load());

            Assert.False(page.SaveIfChanged());

            page.MaxBreakDuringSessionMin = page.MaxBreakDuringSessionMin + 15;
            Assert.True(page.SaveIfChanged());

            Assert.Equal(page.MaxBreakDuringSessionMin, new ConfigStatsBuilding().Load().MaxBreakDuringSessionMin);
            Assert.False(page.SaveIfChanged());
        }

        [Fact]
        public void NewsFeedLoadsNewsNewestFirstAndCountsUnviewed()
        {
            string hostFolder = Path.Combine(Path.GetTempPath(), "news-host-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(hostFolder);
            File.WriteAllText(Path.Combine(hostFolder, $"news-{(int)ConfigLanguage.Instance.Language}.json"),
                "{\"News\":[{\"Id\":5,\"Title\":\"Old\",\"Date\":\"2026-01-01T00:00:00\"},{\"Id\":7,\"Title\":\"New\",\"Date\":\"2026-02-01T00:00:00\"}]}");
            using (var host = new NewsFeedHost.NewsHost(hostFolder, FreePort()))
            {
                ConfigNewsFeed.Instance.Url = host.Url;
                ConfigNewsFeed.Instance.LastViewedNewsId = 5;
                var newsFeed = new NewsFeedViewModel();

                newsFeed.LoadAsync().Wait();
                newsFeed.Dispose();

                Assert.Equal(new[] { "New", "Old" }, newsFeed.News.Select(n => n.Title));
                Assert.Equal(1, newsFeed.UnviewedCount);
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private class CountingUpdate : IUpdateStartupHandler
        {
            public CountingUpdate(string version)
            {
                Version = version;
            }

            public string Version { get; }

            public int Runs { get; private set; }

            public void OnUpdatedFirstRun() => Runs++;
        }
    }
}
