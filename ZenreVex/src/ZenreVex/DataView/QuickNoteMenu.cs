using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The "+ quick note" button of a note group: its menu lists the saved quick notes (the
    /// player's and the common ones) and adds the one picked to the group; the last item opens
    /// the window for a note of one's own.
    /// </summary>
    public class QuickNoteMenu : Button
    {
        private readonly NoteGroup _noteGroup;
        private readonly PlayerAliasKey _player;

        public QuickNoteMenu(NoteGroup noteGroup, PlayerAliasKey player)
        {
            _noteGroup = noteGroup;
            _player = player;
            Content = ZenreVex.Properties.Common.PlusQuickNote;
            HorizontalAlignment = HorizontalAlignment.Left;
            Click += (s, e) =>
            {
                var menu = BuildMenu();
                menu.PlacementTarget = this;
                menu.IsOpen = true;
            };
        }

        private ContextMenu BuildMenu()
        {
            var menu = new ContextMenu();
            foreach (var text in GetQuickNotes())
            {
                var item = new MenuItem { Header = text };
                item.Click += (s, e) => Workflow.Get<QuickNotesService>().AddQuickNote(_player, _noteGroup, text, null);
                menu.Items.Add(item);
            }
            var custom = new MenuItem { Header = ZenreVex.Properties.Common.QuickNoteCaps + "..." };
            custom.Click += (s, e) => new CustomNoteWindow(_player, _noteGroup, null, null).Show();
            menu.Items.Add(custom);
            return menu;
        }

        private IEnumerable<string> GetQuickNotes()
        {
            var repository = Workflow.Get<QuickNotesRepository>();
            if (repository == null)
                return Enumerable.Empty<string>();
            var keys = new List<string> { string.Empty };
            if (!_player.IsAlias)
                keys.Add(_player.SinglePlayer.Nickname);
            return keys.Where(repository.Values.ContainsKey).SelectMany(key => repository.Values[key].QuickNotes).Distinct();
        }
    }
}
