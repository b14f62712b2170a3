/*
 * Packs one player's view of one poker hand into a compact record serialized with protobuf-net.
 * Create copies amounts from the hand, the player and the game. Money is scaled by 100 unless the
 * game uses chips, and many flags and small enums are folded into two long fields, PackedFlags and
 * PackedActions. The flag and enum properties read and write bit fields of those longs through
 * BitHelper. CompareTo orders records by time and then by sequence, and ToUsdAmount converts
 * stored amounts using configured exchange ratios.
 */
using dalbeRel;
using System;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Database;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using ProtoBuf;

namespace Placeholders
{
    /// <summary>
    /// Only the twelve fields marked ProtoMember are serialized, and every property is computed
    /// from them, so tags 1 to 12 identify data already stored and must keep their numbers. As a
    /// struct, a property setter changes only the variable it runs on, so setting a property on a
    /// copy leaves the source unchanged.
    /// </summary>
    [ProtoContract]
    public struct HandRecord : IComparable<HandRecord>
    {
        /// <summary>
        /// Create fills this with the hand's play date, and CompareTo sorts on it first.
        /// </summary>
        [ProtoMember(1)]
        public DateTime Timestamp;
        /// <summary>
        /// Caller-supplied order number that breaks Timestamp ties in CompareTo.
        /// </summary>
        [ProtoMember(2)]
        public int Sequence;

        /// <summary>
        /// Player's winnings: in cents for money games, raw for chip games.
        /// </summary>
        [ProtoMember(3)]
        public int AmountWon;
        /// <summary>
        /// Create fills this from the player's Prize, scaled like AmountWon.
        /// </summary>
        [ProtoMember(4)]
        public int Profit;
        /// <summary>
        /// Create sets this to the hash code of the hand's game number, not to the number itself.
        /// </summary>
        [ProtoMember(5)]
        public int ReferenceHash;
        /// <summary>
        /// Create stores the game's big blind here, scaled like the other amounts; BigBlind and
        /// WinRate read it back.
        /// </summary>
        [ProtoMember(6)]
        public int Stack;
        /// <summary>
        /// Create stores the player's stack here, scaled like the other amounts.
        /// </summary>
        [ProtoMember(7)]
        public int Pot;
        /// <summary>
        /// Highest known VPIP among the opponents Create scans, truncated to a whole number; 0 when
        /// none has stats.
        /// </summary>
        [ProtoMember(8)]
        public byte Vpip;
        /// <summary>
        /// Bit-packed table format, game type, room, currency and player counts, which the
        /// properties below read and write.
        /// </summary>
        [ProtoMember(9)]
        public long PackedFlags;
        [ProtoMember(10)]
        public long TournamentId;

        /// <summary>
        /// Bit-packed action data: preflop, flop, turn and river rows, cell index, last street and
        /// showdown street, then single-bit flags and small counts.
        /// </summary>
        [ProtoMember(11)]
        public long PackedActions;

        /// <summary>
        /// Player's rebate in cents; Create sets it to 0 for chip games.
        /// </summary>
        [ProtoMember(12)]
        public int Cost;

        public bool IsSitOut { get => BitHelper.GetBoolFromBits(PackedFlags, 0); set => PackedFlags = BitHelper.SetBool(PackedFlags, 0, value); }
        public bool IsMultiway { get => BitHelper.GetBoolFromBits(PackedFlags, 1); set => PackedFlags = BitHelper.SetBool(PackedFlags, 1, value); }
        public bool IsStraddled { get => BitHelper.GetBoolFromBits(PackedFlags, 2); set => PackedFlags = BitHelper.SetBool(PackedFlags, 2, value); }
        public int PositionCount => (int)BitHelper.GetBitsCount((int)Position, true);
        public Positions Position { get => (Positions)BitHelper.GetBits(PackedFlags, 11, 3); set => PackedFlags = BitHelper.SetBits(PackedFlags, (long)value, 11, 3); }



