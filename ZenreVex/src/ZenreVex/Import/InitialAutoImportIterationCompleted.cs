using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// Published when the auto import's first pass is over, with the number of fresh hands it imported.
    /// </summary>
    public class InitialAutoImportIterationCompleted : CompositePresentationEvent<int>
    {
    }
}
