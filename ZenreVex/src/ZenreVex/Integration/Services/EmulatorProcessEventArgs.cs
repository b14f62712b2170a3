/*
 * Event data for an emulator process start or stop; ToAndroidEmulatorPID keeps the emulator and
 * process id and drops the name.
 */
using ActionFiltering;

namespace ZenreVex.Integration.Services
{
	public class EmulatorProcessEventArgs
	{
		public AndroidEmulators Emulator;
		public int ProcessId;
		public string ProcessName;

		public AndroidEmulatorPID ToAndroidEmulatorPID()
		{
			var pid = new AndroidEmulatorPID();
			pid.Emulator = Emulator;
			pid.ProcessId = ProcessId;
			return pid;
		}
	}
}
