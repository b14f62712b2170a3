using System;
using System.Windows;
using Newtonsoft.Json;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The offset the user dragged a HUD element by, kept per room, table size, game range, seat
    /// and element (ConfigHudDeltas).
    /// </summary>
    public class HudUserDelta
    {
        public Rooms Room;
        [JsonProperty("GameType")]
        public GameTypesRange GameTypesRange;
        public int TableSize;
        public int SeatNmb;
        public Point Delta;
        public Guid ElementGuid;
        public bool IsReplayer;
        public bool IsShownCards;

        /// <summary>
        /// Matched the way saved positions are (HudElementPosition.Hits): while the replayer is
        /// synchronised with real games only non-replayer deltas match.
        /// </summary>
        public bool Hits(HudElementPositionParams pars)
        {
            var baseHits = Room == pars.Room
                && TableSize == pars.TableSize
                && Equals(GameTypesRange, pars.GameTypesRange)
                && SeatNmb == pars.SeatNmb
                && ElementGuid.Equals(pars.ElementGuid)
                && pars.IsShownCards == IsShownCards;

            if (ConfigReplayer.Instance.SynscronizeHUDWithRealGame)
                return baseHits && !IsReplayer;

            return baseHits && IsReplayer == pars.IsReplayer;
        }
    }
}
