/*
 * Filter dialog view model that passes its filter straight to the multi-entity base.
 */
namespace ZenreVex.Common.Controls.CustomControls
{
    using ZenreVex.Model;

    public class CustomFilterDialogViewModel : CustomMultiEntityDialogViewModel<Filter>
    {
        public CustomFilterDialogViewModel(Filter entity) : base(entity)
        {
        }
    }
}
