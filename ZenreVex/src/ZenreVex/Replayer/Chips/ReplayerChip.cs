/*
 * Mutable value type pairing a double Value with a FileName string.
 */
namespace ZenreVex.Replayer.Chips
{
    public struct ReplayerChip
    {
        public double Value;
        public string FileName;
    }
}
