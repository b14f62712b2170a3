using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Registers the shared services of ZenreVex.Common at start-up: the service that writes
    /// exported hands to files, and the dialogs of the entity factories.
    /// </summary>
    public class CommonModule
    {
        public void Initialize()
        {
            Workflow.RegisterInstance(new HandsSaveService());
            Workflow.RegisterInstance<IMultiEntityDialogService>(new MultiEntityDialogService());
        }
    }
}
