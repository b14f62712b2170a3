using System.Linq;
using ActionFiltering;
using ZenreVex.Poker;

namespace App.Choices
{
    /// <summary>
    /// Where a hand was played. Rooms whose client runs in an Android emulator (the room processes
    /// of IntegrationProcessRegistry) are mobile: their tables have no desktop window of their own.
    /// </summary>
    public class HandPlatformInfo
    {
        public readonly HandPlatform Platform;

        public HandPlatformInfo(Rooms room)
        {
            Platform = new HandPlatform
            {
                IsMobile = IntegrationProcessRegistry.RoomProcessEntries.Any(e => e.Room == room)
            };
        }
    }
}
