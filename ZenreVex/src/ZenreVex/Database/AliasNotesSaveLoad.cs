/*
 * Stores and reads one alias's notes as a protobuf file named by the alias id, in a folder from
 * PathsProvider that the constructor creates. LoadItem and SaveNotes both build the file path with
 * GetPath.
 */
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.Database
{
    //Notes of each alias are saved as a single protobuf file
    public class AliasNotesSaveLoad : IItemLoader<int, PlayerNotes>
    {
        private readonly object locker = new object();

        private readonly string folderPath = PathsProvider.GetAbsoluteDir<PlayerNotes>();

        private readonly string extension = PathsProvider.GetExtension<PlayerNotes>();

        public AliasNotesSaveLoad()
        {
            DirectoryHelper.CreateIfNotExists(folderPath);
        }

        public PlayerNotes LoadItem(int aliasId)
        {
            return new SaveLoadObjectProto().TryLoadObject<PlayerNotes>(GetPath(aliasId));
        }

        public void SaveNotes(int aliasId, PlayerNotes notes)
        {
            lock (locker)
            {
                new SaveLoadObjectProto().SaveObject(GetPath(aliasId), notes);
            }
        }

        public string GetPath(int aliasId)
        {
            // For alias 42 this yields the folder path, then "//42", then the notes extension.
            return $"{folderPath}//{aliasId}{extension}";
        }
    }
}
