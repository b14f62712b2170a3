using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using System;

namespace ZenreVex.Database
{
    /// <summary>
    /// 1. Loads combined notes from PlayerNotesProvider 
    /// 2. If notes were previously modified by user, load notes from AliasNotesSaveLoad
    /// 3. Removes cached notes of alias when alias is saved or deleted
    /// 4. Saves notes by explicit call of SaveNotes
    /// </summary>
    public class AliasNotesProvider : KeyValueCache<int, PlayerNotes>
    {
        private readonly PlayerNotesProvider playerNotesProvider;

        private readonly AliasNotesSaveLoad aliasNotesSaveLoad;

        protected AliasNotesProvider() { }

        /// <summary>
        /// Passes a loader that returns null, because LoadItem is overridden and builds notes from
        /// the saved file or from the players' notes.
        /// </summary>
        public AliasNotesProvider(PlayerNotesProvider playerNotesProvider) : base(x => null)
        {
            this.playerNotesProvider = playerNotesProvider;
            this.aliasNotesSaveLoad = new AliasNotesSaveLoad();
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<PlayerAlias>>().Subscribe(PlayerAlias_Saved);
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<PlayerAlias>>().Subscribe(PlayerAlias_Deleted);
        }

        public override PlayerNotes LoadItem(int aliasId)
        {
            // Throws if the alias does not exist, before any file is read.
            var alias = aliasId.GetEntityOrThrow<PlayerAlias>();

            var loadedNotes = aliasNotesSaveLoad.LoadItem(aliasId);

            // Notes the user saved for the alias take precedence over notes combined from its
            // players.
            if (loadedNotes != null)
            {
                return loadedNotes;
            }

            return LoadFromPlayerNotes(alias);
        }


        /// <summary>
        /// Loads notes for alias from original notes of PlayerNotesProvider
        /// </summary>
        public PlayerNotes LoadFromPlayerNotes(PlayerAlias alias)
        {
            // Load notes for all players in alias
            var playerNotes = new PlayerNotes() { AliasId = alias.Id };
            foreach (var player in alias.Players)
            {
                var notesForPlayer = playerNotesProvider.GetNotes(player);
                // Players with no notes or empty notes add nothing, so an alias whose players have
                // no notes gives an empty PlayerNotes.
                if (notesForPlayer != null && !notesForPlayer.IsEmpty())
                {
                    playerNotes.AddNotes(notesForPlayer.Notes);
                }
            }

            return playerNotes;
        }

        public override PlayerNotes GetItem(int key)
        {
            lock (CachedItems)
            {
                //If we already have notes in cache, return it
                if (CachedItems.TryGetValue(key, out PlayerNotes result))
                {
                    return result;
                }

                //Otherwise create it
                result = LoadItem(key);
                // Empty results are returned but not cached, so they are rebuilt on every call
                // until some notes appear.
                if (result != null && !result.IsEmpty())
                {
                    CachedItems.Add(key, result);
                }

                return result;
            }
        }

        public void SaveNotes(PlayerNotes notes)
        {
            lock (CachedItems)
            {
                // Id 0 means the notes are not tied to an alias, and saving them would write a
                // file named by id 0.
                if (notes.AliasId is 0)
                {
                    throw new InvalidOperationException("Can't save alias notes with aliasId = 0");
                }

                // The cached entry is not replaced here, so callers are expected to pass the same
                // instance they got from GetItem.
                aliasNotesSaveLoad.SaveNotes(notes.AliasId, notes);
                Workflow.EventAggregator.GetEvent<PlayerNotesSaved>().Publish(notes);
            }
        }

        private void PlayerAlias_Saved(PlayerAlias playerAlias)
        {
            // Saving an alias may change its players, so the combined notes are dropped and
            // rebuilt on the next request.
            RemoveFromCache(playerAlias.Id);
        }

        private void PlayerAlias_Deleted(PlayerAlias playerAlias)
        {
            RemoveFromCache(playerAlias.Id);
        }
    }
}
