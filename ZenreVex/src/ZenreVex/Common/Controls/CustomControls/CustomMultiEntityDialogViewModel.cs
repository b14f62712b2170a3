using Common;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// Provides features to manage filters from filter dialog.
    /// </summary>
    public class CustomMultiEntityDialogViewModel<T> : CustomEntityDialogViewModel<T> where T : MultiEntity
    {
        /// <summary>
        /// The editor service is fetched from Workflow at construction, so it must be registered
        /// for T before any dialog is created.
        /// </summary>
        public CustomMultiEntityDialogViewModel(T entity) : base(entity, Workflow.Get<IMultiEntityEditorService<T>>())
        {
        }
    }
}
