/*
 * Holds a lightly parsed hand: the raw history text, room, game number, date, format and
 * per-player data. FromLiveHand builds one from a HandRecord, and GetPlayerData finds a player's
 * entry by nickname.
 */
using ZenreVex.Poker;
using ZenreVex.Poker.Enums;
using HandModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZenreVex.ParseAndProcess
{
    public class HandLightParseResult
    {
        public StringBuilder HH { get; set; }
        public Rooms Room
        {
            get { return _room; }
            // Every assignment, including those in the constructor and FromLiveHand, stores the
            // ConvertToNetwork result rather than the value given.
            set { _room = value.ConvertToNetwork(); }
        }

        private Rooms _room;


        public long GameNumber { get; set; }
        public DateTime? DatePlayed { get; set; }

        public HhFormats? HhFormat { get; set; }

        /// <summary>
        /// Starts empty, so a lookup on a new instance returns null instead of throwing.
        /// </summary>
        public List<PlayerLightParseData> PlayersParseData = new List<PlayerLightParseData>();

        public HandLightParseResult() { }

        public HandLightParseResult(Rooms room, StringBuilder hh, HhFormats hhFormat)
        {
            Room = room;
            HH = hh;
            HhFormat = hhFormat;
        }

        public PlayerLightParseData GetPlayerData(string nickname)
        {
            // Exact, case-sensitive match. With duplicate nicknames the first entry wins, and null
            // means no match.
            return PlayersParseData.FirstOrDefault(h => h.Nickname == nickname);
        }

        public static HandLightParseResult FromLiveHand(HandRecord hand, StringBuilder hh)
        {
            if (hand == null) throw new ArgumentNullException(nameof(hand));
            if (hh == null) throw new ArgumentNullException(nameof(hh));

            // HhFormat is not set here, so it stays null.
            var result = new HandLightParseResult()
            {
                HH = hh,
                Room = hand.GetRoom(),
                GameNumber = hand.GameNumber,
                DatePlayed = hand.DatePlayed,
                PlayersParseData = hand.Players.Select(f => PlayerLightParseData.FromLivePlayerInfo(f, hand)).ToList(),
            };

            return result;
        }
    }
}
