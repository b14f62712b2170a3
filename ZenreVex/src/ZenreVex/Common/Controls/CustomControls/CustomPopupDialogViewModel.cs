/*
 * Popup dialog view model that edits its popup through a newly created PopupEditorService.
 */
namespace ZenreVex.Common.Controls.CustomControls
{
    using ZenreVex.DataModel;
    using ZenreVex.Model;
    using ZenreVex.PopupHudEditor;

    public class CustomPopupDialogViewModel : CustomEntityDialogViewModel<Popup>
    {
        public CustomPopupDialogViewModel(Popup popup) : base(popup, new PopupEditorService())
        {
        }
    }
}
