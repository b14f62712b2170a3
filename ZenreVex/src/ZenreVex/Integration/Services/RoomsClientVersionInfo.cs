/*
 * Data about one started room client process; ToString renders the room, the locale ("default"
 * when null) and the version.
 */
using ZenreVex.Poker;

namespace ZenreVex.Integration.Services
{
	public class RoomsClientVersionInfo
	{
		public Rooms Room;
		public string ProcessName;
		public string Version;
		public string Locale;
		public int ProcessId;

		public override string ToString() {
			return $"{Room}: {Locale ?? "default"}.{Version}";
		}
	}
}