        /// <summary>
        /// Stores only the bit index of a flag (log2 of its value) and rebuilds the flag as 1
        /// shifted by that index, so one position round-trips: a value of 16 is stored as 4 and
        /// reads back as 16.
        /// </summary>
        public Positions PositionsInPot { get => (Positions)(1 << (int)(BitHelper.GetBits(PackedFlags, 4, 14))); set => PackedFlags = BitHelper.SetBits(PackedFlags, (long)Math.Log((int)value, 2), 4, 14); }
        /// <summary>
        /// Sizes 2 to 9 are stored as the size minus 2 in a 3-bit field (6 is stored as 4). A size
        /// of 10 does not fit, so it sets bit 34 instead, and the getter checks that bit first.
        /// </summary>
        public int MaxPlayers
        {
            get
            {
                if (BitHelper.GetBoolFromBits(PackedFlags, 34))
                    return 10;

                return (int)(BitHelper.GetBits(PackedFlags, 3, 22)) + 2;
            }
            set
            {
                if (value == 10)
                {
                    PackedFlags = BitHelper.SetBool(PackedFlags, 34, true);
                    return;
                }

                PackedFlags = BitHelper.SetBits(PackedFlags, (long)value - 2, 3, 22);
            }
        }
        /// <summary>
        /// Same encoding as MaxPlayers, with bit 35 as its ten-player flag.
        /// </summary>
        public int MinPlayers
        {
            get
            {

                if (BitHelper.GetBoolFromBits(PackedFlags, 35))
                    return 10;

                return (int)(BitHelper.GetBits(PackedFlags, 3, 25)) + 2;
            }
            set
            {
                if (value == 10)
                {
                    PackedFlags = BitHelper.SetBool(PackedFlags, 35, true);
                    return;
                }

                PackedFlags = BitHelper.SetBits(PackedFlags, (long)value - 2, 3, 25);
            }
        }

        public bool IsStealAttempt { get => BitHelper.GetBoolFromBits(PackedFlags, 28); set => PackedFlags = BitHelper.SetBool(PackedFlags, 28, value); }
        public bool IsRake { get => BitHelper.GetBoolFromBits(PackedFlags, 29); set => PackedFlags = BitHelper.SetBool(PackedFlags, 29, value); }
        public bool IsFlopSeen { get => BitHelper.GetBoolFromBits(PackedFlags, 30); set => PackedFlags = BitHelper.SetBool(PackedFlags, 30, value); }

        /// <summary>
        /// A 3-bit field holds 0 to 7. Larger currency values set bit 45 and store the value minus
        /// 7, and the getter adds the 7 back. Example: 9 sets the bit and stores 2, which reads
        /// back as 9.
        /// </summary>
        public Currencies Currency
        {
            get
            {
                var currency = BitHelper.GetBits(PackedFlags, 3, 31);
                return BitHelper.GetBoolFromBits(PackedFlags, 45) ? (Currencies)(currency + 7) : (Currencies)currency;
            }
            set
            {
                PackedFlags = BitHelper.SetBool(PackedFlags, 45, (int)value > 7);
                PackedFlags = BitHelper.SetBits(PackedFlags, (int)value > 7 ? (int)value - 7 : (int)value, 3, 31);
            }
        }

        public bool IsTournament { get => BitHelper.GetBoolFromBits(PackedFlags, 36); set => PackedFlags = BitHelper.SetBool(PackedFlags, 36, value); }
        /// <summary>
        /// The setter writes only the 7-bit field. When that field reads 0, the getter falls back
        /// to a 4-bit field lower in PackedFlags, so a room written only there is still reported.
        /// </summary>
        public Rooms Room
        {
            get
            {
                var value = BitHelper.GetBits(PackedFlags, 7, 37);
                if (value == 0)
                    return (Rooms)BitHelper.GetBits(PackedFlags, 4, 18);
                return (Rooms)value;
            }
            set => PackedFlags = BitHelper.SetBits(PackedFlags, (long)value, 7, 37);
        }
        public bool IsCashGame { get => BitHelper.GetBoolFromBits(PackedFlags, 44); set => PackedFlags = BitHelper.SetBool(PackedFlags, 44, value); }
        public bool IsKnockout { get => BitHelper.GetBoolFromBits(PackedFlags, 46); set => PackedFlags = BitHelper.SetBool(PackedFlags, 46, value); }
        public bool IsZoom { get => BitHelper.GetBoolFromBits(PackedFlags, 47); set => PackedFlags = BitHelper.SetBool(PackedFlags, 47, value); }
        public bool IsShortDeck { get => BitHelper.GetBoolFromBits(PackedFlags, 48); set => PackedFlags = BitHelper.SetBool(PackedFlags, 48, value); }
        public bool IsPotLimit { get => BitHelper.GetBoolFromBits(PackedFlags, 49); set => PackedFlags = BitHelper.SetBool(PackedFlags, 49, value); }
        public bool IsLimit { get => BitHelper.GetBoolFromBits(PackedFlags, 50); set => PackedFlags = BitHelper.SetBool(PackedFlags, 50, value); }
        public bool IsCap { get => BitHelper.GetBoolFromBits(PackedFlags, 51); set => PackedFlags = BitHelper.SetBool(PackedFlags, 51, value); }
        public bool IsSpecialDeck => IsKnockout || IsShortDeck;
        /// <summary>
        /// Knockout is checked first, so a record flagged as both knockout and short deck yields
        /// ShortDeck; with neither flag the result is Undefined.
        /// </summary>
        public ShortDeckComboRules ComboRules
        {
            get
            {
                if (IsKnockout)
                    return ShortDeckComboRules.ShortDeck;

                if (IsShortDeck)
                    return ShortDeckComboRules.ShortDeckSBT;

                return ShortDeckComboRules.Undefined;
            }
        }
        /// <summary>
        /// False as soon as any one of tournament, knockout, zoom or short deck is set.
        /// </summary>
        public bool IsStandardDeck => !IsTournament && !IsKnockout && !IsZoom && !IsShortDeck;

