using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// Published when a manual import starts; the auto import stops until ManualImportStopped.
    /// </summary>
    public class ManualImportStarted : CompositePresentationEvent<object>
    {
    }
}
