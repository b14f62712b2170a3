/*
 * Drives the editor window that edits one popup as a dialog. The constructor builds a root
 * PopupViewModel and turns off display options, the notes container and the profile dialog. The Ok
 * command turns the edited view models back into a Popup, stores it in DialogResult and raises
 * DialogSuccess for whoever owns the window.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Windows.Input;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// view model for custom popup EditorView control. Provide Ok function.
    /// </summary>
    public class CustomPopupEditorViewModel : EditorViewModel, IDialogViewModel<Popup>
    {
        /// <summary>
        /// raised when Ok button is clicked.
        /// </summary>
        public event Action DialogSuccess;

        public event Action DialogCanceled;

        public CustomPopupEditorViewModel(Popup popup)
        {
            // The passed popup itself is changed, so a popup with no pages comes back with one
            // "New Tab" page.
            if (popup.StatPages.Count == 0)
                popup.StatPages.Add(new StatPage("New Tab"));

            RootPopup = new PopupViewModel(popup, this) {IsRootPopup = true};

            AllowDisplayOptions = false;
            AllowNotesContainer = false;
            AllowProfileDialog  = false;

            OkCommand = new RelayCommand(OkExecute);
        }

        private void OkExecute()
        {
            DialogResult = RootPopup.GetModel();
            DialogSuccess?.Invoke();
        }

        public override bool PreviewCanExecute()
        {
            // Preview is always unavailable in this editor.
            return false;
        }

        #region IDialogViewModel implementation
        public ICommand OkCommand { get; set; }

        public Popup DialogResult { get; set; }

        #endregion
    }
}
