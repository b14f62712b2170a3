/*
 * Stores the user's manual offsets of HUD elements as one JSON-backed settings object, shared
 * through a lazily created instance. ShiftDelta accumulates drags into the entry that matches an
 * element position, GetDelta reads it back, and RemoveDelta clears it. Load drops entries that
 * repeat an earlier one on every key. The methods here touch the list only under one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Model;

namespace ZenreVex.Hud
{
    [Serializable]
    public partial class ConfigHudDeltas : SingleFileObject<ConfigHudDeltas>
    {
        private static ConfigHudDeltas _instance;
        /// <summary>
        /// Created and loaded from disk on the first read, then reused afterwards.
        /// </summary>
        public static ConfigHudDeltas Instance
        {
            get
            {
                return _instance ?? (_instance = new ConfigHudDeltas().Load());
            }
        }

        public List<HudUserDelta> HudUserDeltas = new List<HudUserDelta>();
        private readonly object syncObj = new object();

        /// <summary>
        /// The file sits under the config directory and is read and written through the JSON
        /// save/load strategy.
        /// </summary>
        public ConfigHudDeltas() : base(new SaveLoadObjectJson(), Directories.Config + "\\HudDeltas.cg")
        {
        }

        /// <summary>
        /// With no matching entry the result is a zero Point, so callers can apply it
        /// unconditionally.
        /// </summary>
        public Point GetDelta(HudElementPositionParams pars)
        {
            lock (syncObj)
            {
                var delta = HudUserDeltas.FirstOrDefault(h => h.Hits(pars));
                return delta == null ? new Point() : delta.Delta;
            }
        }

        /// <summary>
        /// Duplicates are removed on every load, so a file holding two entries for the same key
        /// comes back with only the first one.
        /// </summary>
        public override ConfigHudDeltas Load()
        {
            lock (syncObj)
            {
                var deltas = base.Load();
                deltas.RemoveUnusedDeltas();
                return deltas;
            }
        }

        /// <summary>
        /// A matching entry takes the new offset through Shift; otherwise a new entry starts at
        /// exactly this delta, e.g. a first drag of (5, -3) stores (5, -3). IsReplayer is recorded
        /// as false whenever the replayer is set to synchronize the HUD with the real game, so such
        /// drags are stored like those of a live table.
        /// </summary>
        public void ShiftDelta(HudElementPositionParams pars, Point delta)
        {
            lock (syncObj)
            {
                var existing = HudUserDeltas.FirstOrDefault(h => h.Hits(pars));
                if (existing != null)
                {
                    existing.Delta = existing.Delta.Shift(delta.X, delta.Y);
                }
                else
                {
                    HudUserDeltas.Add(new HudUserDelta()
                    {
                        Delta = delta,
                        ElementGuid = pars.ElementGuid,
                        GameTypesRange = pars.GameTypesRange,
                        Room = pars.Room,
                        SeatNmb = pars.SeatNmb,
                        TableSize = pars.TableSize,
                        IsReplayer = !ConfigReplayer.I.SynscronizeHUDWithRealGame && pars.IsReplayer,
                        IsShownCards = pars.IsShownCards
                    });
                }
            }
        }

        /// <summary>
        /// GetDelta takes the first matching delta, so a later delta for the same element, seat
        /// and table is never read: it is dropped.
        /// </summary>
        private void RemoveUnusedDeltas()
        {
            HudUserDeltas = HudUserDeltas
                .GroupBy(h => new { h.Room, h.TableSize, h.GameTypesRange, h.SeatNmb, h.ElementGuid, h.IsReplayer, h.IsShownCards })
                .Select(g => g.First())
                .ToList();
        }

        /// <summary>
        /// Removes every matching entry, not just the first one that GetDelta would use.
        /// </summary>
        public void RemoveDelta(HudElementPositionParams pars)
        {
            lock (syncObj)
            {
                HudUserDeltas.RemoveAll(h => h.Hits(pars));
            }
        }
    }
}
