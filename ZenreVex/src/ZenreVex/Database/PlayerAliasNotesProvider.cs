/*
 * Routes notes reads and writes to the alias notes provider for alias keys or alias notes, and to
 * the player notes provider otherwise. Both providers are taken from Workflow once, when the
 * class's static fields are initialized.
 */
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.Database
{
    public class PlayerAliasNotesProvider
    {
        private static AliasNotesProvider aliasNotesProvider = Workflow.Get<AliasNotesProvider>();

        private static PlayerNotesProvider playerNotesProvider = Workflow.Get<PlayerNotesProvider>();

        public static PlayerNotes GetNotes(PlayerAliasKey key)
        {
            if (key.IsAlias)
            {
                return aliasNotesProvider.GetItem(key.AliasId);
            }
            else
            {
                return playerNotesProvider.GetNotes(key.SinglePlayer);
            }
        }

        public static void SaveNotes(PlayerNotes playerNotes)
        {
            if (playerNotes.IsAliasNotes)
            {
                aliasNotesProvider.SaveNotes(playerNotes);
            }
            else
            {
                playerNotesProvider.SaveNotes(playerNotes);
            }
        }
    }
}
