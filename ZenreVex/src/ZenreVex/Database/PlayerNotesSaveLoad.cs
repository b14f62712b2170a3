/*
 * Reads and writes one protobuf file per player's notes in the notes directory, which is created
 * on construction. Saving an empty notes object deletes its file instead of writing it, so only
 * non-empty notes stay on disk.
 */
using App.Choices;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public class PlayerNotesSaveLoad : IItemLoader<NicknameRoom, PlayerNotes>
    {
        readonly object Locker = new object();

        public PlayerNotesSaveLoad()
        {
            DirectoryHelper.CreateIfNotExists(PathsProvider.GetAbsoluteDir<PlayerNotes>());
        }

        public PlayerNotes LoadItem(NicknameRoom player)
        {
            return new SaveLoadObjectProto().TryLoadObject<PlayerNotes>(GetPath(player));
        }

        public void SaveNotes(PlayerNotes notes)
        {
            // The lock belongs to this instance, so it only serializes saves made through the same
            // object.
            lock (Locker)
            {
                if (notes.IsEmpty())
                {
                    FileHelper.RemoveIfExists(GetPath(notes.Player));
                }
                else
                {
                    new SaveLoadObjectProto().SaveObject(GetPath(notes.Player), notes);
                }
            }
        }

        public string GetPath(NicknameRoom player)
        {
            return System.IO.Path.Combine(PathsProvider.GetAbsoluteDir<PlayerNotes>(), GetFileName(player) +
                   PathsProvider.GetExtension<PlayerNotes>());
        }

        public string GetFileName(NicknameRoom player)
        {
            // For example, a player with nickname "abc" gives "abc," followed by the room
            // abbreviation, with any characters not allowed in file names replaced.
            return FileHelper.ReplaceRestrictedCharsInFileName(player.Nickname + "," + RoomAttributeExtensions.GetAbbreviation(player.Room));
        }
    }
}
