using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Config;

namespace ZenreVex.Hud
{
    [Serializable]
    public partial class ConfigHudPositions : SingleFileObject<ConfigHudPositions>
    {
        /// <summary>
        /// Loaded lazily on first access; this lazy initialisation is not locked.
        /// </summary>
        private static ConfigHudPositions _instance;

        public static ConfigHudPositions Instance
        {
            get { return _instance ?? (_instance = new ConfigHudPositions().Load()); }
        }

        public List<HudElementPosition> HudElementPositions = new List<HudElementPosition>();

        private readonly object _sync = new object();

        public ConfigHudPositions()
            : base(new SaveLoadObjectJson(), Environment.CurrentDirectory + "\\Config\\HudPositions.cg")
        {
        }

        public Point? GetPosition(HudElementPositionParams pars)
        {
            lock (_sync)
            {
                var elementPosition = HudElementPositions.FirstOrDefault(position => position.Hits(pars));
                return elementPosition?.Position;
            }
        }

        /// <summary>
        /// Unused deltas are removed on every load, before the instance is used.
        /// </summary>
        public override ConfigHudPositions Load()
        {
            lock (_sync)
            {
                var config = base.Load();
                config.RemoveUnusedDeltas();
                return config;
            }
        }

        /// <summary>
        /// GetPosition takes the first matching position, so a later position for the same
        /// element, seat and table is never read: it is dropped.
        /// </summary>
        private void RemoveUnusedDeltas()
        {
            HudElementPositions = HudElementPositions
                .GroupBy(h => new { h.Room, h.TableSize, h.GameTypesRange, h.SeatNmb, h.ElementGuid, h.IsReplayer, h.IsShownCards, h.IsAutoHud })
                .Select(g => g.First())
                .ToList();
        }

        /// <summary>
        /// The first move of an element stores its default seat origin shifted by delta; later
        /// moves add to the stored position, so the deltas add up.
        /// </summary>
        public void HandleElementMoved(HudElementPositionParams pars, Point delta, string tableTheme = null)
        {
            lock (_sync)
            {
                var elementPosition = HudElementPositions.FirstOrDefault(position => position.Hits(pars));
                if (elementPosition != null)
                {
                    elementPosition.Position = elementPosition.Position.Shift(delta);
                    return;
                }

                HudElementPositions.Add(new HudElementPosition
                {
                    Position = HudOriginsProvider.GetOrigin(pars.SeatNmb, pars.TableSize, pars.Room, tableTheme).Shift(delta),
                    ElementGuid = pars.ElementGuid,
                    GameTypesRange = pars.GameTypesRange,
                    Room = pars.Room,
                    SeatNmb = pars.SeatNmb,
                    TableSize = pars.TableSize,
                    IsReplayer = !ConfigReplayer.I.SynscronizeHUDWithRealGame && pars.IsReplayer,
                    IsShownCards = pars.IsShownCards,
                    IsAutoHud = pars.IsAutoHud
                });
            }
        }

        /// <summary>
        /// Sets an absolute position, not a shift. Unlike HandleElementMoved, this does not copy
        /// IsAutoHud onto a new entry.
        /// </summary>
        public void SetElementPosition(HudElementPositionParams pars, Point position)
        {
            lock (_sync)
            {
                var elementPosition = HudElementPositions.FirstOrDefault(item => item.Hits(pars));
                if (elementPosition != null)
                {
                    elementPosition.Position = position;
                    return;
                }

                HudElementPositions.Add(new HudElementPosition
                {
                    Position = position,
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

        public void RemovePositions(Func<HudElementPosition, bool> predicate)
        {
            lock (_sync)
            {
                LinqExtensions.RemoveAll(HudElementPositions, predicate);
            }
        }
    }
}
