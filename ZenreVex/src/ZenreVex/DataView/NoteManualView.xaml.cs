/*
 * Shows a single note. It takes separator and date styling from ConfigNotes, loads the note's
 * stored data into the note box through NoteDocumentConverter, and applies the page width limits
 * given by its container. GetNote writes the box's current document back into the same Note object
 * and returns it.
 */
using ZenreVex.DataModel;
using ZenreVex.Model;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using ZenreVex.Database;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Логика взаимодействия для NoteManualView.xaml
    /// </summary>
    public partial class NoteManualView : UserControl
    {
        /// <summary>
        /// Static, so every note view shares one cache of brushes built from config values.
        /// </summary>
        public static BrushCache NotesBrushCache = new BrushCache();

        DataModel.Note note;
        public DataModel.Note Note
        {
            get { return note; }
            set { note = value; }
        }
        PlayerAliasKey player;
        public PlayerAliasKey Player
        {
            get { return player; }
            set { player = value; }
        }

        public NoteManualView(DataModel.Note note, PlayerAliasKey player, double minPageWidth, double maxPageWidth = double.PositiveInfinity)
        {
            Note = note;
            Player = player;

            // The named controls (separator, dateText, noteBox) are only available after
            // InitializeComponent, so all styling and document loading comes after this call.
            InitializeComponent();

            separator.Background = NotesBrushCache.GetBrush(ConfigNotes.I.SeparatorBrush);

            dateText.FontSize = ConfigNotes.I.DateFontSize;
            dateText.Foreground = NotesBrushCache.GetBrush(ConfigNotes.I.DateForeground);

            noteBox.PlayerInFocus = player;
            noteBox.SetDocument(new NoteDocumentConverter(player).Convert(note.NoteBoxData));
            // The width limits are set on the document after SetDocument, so they apply to the
            // document that was just loaded.
            noteBox.Document.MinPageWidth = minPageWidth;
            noteBox.Document.MaxPageWidth = maxPageWidth;
            noteBox.MinWidth = minPageWidth;

            dateText.Text = note.DateWritten.GetDaysString();
        }

        public bool ShowSeparator
        {
            set { separator.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Changes the stored Note in place by replacing its NoteBoxData with a dump-only version,
        /// then returns that same instance given to the constructor.
        /// </summary>
        public DataModel.Note GetNote()
        {
            Note.NoteBoxData = new NoteDocumentConverter(Player).Convert(noteBox.Document);
            return Note;
        }
    }
}
