namespace ZenreVex.Integration
{
    /// <summary>
    /// A running Android emulator: which one and its process id.
    /// </summary>
    public struct AndroidEmulatorPID
    {
        public AndroidEmulators Emulator;
        public int ProcessId;
    }
}