        /// <summary>
        /// Create sets IsRake for chip games, where Stack holds the raw big blind. Otherwise Stack
        /// is in cents and is divided back, so 50 gives 0.5.
        /// </summary>
        public double BigBlind => !IsRake ? Stack / 100.0 : Stack;

        /// <summary>
        /// AmountWon and Stack share the same scaling, so this is the amount won in big blinds; 150
        /// over 50 gives 3. Double division means a zero Stack yields infinity or NaN instead of
        /// throwing.
        /// </summary>
        public double WinRate => (double)AmountWon / Stack;

        public bool IsNotPreflopAllIn => BitHelper.GetBoolFromBits(PackedFlags, 1) == false && BitHelper.GetBoolFromBits(PackedFlags, 0) == false;

        public PreflopActionRows PreflopActions { get => (PreflopActionRows)BitHelper.GetBits(PackedActions, 5, 0); set => PackedActions = BitHelper.SetBits(PackedActions, (long)value, 5, 0); }

        public PostflopActionRows FlopActions { get => (PostflopActionRows)BitHelper.GetBits(PackedActions, 6, 5); set => PackedActions = BitHelper.SetBits(PackedActions, (long)value, 6, 5); }
        public PostflopActionRows TurnActions { get => (PostflopActionRows)BitHelper.GetBits(PackedActions, 6, 11); set => PackedActions = BitHelper.SetBits(PackedActions, (long)value, 6, 11); }
        public PostflopActionRows RiverActions { get => (PostflopActionRows)BitHelper.GetBits(PackedActions, 6, 17); set => PackedActions = BitHelper.SetBits(PackedActions, (long)value, 6, 17); }
        /// <summary>
        /// A stored 255 stands for no cell: the setter writes 255 for null, and the getter maps it
        /// back to null.
        /// </summary>
        public int? CellIndex
        {
            get
            {
                var value = (int)BitHelper.GetBits(PackedActions, 16, 23);

                if (value == 255)
                    return null;

                return value;
            }
            set => PackedActions = BitHelper.SetBits(PackedActions, value != null ? value.Value : 255, 16, 23);
        }

        /// <summary>
        /// Streets.None is stored as 0 and any other street as its value minus 2 in a 2-bit field;
        /// the getter adds 2 back to any non-zero stored value.
        /// </summary>
        public Streets LastStreet
        {
            get
            {
                var value = BitHelper.GetBits(PackedActions, 2, 39);
                return (Streets)(value == 0 ? 00 : value + 2);
            }
            set
            {
                if (value == Streets.None)
                    PackedActions = BitHelper.SetBits(PackedActions, 0, 2, 39);
                else
                    PackedActions = BitHelper.SetBits(PackedActions, (long)(value - 2), 2, 39);
            }
        }

