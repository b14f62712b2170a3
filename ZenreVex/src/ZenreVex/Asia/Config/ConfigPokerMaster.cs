using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalsaLia.PokerMasterCore;
using Common;
using JalriVo.Traffic;
using ProtoBuf;
using ZenreVex.Config;

namespace ZenreVex.Asia.Config
{
    /// <summary>
    /// PokerMaster settings, stored at Config\PokerMaster.cg, and the PokerMaster table layout:
    /// overlay origins as fractions of a 720x1280 table. The layout is shared by the rooms that
    /// reuse the PokerMaster client. It also keeps the traffic keys and hero names of the hero
    /// sessions, by uuid, so they survive a restart.
    /// </summary>
    [ProtoContract]
    public class ConfigPokerMaster : SingleFileObject<ConfigPokerMaster>, IRoomHudOriginsConfig, IPokerMasterSessionRepository
    {
        private static ConfigPokerMaster _i;

        public static ConfigPokerMaster Instance => _i ?? (_i = new ConfigPokerMaster().Load());

        private static Size pokerMasterSize = new Size(720, 1280);

        /// <summary>
        /// Seat 0 uses this menu origin: 630/720 = 0.875 across and 53/1280 ≈ 0.041 down.
        /// </summary>
        public static Point HudMenuOrigin = new Point(630, 53).Divide(pokerMasterSize);

        /// <summary>
        /// With a two-colour deck red cards may be diamonds and black cards clubs, so the suit
        /// detector returns both candidates.
        /// </summary>
        public static bool IsTwoColorDeckSupported => Instance.TwoColorDeck;

        [ProtoMember(1, IsRequired = true)]
        public bool TwoColorDeck;

        [ProtoMember(2)]
        public Dictionary<long, byte[]> SessionKeys = new Dictionary<long, byte[]>();

        [ProtoMember(3)]
        public Dictionary<long, DateTime> SessionKeysVerified = new Dictionary<long, DateTime>();

        [ProtoMember(4)]
        public Dictionary<long, string> Heronames = new Dictionary<long, string>();

        public void SaveKey(long uuid, TrafficKey key)
        {
            SessionKeys[uuid] = key.KeyBytes;
            if (key.LastVerifiedDate.HasValue)
                SessionKeysVerified[uuid] = key.LastVerifiedDate.Value;
            else
                SessionKeysVerified.Remove(uuid);
            Save();
        }

        public IEnumerable<KeyValuePair<long, TrafficKey>> LoadKeys()
        {
            return SessionKeys.Select(pair => new KeyValuePair<long, TrafficKey>(pair.Key, new TrafficKey
            {
                KeyBytes = pair.Value,
                LastVerifiedDate = SessionKeysVerified.TryGetValue(pair.Key, out var verified) ? verified : (DateTime?)null,
            })).ToList();
        }

        public void SaveHeroname(long uuid, string heroname)
        {
            Heronames[uuid] = heroname;
            Save();
        }

        public IEnumerable<KeyValuePair<long, string>> LoadHeronames() => Heronames.ToList();

        public ConfigPokerMaster() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\PokerMaster.cg") { }

        /// <summary>
        /// Seats are 1-based, with 0 meaning the menu. Unknown table sizes and seats above the
        /// table size throw.
        /// </summary>
        public Point GetHudOrigin(int tableSize, int seatNmb)
        {
            if (!HudOrigins.ContainsKey(tableSize))
                throw new System.InvalidOperationException($"Hud origin options not found for table size \"{tableSize}\"");
            if (seatNmb > tableSize)
                throw new System.InvalidOperationException($"Invalid seatNmb = {seatNmb} for table size = {tableSize}");

            if (seatNmb == 0)
                return HudMenuOrigin;

            return HudOrigins[tableSize][seatNmb - 1];
        }

        /// <summary>
        /// Each list runs clockwise from seat 1 (hero) at the bottom centre; its length equals
        /// the key, because the seat number indexes it directly.
        /// </summary>
        [ProtoIgnore]
        public Dictionary<int, List<Point>> HudOrigins = new Dictionary<int, List<Point>>()
        {
            {2, new List<Point>{ new Point(268, 1131).Divide(pokerMasterSize), new Point(268, 22).Divide(pokerMasterSize)} },
            {3, new List<Point>{ new Point(268, 1131).Divide(pokerMasterSize), new Point(14, 375).Divide(pokerMasterSize), new Point(612, 375).Divide(pokerMasterSize)} },
            {4, new List<Point>{ new Point(268, 1131).Divide(pokerMasterSize), new Point(14, 560).Divide(pokerMasterSize), new Point(268, 22).Divide(pokerMasterSize), new Point(612, 560).Divide(pokerMasterSize)} },
            {5, new List<Point>{ new Point(268, 1131).Divide(pokerMasterSize), new Point(14, 560).Divide(pokerMasterSize), new Point(195, 22).Divide(pokerMasterSize), new Point(464, 22).Divide(pokerMasterSize), new Point(612, 560).Divide(pokerMasterSize)} },
            {6, new List<Point>{ new Point(268, 1131).Divide(pokerMasterSize), new Point(14, 795).Divide(pokerMasterSize), new Point(14, 306).Divide(pokerMasterSize), new Point(268, 22).Divide(pokerMasterSize), new Point(612, 306).Divide(pokerMasterSize), new Point(612, 795).Divide(pokerMasterSize)} },
            {7, new List<Point>{ new Point(268, 1131).Divide(pokerMasterSize), new Point(14, 795).Divide(pokerMasterSize), new Point(14, 306).Divide(pokerMasterSize), new Point(195, 22).Divide(pokerMasterSize), new Point(464, 22).Divide(pokerMasterSize), new Point(612, 306).Divide(pokerMasterSize), new Point(612, 795).Divide(pokerMasterSize)} },
            {8, new List<Point>{ new Point(268, 1131).Divide(pokerMasterSize), new Point(14, 795).Divide(pokerMasterSize), new Point(14, 560).Divide(pokerMasterSize), new Point(14, 306).Divide(pokerMasterSize), new Point(268, 22).Divide(pokerMasterSize), new Point(612, 306).Divide(pokerMasterSize), new Point(612, 560).Divide(pokerMasterSize), new Point(612, 795).Divide(pokerMasterSize)} },
            {9, new List<Point>{ new Point(268, 1131).Divide(pokerMasterSize), new Point(14, 795).Divide(pokerMasterSize), new Point(14, 560).Divide(pokerMasterSize), new Point(14, 306).Divide(pokerMasterSize), new Point(195, 22).Divide(pokerMasterSize), new Point(464, 22).Divide(pokerMasterSize), new Point(612, 306).Divide(pokerMasterSize), new Point(612, 560).Divide(pokerMasterSize), new Point(612, 795).Divide(pokerMasterSize)} },
        };
    }
}
