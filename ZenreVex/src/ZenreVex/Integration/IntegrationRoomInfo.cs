/*
 * A per-room integration record. It defaults to not injected, not emulator-based and monitored.
 */
using ZenreVex.Poker;

namespace ZenreVex.Integration
{
    public class IntegrationRoomInfo
    {

        public Rooms Room;
        public string IntegratedProcessName;
        public bool IsInjected = false;
        public bool IsEmulatorIntegration = false;
        public bool IsRoomProcessMonitored = true;
    }
}
