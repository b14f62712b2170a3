/*
 * Holds a saved position for one HUD element, keyed by room, game-type range, table size, seat,
 * element id and display flags. Hits tests whether the position applies to a lookup request.
 */
using Common;
using Common.WinApiHelper;
using Newtonsoft.Json;
using System;
using ZenreVex.Config;
using ZenreVex.Poker;
using System.Windows;

namespace ZenreVex.Hud
{
    public class HudElementPosition
    {
        public Rooms Room;
        [JsonProperty("GameType")]
        public GameTypesRange GameTypesRange;
        public int TableSize;
        public int SeatNmb;
        public Point Position;
        public Guid ElementGuid;
        public bool IsReplayer;
        public bool IsAutoHud;
        public bool IsShownCards;

        public bool Hits(HudElementPositionParams pars)
        {
            var base_Hits = Room == pars.Room
                && TableSize == pars.TableSize
                && Equals(GameTypesRange, pars.GameTypesRange)
                && SeatNmb == pars.SeatNmb
                && ElementGuid.Equals(pars.ElementGuid)
                && pars.IsShownCards == IsShownCards
                && pars.IsAutoHud == IsAutoHud;

            // With replayer synchronisation on, only positions saved outside the replayer match,
            // whatever the request's flag. Otherwise the replayer flag must match exactly.
            if (ConfigReplayer.Instance.SynscronizeHUDWithRealGame)
            {
                return base_Hits && !IsReplayer;
            }
            else
            {
                return base_Hits && IsReplayer == pars.IsReplayer;
            }
        }
    }
}