        /// <summary>
        /// Bit 41 says whether a showdown street is present, and the two bits after it hold the
        /// street minus 2, clamped at 0. Setting null clears all three bits, so the getter then
        /// returns null.
        /// </summary>
        public Streets? ShowdownStreet
        {
            get
            {
                if (!BitHelper.GetBoolFromBits(PackedActions, 41))
                    return null;

                var value = BitHelper.GetBits(PackedActions, 2, 42);
                return (Streets)(value == 0 ? 00 : value + 2);
            }
            set
            {
                if (value == null)
                    PackedActions = BitHelper.SetBits(PackedActions, 0, 3, 41);
                else
                {
                    PackedActions = BitHelper.SetBool(PackedActions, 41, true);
                    PackedActions = BitHelper.SetBits(PackedActions, Math.Max(0, (int)value.Value - 2), 2, 42);
                }
            }
        }

        public bool IsRaisedPreflop { get => BitHelper.GetBoolFromBits(PackedActions, 44); set => PackedActions = BitHelper.SetBool(PackedActions, 44, value); }
        public bool IsCbet { get => BitHelper.GetBoolFromBits(PackedActions, 45); set => PackedActions = BitHelper.SetBool(PackedActions, 45, value); }
        public bool IsThreeBet { get => BitHelper.GetBoolFromBits(PackedActions, 46); set => PackedActions = BitHelper.SetBool(PackedActions, 46, value); }
        public PreflopActionFacing PreflopFacing { get => (PreflopActionFacing)BitHelper.GetBits(PackedActions, 4, 47); set => PackedActions = BitHelper.SetBits(PackedActions, (long)value, 4, 47); }
        public PlayersCountOnFlop PlayersOnFlop { get => (PlayersCountOnFlop)BitHelper.GetBits(PackedActions, 2, 51); set => PackedActions = BitHelper.SetBits(PackedActions, (long)value, 2, 51); }
        public bool IsAllInFlop { get => BitHelper.GetBoolFromBits(PackedActions, 53); set => PackedActions = BitHelper.SetBool(PackedActions, 53, value); }
        /// <summary>
        /// Stores the bit index of a single position flag plus 1 in 4 bits, keeping 0 for null. A
        /// position value of 8 has index 3, is stored as 4 and reads back as 1 &lt;&lt; 3 = 8.
        /// </summary>
        public Positions? LastAggressor
        {
            get
            {
                var value = (int)BitHelper.GetBits(PackedActions, 4, 54);

                if (value == 0)
                    return null;

                return (Positions)(1 << (value - 1));
            }
            set
            {
                if (value == null)
                    PackedActions = BitHelper.SetBits(PackedActions, 0, 4, 54);
                else
                    PackedActions = BitHelper.SetBits(PackedActions, (int)Math.Log((int)value.Value, 2) + 1, 4, 54);
            }
        }

