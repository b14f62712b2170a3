namespace ZenreVex
{
    public interface IUpdateStartupHandler
    {
        string Version { get; }
        /// <summary>
        /// Runs a step on the first start after an update.
        /// </summary>
        void OnUpdatedFirstRun();
    }
}
