using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Registers the shared services of ZenreVex.Common at start-up: the service that writes
    /// exported hands to files.
    /// </summary>
    public class CommonModule
    {
        public void Initialize()
        {
            Workflow.RegisterInstance(new HandsSaveService());
        }
    }
}
