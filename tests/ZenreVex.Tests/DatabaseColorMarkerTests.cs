using System.Linq;
using Common;
using Xunit;
using ZenreVex.Database;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Tests
{
    public class DatabaseColorMarkerTests
    {
        [Fact]
        public void PlayerWithoutOwnMarkerGetsRegOrFishMarkerByBaseStats()
        {
            var baseStats = new PlayersBaseStatsRepository();
            baseStats.Players["Reg1".ToNicknameRoom(Rooms.PokerStars).ToStr()] = new Player
            {
                Nickname = "Reg1", Room = Rooms.PokerStars,
                BaseStats = new BaseStats { Hands = 200, VpipOpps = 200, VpipCases = 40, PfrCases = 34, LimpOpps = 100, LimpCases = 1 }
            };
            Workflow.RegisterInstance(baseStats);
            var provider = new ColorMarkersProvider(new ColorMarkersRepository(), new AliasColorMarkersRepository(), new RegHelper());

            var reg = provider.GetMarker("Reg1".ToNicknameRoom(Rooms.PokerStars), null);
            var unknown = provider.GetMarker("Unknown".ToNicknameRoom(Rooms.PokerStars), null);

            Assert.True(reg.IsAutomated);
            Assert.True(reg.ColorMarker.IsReg);
            Assert.False(unknown.ColorMarker.IsReg);
        }

        [Fact]
        public void MarkerChosenForPlayerLoadsBackAfterRestart()
        {
            var player = "Marked1".ToNicknameRoom(Rooms.PokerStars);
            Workflow.RegisterInstance(new PlayersBaseStatsRepository());
            var provider = new ColorMarkersProvider(new ColorMarkersRepository(), new AliasColorMarkersRepository(), new RegHelper());
            ColorMarker fish = ConfigColorMarkers.I.ColorMarkers.First(m => !m.IsReg);
            provider.SetMarker(player, fish);

            var repository = new ColorMarkersRepository();
            repository.LoadAll();
            var loaded = new ColorMarkersProvider(repository, new AliasColorMarkersRepository(), new RegHelper()).GetMarker(player, null);

            Assert.False(loaded.IsAutomated);
            Assert.Equal(fish.Id, loaded.ColorMarker.Id);
        }
    }
}
