/*
 * Code-behind for the notes view: once the notes text box has loaded, it takes keyboard focus and
 * any text already in it is selected.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public partial class NotesContainerView : UserControl
    {
        public NotesContainerView()
        {
            InitializeComponent();

            notesTextBox.Loaded += this.OnNoteTextLoaded;
        }

        private void OnNoteTextLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            notesTextBox.Focus();
            if(!string.IsNullOrEmpty(notesTextBox.Text)) {
                // The full selection made next replaces this caret move, so all existing text ends
                // up selected; an empty box only gets focus.
                notesTextBox.CaretIndex = notesTextBox.Text.Length - 1;
                notesTextBox.Select(0, notesTextBox.Text.Length);
            }
        }
    }
}
