/*
 * Works out which player at a table is the hero for one room. It collects hero names from that
 * room's auto-imported hands while the auto-import worker runs. GetHeroname prefers the room's
 * configured hero name when that player is seated, and otherwise uses the first collected name
 * present at the table.
 */
using Common;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Hud
{
    public class HeroNameProviderFromAutoImport : IHeronameProvider
    {
        public ZenreVex.Poker.Rooms Room { get; set; }

        private List<string> autoimport_players = new List<string>();

        public HeroNameProviderFromAutoImport(ZenreVex.Poker.Rooms room)
        {
            this.Room = room;
            Workflow.EventAggregator.GetEvent<Import.HandAutoImported>().Subscribe(hh =>
            {
                if (hh.GetRoom() == Room && hh.HeroName != null && Import.AutoImportWorker.IsStarted)
                {
                    autoimport_players.AddIfNotContains(hh.HeroName);
                }
            });
        }

        public string GetHeroname(ZenreVex.Poker.Rooms room, List<string> playersAtTheTable)
        {
            if (room != Room)
            {
                throw new System.InvalidOperationException($"Heroname provider for room {Room} can't provide heroname for room {room}");
            }
            var manual_heroname = Config.ConfigRooms.Instance.GetHeroname(Room);
            if (manual_heroname != null && playersAtTheTable.Contains(manual_heroname))
            {
                return manual_heroname;
            }
            // Collected names are checked in list order, so with two collected heroes seated the
            // earlier-added name is returned; if none is seated, the result is null.
            return autoimport_players.FirstOrDefault(playersAtTheTable.Contains);
        }
    }
}
