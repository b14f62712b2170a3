using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// Published when a manual import has finished or was stopped.
    /// </summary>
    public class ManualImportStopped : CompositePresentationEvent<object>
    {
    }
}
