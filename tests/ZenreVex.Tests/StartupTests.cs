using Common;
using Xunit;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.Tests
{
    public class StartupTests
    {
        [Fact]
        public void LoaderLogsTheDefaultGameTypesIncludingShortDeck()
        {
            JsonHelper.Serialize(ConfigDbServer.I);
            string json = JsonHelper.Serialize(ConfigGameTypes.I);

            Assert.Contains("Short Deck Cash", json);
        }

        /// <summary>ConfigViewModel needs WPF; its colour-marker page is built as it builds it.</summary>
        [Fact]
        public void SettingsBuildTheColourMarkersPage()
        {
            var page = new ConfigColorMarkersViewModel(ConfigColorMarkers.I, true);

            Assert.NotEmpty(page.ColorMarkers.Items);
            Assert.Equal(ConfigColorMarkers.I.ColorMarkers.Count, page.ColorMarkers.Items.Count);
        }
    }
}