        /// <summary>
        /// Builds a record for one player in one hand. Unless the game uses chips, money amounts
        /// are multiplied by 100 and rounded, so an AmountWon of 1.237 becomes 124. In chip games
        /// amounts are truncated to int, IsRake is set, and the tournament id is stored instead of
        /// the currency.
        /// </summary>
        public static HandRecord Create(HandModels.HandRecord hand, PlayerState player, int sequence, PlayersBaseStatsRepository playersBaseStatsRepository)
        {
            var game = hand.Game;
            var combo = game.Combo;

            var record = new HandRecord();
            record.Timestamp = hand.DatePlayed;
            record.Sequence = sequence;

            record.AmountWon = combo.UsesChips ? (int)player.AmountWon : (int)Common.DoubleExtensions.Rounded(player.AmountWon * 100, 0);
            record.Cost = combo.UsesChips ? 0 : (int)Common.DoubleExtensions.Rounded(player.Rebate * 100, 0);
            record.Profit = combo.UsesChips ? (int)player.Prize : (int)Common.DoubleExtensions.Rounded(player.Prize * 100, 0);
            record.IsStealAttempt = player.IsFixed;
            record.ReferenceHash = hand.GameNumber.GetHashCode();
            record.Stack = combo.UsesChips ? (int)game.BigBlind : (int)Common.DoubleExtensions.Rounded(game.BigBlind * 100, 0);
            // Game size goes into MaxPlayers and the number of players in the hand into
            // MinPlayers, both with the packed encoding above.
            record.MaxPlayers = (byte)game.MaxPlayers;
            record.Room = hand.Room;
            record.PositionsInPot = player.SeatPosition;
            record.Pot = combo.UsesChips ? (int)player.Stack : (int)Common.DoubleExtensions.Rounded(player.Stack * 100, 0);

            record.IsSitOut = combo.IsSitOut;
            record.IsMultiway = combo.IsMultiway;
            record.IsStraddled = combo.HasStraddle;
            record.IsTournament = combo.IsTournament;
            record.IsFlopSeen = combo.IsFlopSeen;
            record.MinPlayers = (byte)hand.Players.Count;

            record.PreflopActions = player.PreflopActions;
            record.FlopActions = player.FlopActions;
            record.TurnActions = player.TurnActions;
            record.RiverActions = player.RiverActions;
            record.PreflopFacing = player.PreflopFacing;
            // Null when the combo has no preflop cells or the player's pocket cards are
            // unavailable; CellIndex stores that null as 255.
            record.CellIndex = combo.HasPreflopCells() ? player.GetHoldemPocketCards()?.GetPreflopCellNmb() : null;
            record.LastStreet = player.LastStreet;
            record.ShowdownStreet = player.GetFinalStreet();

            // These flags take player properties with different names: IsFacingRaise,
            // IsFacingAllIn and IsSettled. IsStealAttempt above likewise comes from IsFixed.
            record.IsRaisedPreflop = player.IsFacingRaise;
            record.IsCbet = player.IsFacingAllIn;
            record.IsThreeBet = player.IsSettled;
            // A missing flop player list counts as 0 players before conversion.
            record.PlayersOnFlop = PlayersCountOnFlopHelper.ToPlayersCountOnFlop(hand.GetPlayersOnStreet(Streets.Flop)?.Count ?? 0);
            record.IsAllInFlop = hand.IsAllInOnFlop();
            record.LastAggressor = hand.LastAggressorPosition;
            record.IsCashGame = hand.IsCashGame;
            record.IsKnockout = combo.IsKnockout;
            record.IsShortDeck = combo.IsShortDeck;
            record.IsZoom = combo.IsZoom;
            // The origin's values are nullable, and == true turns null into false.
            record.IsPotLimit = hand.Origin.IsPotLimit == true;
            record.IsLimit = hand.Origin.IsLimit == true;
            record.IsCap = hand.Origin.IsCap == true;

            if (combo.UsesChips)
            {
                record.IsRake = true;
                record.TournamentId = hand.TournamentInfo.TournamentId ?? 0;
            }
            else
            {
                record.Currency = game.Currency;
            }

            var positions = default(Positions);
            var maxVpip = 0.0;
            // Takes the union of seat positions of opponents who are not regulars, and the highest
            // VPIP among those with known stats. With no such opponent, Position stays empty and
            // Vpip stays 0.
            foreach (var opponent in hand.Players.Where(p => !p.IsAllInPreflop && !ReferenceEquals(p, hand.Hero)))
            {
                positions |= opponent.SeatPosition;
                // A null repository skips the lookup, leaving the maximum at 0.
                var stats = playersBaseStatsRepository?.Get(opponent.Nickname, hand.Room);
                if (stats != null && stats.Vpip > maxVpip)
                    maxVpip = stats.Vpip;
            }

            record.Position = positions;
            // The byte cast drops the fraction, so 27.8 is stored as 27.
            record.Vpip = (byte)maxVpip;
            return record;
        }

        /// <summary>
        /// Orders by Timestamp, then breaks ties by Sequence.
        /// </summary>
        public int CompareTo(HandRecord other)
        {
            var result = Timestamp.CompareTo(other.Timestamp);
            if (result == 0)
                result = Sequence.CompareTo(other.Sequence);

            return result == 0 ? 1 : result;
        }

        /// <summary>
        /// USD and chip amounts pass through unchanged. EUR, GBP and INR are divided by their
        /// ratio, read from ConfigCurrencies.I on each call. Any other unit throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static double ToUsdAmount(int value, AmountUnits unit)
        {
            if (unit == AmountUnits.USD || AmountUnits.Chip == unit)
                return value;

            if (unit == AmountUnits.EUR)
                return value / ZenreVex.Config.ConfigCurrencies.I.EuroToUsdRatio;

            if (unit == AmountUnits.GBP)
                return value / ZenreVex.Config.ConfigCurrencies.I.PountToUsdRatio;

            if (unit == AmountUnits.INR)
                return value / ZenreVex.Config.ConfigCurrencies.I.RupeeToUsdRatio;

            throw new ArgumentOutOfRangeException(nameof(unit));
        }
    }
}
