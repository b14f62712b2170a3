/*
 * Stores one record as a protobuf contract: identifiers, names, counts, times, card and action
 * text, money totals and several enum-typed states, each property bound to its own wire key.
 * Beyond storage it only offers read helpers. ParseNumericId turns Identifier into a number,
 * GetIdentifierText and a set of short aliases re-expose existing properties, and ToString joins
 * Identifier, PlayerName and HandId for display. Nothing is computed ahead or cached, so each
 * accessor reflects the current property values.
 */
using System;
using ProtoBuf;
using HandModels;

namespace App.Choices
{
    /// <summary>
    /// Field numbers 1 to 28 are the wire keys, so renumbering or reusing one breaks records that
    /// were already serialized.
    /// </summary>
    [ProtoContract]
    public class CardRef
    {
        [ProtoMember(1)]
        public long HandId { get; set; }

        [ProtoMember(2)]
        public Direction Seat { get; set; }

        [ProtoMember(3)]
        public string TableName { get; set; }

        [ProtoMember(4)]
        public string TableId { get; set; }

        [ProtoMember(5)]
        public string PlayerName { get; set; }

        [ProtoMember(6)]
        public string PlayerId { get; set; }

        [ProtoMember(7)]
        public LogLevel Board { get; set; }

        [ProtoMember(8)]
        public int Ante { get; set; }

        [ProtoMember(9)]
        public long Timestamp { get; set; }

        [ProtoMember(10)]
        public string Description { get; set; }

        [ProtoMember(11)]
        public long StartTime { get; set; }

        [ProtoMember(12)]
        public long EndTime { get; set; }

        [ProtoMember(13)]
        public int MaxPlayers { get; set; }

        [ProtoMember(14)]
        public int SeatCount { get; set; }

        [ProtoMember(15)]
        public long ElapsedMs { get; set; }

        [ProtoMember(16)]
        public int Level { get; set; }

        [ProtoMember(17)]
        public int Position { get; set; }

        [ProtoMember(18)]
        public string Notes { get; set; }

        [ProtoMember(19)]
        public string[] Cards { get; set; }

        [ProtoMember(20)]
        public string[] Actions { get; set; }

        [ProtoMember(21)]
        public long Balance { get; set; }

        [ProtoMember(22)]
        public long Winnings { get; set; }

        [ProtoMember(23)]
        public Mode Status { get; set; }

        [ProtoMember(24)]
        public ThreeLetterCase Timing { get; set; }

        [ProtoMember(25)]
        public string Summary { get; set; }

        [ProtoMember(26)]
        public string Source { get; set; }

        [ProtoMember(27)]
        public int Version { get; set; }

        [ProtoMember(28)]
        public string Identifier { get; set; }

        /// <summary>
        /// Returns 0 when Identifier is null, empty or whitespace. Any other non-numeric text makes
        /// long.Parse throw rather than return 0.
        /// </summary>
        public long ParseNumericId()
        {
            if (!string.IsNullOrWhiteSpace(Identifier))
            {
                // long.Parse's default style allows surrounding whitespace, so both "42" and " 42
                // " yield 42.
                return long.Parse(Identifier);
            }
            return 0;
        }

        public string GetIdentifierText()
        {
            return Identifier;
        }

        /// <summary>
        /// These aliases read the same storage as named members: A and Uuid give HandId, C gives
        /// PlayerName, and n, Nick and GetNick give Identifier. The o alias goes through
        /// GetIdentifierText, and O goes through ParseNumericId, so O throws in the same cases.
        /// </summary>
        public long A => HandId;
        public string C => PlayerName;
        public string o() => GetIdentifierText();
        public string n => Identifier;
        public long O() => ParseNumericId();
        public string Nick => Identifier;
        public long Uuid => HandId;
        public string GetNick() => Identifier;

        public override string ToString()
        {
            // Interpolation renders a null Identifier or PlayerName as empty text instead of
            // throwing, so this works on a freshly deserialized record missing those fields.
            return $"{Identifier} ({PlayerName}) ({HandId}))";
        }
    }
}
