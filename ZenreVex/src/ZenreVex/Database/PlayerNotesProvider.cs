/*
 * Hands out each player's notes from a cache that PlayerNotesSaveLoad feeds, and writes notes
 * back. Each save publishes PlayerNotesSaved. All three methods take the same lock, so they never
 * run at the same time.
 */
using Common;
using static Common.Workflow;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public class PlayerNotesProvider
    {
        private readonly KeyValueCache<NicknameRoom, PlayerNotes> base1Players =
            new KeyValueCache<NicknameRoom, PlayerNotes>(new PlayerNotesSaveLoad());

        private readonly object moq = new object();

        public PlayerNotes GetNotes(NicknameRoom player)
        {
            lock (moq)
            {
                PlayerNotes notes = base1Players.GetItem(player);
                if (notes == null)
                {
                    // When the cache yields nothing, an empty notes object for this player is
                    // created and added to the cache, so callers never get null.
                    notes = new PlayerNotes()
                    {
                        Player = player,
                    };
                    base1Players.AddToCache(player, notes);
                }

                return notes;
            }
        }

        public bool HasNotes(NicknameRoom player)
        {
            lock (moq)
            {
                // Returns true when something is found for the player.
                return base1Players.GetItem(player) != null;
            }
        }

        public void SaveNotes(PlayerNotes notes)
        {
            lock (moq)
            {
                // The write goes through a new PlayerNotesSaveLoad rather than through the cache.
                // PlayerNotesSaved is published inside the lock, after the write.
                new PlayerNotesSaveLoad().SaveNotes(notes);
                EventAggregator.GetEvent<PlayerNotesSaved>().Publish(notes);
            }
        }
    }
}
