using System.Collections.Generic;
using Common;
using ZenreVex.Config;

namespace ZenreVex.Model
{
    /// <summary>
    /// The quick notes of the players, one file per player in the QuickNotes folder, kept in memory
    /// by player.
    /// </summary>
    public class QuickNotesRepository
    {
        private readonly KeyValueRepositorSaveLoad<string, PlayerQuickNotes> saveLoad =
            new KeyValueRepositorSaveLoad<string, PlayerQuickNotes>(Directories.Root + "\\QuickNotes", ".quicknotes", new SaveLoadObjectProto(), player => player);

        public Dictionary<string, PlayerQuickNotes> Values { get; } = new Dictionary<string, PlayerQuickNotes>();

        public void LoadAll()
        {
            Values.Clear();
            foreach (var notes in saveLoad.LoadAll())
                Values[notes.Player ?? string.Empty] = notes;
        }
    }
}
