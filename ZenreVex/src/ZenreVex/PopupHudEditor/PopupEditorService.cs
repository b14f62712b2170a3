/*
 * Opens the popup editor in three ways: as a modeless window, as a modal dialog that returns the
 * edited popup, or as a window left unshown for the caller to host. The first two use
 * CustomPopupEditorViewModel; the third uses a plain EditorViewModel with no Ok command.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    public class PopupEditorService : IEditorService<Popup>
    {
        public void ShowEditor(Popup popup)
        {
            // No handler is attached to DialogSuccess here, so Ok fills DialogResult but leaves
            // the window open.
            new EditorWindow() { DataContext = new CustomPopupEditorViewModel(popup) }.Show();
        }

        public Popup ShowEditorDialog(Popup popup)
        {
            var vm = new CustomPopupEditorViewModel(popup);
            var window = new EditorWindow { DataContext = vm };

            vm.DialogSuccess += () => window.Close();
            window.ShowDialog();

            // Null unless Ok was pressed, since only OkExecute sets DialogResult on this new view
            // model.
            return vm.DialogResult;
        }

        public Window CreateEditorWindow(Popup popup)
        {
            var editorViewModel = new EditorViewModel();
            editorViewModel.RootPopup = new PopupViewModel(popup, editorViewModel) { IsRootPopup = true };
            editorViewModel.AllowDisplayOptions = false;
            editorViewModel.AllowNotesContainer = false;

            return new EditorWindow() { DataContext = editorViewModel };
        }
    }
}
