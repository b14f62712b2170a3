using System;
using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using HandModels;
using ProtoBuf;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace App.Choices
{
    /// <summary>
    /// Protobuf contract: the state of a PokerMaster room as the server sends it (RoomStateChange.Room):
    /// settings, the players by seat, the stage of the hand, its game number and the board.
    /// Tags 1 to 5 are the wire contract.
    /// </summary>
    [ProtoContract]
    public class StateDetails
    {
        [ProtoMember(1)]
        public RoomSettings Settings { get; set; } = new RoomSettings();

        [ProtoMember(2)]
        public List<ScPlayerState> Players { get; set; } = new List<ScPlayerState>();

        [ProtoMember(3)]
        public Priority Command { get; set; }

        [ProtoMember(4)]
        public long GameNumber { get; set; }

        [ProtoMember(5)]
        public int[] BoardCardCodes { get; set; }

        /// <summary>
        /// The pots and who won them, sent with the end of the hand; null before.
        /// </summary>
        [ProtoMember(6)]
        public WinInfo WinInfo { get; set; }

        public long GetGameNumber() => GameNumber;


        /// <summary>
        /// The board as card names ("AhKd7c"); null when no board was sent.
        /// </summary>
        public string GetBoard() => BoardCardCodes == null ? null : Cards.GetCardsName(BoardCardCodes);

        public bool IsStraddleEnabled() => Settings.Straddle > 0;

        /// <summary>
        /// The players on a seat: neither folded nor an empty slot.
        /// </summary>
        public IEnumerable<ScPlayerState> GetSeatedPlayers() => Players.Where(p => p != null && !p.IsUnused());

        public ScPlayerState FindPlayer(long uuid) => Players.FirstOrDefault(p => p?.Player != null && p.Player.HandId == uuid);

        public int GetSeatIndex(long uuid) => Players.FindIndex(p => p?.Player != null && p.Player.HandId == uuid);

        public ScPlayerState FindPlayerByNick(string nick) => GetSeatedPlayers().FirstOrDefault(p => p.GetNickname() == nick);

        /// <summary>
        /// The street the command plays on; null for the commands before the deal and after the
        /// river.
        /// </summary>
        public Streets? GetStreet() => Command.ToStreet();

        /// <summary>
        /// How far seats are turned after the hero is put first: onto the seat preferred for the
        /// table size at PokerMaster tables (room options); none without a preferred seat.
        /// </summary>
        public static int GetSeatOffset(int tableSize) => Math.Max(0, ConfigRooms.Instance.GetPreferedSeat(tableSize, Rooms.PokerMaster) - 1);

        public int GetSeatIndex(string nick) => Players.FindIndex(p => p?.Player != null && p.GetNickname() == nick);

        public override string ToString() => $"#{GameNumber} {Command} [{Settings}] players: {string.Join(", ", Players)}";
    }
}
