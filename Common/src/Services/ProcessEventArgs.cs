/*
 * Carries a process name and id, which ToString formats as "name (id)".
 */
using System;

namespace Common.Services
{
	public class ProcessEventArgs : EventArgs
	{
		public string ProcessName;
		public int ProcessId;

		public override string ToString()
		{
			return $"{ProcessName} ({ProcessId})";
		}
	}
}
