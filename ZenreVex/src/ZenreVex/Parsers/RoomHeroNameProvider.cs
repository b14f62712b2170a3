/*
 * Resolves the hero among the players at a table for one room. Hands auto-imported for that room
 * while the import worker runs add their hero name to a list. GetHeroname tries the room's
 * configured hero name first, then the collected names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using App.Hud.Display;

namespace ZenreVex.Parsers
{
    public class RoomHeroNameProvider : ZenreVex.Hud.IHeronameProvider
    {
        private readonly ZenreVex.Poker.Rooms room;
        private List<string> autoImportedHeroes = new List<string>();

        public RoomHeroNameProvider(ZenreVex.Poker.Rooms room)
        {
            this.room = room;
            global::Common.Workflow.EventAggregator.GetEvent<ZenreVex.Import.HandAutoImported>().Subscribe(OnHandAutoImported);
        }

        private void OnHandAutoImported(HandModels.HandRecord hand)
        {
            if (hand.GetRoom() == room && hand.HeroName != null && ZenreVex.Import.AutoImportWorker.IsStarted)
            {
                autoImportedHeroes.AddIfNotContains(hand.HeroName);
            }
        }

        public string GetHeroname(ZenreVex.Poker.Rooms room, List<string> playersAtTheTable)
        {
            if (room != this.room)
            {
                // Each instance serves only the room it was built for; a request for any other
                // room throws.
                throw new InvalidOperationException(string.Format("Heroname provider for room {0} can't provide heroname for room {1}",this.room, room));
            }
            var heroname = ZenreVex.Config.ConfigRooms.Instance.GetHeroname(room);
            // A configured name is used only when that player is actually seated. Otherwise the
            // first collected name found at the table wins, or the result is null.
            if (heroname != null && playersAtTheTable.Contains(heroname))
            {
                return heroname;
            }
            return autoImportedHeroes.FirstOrDefault(playersAtTheTable.Contains);
        }
    }
}
