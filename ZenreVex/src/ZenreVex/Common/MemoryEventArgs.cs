namespace ZenreVex.Common
{
    /// <summary>
    /// The memory figures, in megabytes, at which the limit was found reached.
    /// </summary>
    public class MemoryEventArgs
    {
        public float AvailableMemoryMb { get; }
        public float UsedMemoryMb { get; }

        public MemoryEventArgs(float availableMemoryMb, float usedMemoryMb)
        {
            AvailableMemoryMb = availableMemoryMb;
            UsedMemoryMb = usedMemoryMb;
        }
    }
}
