/*
 * A dialog for typing a free-text quick note about a player under a note group, optionally tied to
 * a hand. Enter or the OK button saves the text through QuickNotesService and closes the window,
 * and Escape closes it without saving.
 */
using System.Windows;
using System.Windows.Input;
using Common;
using ZenreVex.Database;
using ZenreVex.Model;
using MaterialBrataRo;

namespace ZenreVex.DataView
{
    public partial class CustomNoteWindow : MaterialWindow
    {
        private readonly PlayerAliasKey player;
        private readonly NoteGroup notegroup;
        private readonly HandModels.HandRecord hand;
        private readonly System.Action callbackAction;


        public CustomNoteWindow()
        {
            InitializeComponent();
            // Enter saves and closes but, unlike the OK button, does not invoke callbackAction
            // afterwards.
            PreviewKeyDown += (sender, e) =>
            {
                if (e.Key == Key.Return)
                {
                    SaveNote();
                    this.Close();
                }
                else if (e.Key == Key.Escape)
                {
                    this.Close();
                }
            };
            // Focus is deferred to Loaded so the user can type immediately once the window is
            // shown.
            Loaded += (sender, e) => noteTextBox.Focus();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the key handling and focus wiring are
        /// in place before the fields are stored.
        /// </summary>
        public CustomNoteWindow(PlayerAliasKey player, NoteGroup notegroup, HandModels.HandRecord hand, System.Action callbackAction):this()
        {
            this.player = player;
            this.notegroup = notegroup;
            this.hand = hand;
            this.callbackAction = callbackAction;
            Title = notegroup.Title;
        }

        private void OnCustomNoteWindowOk_Click(object sender, RoutedEventArgs e)
        {
            SaveNote();
            Close();
            // The callback runs after Close returns, so the caller sees the note already saved.
            callbackAction?.Invoke();
        }

        public void SaveNote()
        {
            // The fields are only set by the four-argument constructor, so a window built with the
            // parameterless one passes null player, group and hand here.
            Workflow.Get<QuickNotesService>().AddQuickNote(player, notegroup, noteTextBox.Text, hand);
        }
    }
}
