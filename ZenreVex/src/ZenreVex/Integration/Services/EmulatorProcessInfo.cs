/*
 * Plain holder pairing an emulator with its process name and id.
 */
namespace ZenreVex.Integration.Services
{
	public class EmulatorProcessInfo
	{
		public AndroidEmulators Emulator;
		public string ProcessName;
		public int ProcessId;
	}
}
