/*
 * Pairs a process name with its numeric process ID in a mutable struct.
 */
using System;

namespace Common.Services {
	public struct ProcessNamePID {
		public string ProcessName;
		public Int32 ProcessId;
	}
}
