namespace HandFrameBuilding
{
    /// <summary>
    /// When a ScreenLogBuffer writes its entries out, to which file, and whether zipped.
    /// </summary>
    public interface IFlushPolicy
    {
        bool ShouldFlush(ScreenLogBuffer log);

        string BuildFileName(ScreenLogBuffer log);

        /// <summary>
        /// True when the buffer is written zipped.
        /// </summary>
        bool IsEnabled { get; }
    }
}
