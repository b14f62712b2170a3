using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Saves the notes edited in a window when it closes: each notes container of the window that
    /// has changes replaces the player's notes of its note group with its own.
    /// </summary>
    public class SaveNotesInWindowHelper
    {
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(SaveNotesInWindowHelper), new PropertyMetadata(false));

        public static bool GetEnabled(DependencyObject obj) => (bool)obj.GetValue(EnabledProperty);

        public static void SetEnabled(DependencyObject obj, bool value) => obj.SetValue(EnabledProperty, value);

        public static readonly DependencyProperty PlayerProperty =
            DependencyProperty.RegisterAttached("Player", typeof(PlayerAliasKey), typeof(SaveNotesInWindowHelper), new PropertyMetadata(default(PlayerAliasKey)));

        public static PlayerAliasKey GetPlayer(DependencyObject obj) => (PlayerAliasKey)obj.GetValue(PlayerProperty);

        public static void SetPlayer(DependencyObject obj, PlayerAliasKey value) => obj.SetValue(PlayerProperty, value);

        public static readonly DependencyProperty InstanceProperty =
            DependencyProperty.RegisterAttached("Instance", typeof(SaveNotesInWindowHelper), typeof(SaveNotesInWindowHelper), new PropertyMetadata(null));

        public static void SetInstance(DependencyObject obj, SaveNotesInWindowHelper value) => obj.SetValue(InstanceProperty, value);

        /// <summary>
        /// The helper of the window, made on first use when saving is enabled there; null
        /// otherwise.
        /// </summary>
        public static SaveNotesInWindowHelper GetInstance(Window window)
        {
            if (window == null)
                return null;
            var instance = (SaveNotesInWindowHelper)window.GetValue(InstanceProperty);
            if (instance == null && GetEnabled(window))
            {
                instance = new SaveNotesInWindowHelper(window);
                SetInstance(window, instance);
            }
            return instance;
        }

        private readonly Window _window;
        private readonly List<NotesContainerManualView> _notesContainers = new List<NotesContainerManualView>();

        public SaveNotesInWindowHelper(Window window)
        {
            _window = window;
            _window.Closing += OnWindowClosing;
        }

        public void AddNotesContainer(NotesContainerManualView notesContainer)
        {
            _notesContainers.Add(notesContainer);
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (!GetEnabled(_window))
                return;
            var changed = _notesContainers.Where(c => c.RequiresSave()).ToList();
            // A container without a player saves for the window's player.
            foreach (var group in changed.GroupBy(c => c.Player.Equals(default(PlayerAliasKey)) ? GetPlayer(_window) : c.Player))
            {
                var playerNotes = PlayerAliasNotesProvider.GetNotes(group.Key);
                foreach (var container in group)
                {
                    playerNotes.Notes.RemoveAll(note => note.NoteGroupId == container.NoteGroupId);
                    playerNotes.Notes.AddRange(container.GetNotes());
                }
                PlayerAliasNotesProvider.SaveNotes(playerNotes);
            }
        }
    }
}
