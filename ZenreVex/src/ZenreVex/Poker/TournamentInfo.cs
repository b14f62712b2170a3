/*
 * Holds per-tournament data serialised with protobuf-net. It has a few plain members plus one
 * packed long, BitData, and most properties read and write fixed bit ranges of BitData through
 * BitHelper. Every packed setter rewrites BitData, so a new property must use a range that no
 * existing one uses. DetectIsMtt infers the multi-table flag from a hand and stores the answer
 * back into BitData. It also records the first table's hash, so one instance is updated across
 * successive hands of the same tournament.
 */
using System;
using System.Linq;
using ProtoBuf;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Parsing;
using HandModels;

namespace ZenreVex.Poker
{
    [ProtoContract]
    public class TournamentInfo : IHasId<long>
    {
        /// <summary>
        /// Backing field for Id, which is serialised as member 1 through the property.
        /// </summary>
        private long _id;
        [ProtoMember(2)] public float? BuyIn;
        [ProtoMember(3)] public float? Rake;
        [ProtoMember(4)] public short InitialStacksize;
        [ProtoMember(5)] public int TotalPlayers;
        [ProtoMember(6)] public long BitData;
        /// <summary>
        /// Zero means no table has been seen yet; DetectIsMtt fills it from the first hand's table
        /// name.
        /// </summary>
        [ProtoMember(7)] public int TableIdHash;
        /// <summary>
        /// One-byte id that UniqueTournamentName maps to and from a name through
        /// ConfigFeaturedTournaments.
        /// </summary>
        [ProtoMember(8)] public byte UniqueTournamentNameId;

        [ProtoMember(1)]
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Just BuyIn widened to double; null stays null.
        /// </summary>
        public double? RebuyAmount => BuyIn == null ? null : (double?)BuyIn;

        public double? InitialStacksizeInBb
        {
            // Null when either value is zero or negative, which also avoids dividing by zero. For
            // example, 1500 chips with a 20-chip big blind gives 75.
            get { return InitialStacksize <= 0 || InitialBbAmount <= 0 ? (double?) null : (double)InitialStacksize / InitialBbAmount; }
        }

        public int TableSize
        {
            // Stored minus 2 in a 3-bit field, so sizes 2 through 9 fit; a 6-seat table is stored
            // as 4.
            get { return (int) BitHelper.GetBits(BitData, 3, 2) + 2; }
            set { BitData = BitHelper.SetBits(BitData, value - 2, 3, 2); }
        }

        public TournamentSpeedTypes SpeedType
        {
            get { return (TournamentSpeedTypes)BitHelper.GetBits(BitData, 2, 0); }
            set { BitData = BitHelper.SetBits(BitData, (int) value, 2, 0); }
        }

        /// <summary>
        /// Has bounty (Pko, Domination, Mystery, etc)
        /// </summary>
        public bool HasBounty
        {
            get { return BitHelper.GetBoolFromBits(BitData, 9); }
            set { BitData = BitHelper.SetBool(BitData, 9, value); }
        }

        public int InitialBbAmount
        {
            get { return (int) BitHelper.GetBits(BitData, 9, 10); }
            set { BitData = BitHelper.SetBits(BitData, (short) value, 9, 10); }
        }

        public Currencies Currency
        {
            get
            {
                long currencyTypeId = BitHelper.GetBits(BitData, 3, 20);

                bool otherCurrency = BitHelper.GetBoolFromBits(BitData, 35);
                // The flag marks values that were stored shifted down by 7, so 7 is added back.
                if (otherCurrency)
                {
                    return (Currencies)(currencyTypeId + 7);
                }

                return (Currencies) currencyTypeId;
            }
            set
            {
                // Values up to 7 fit the 3-bit field directly. Higher values set the flag and
                // store value minus 7, so currency 9 is stored as 2 with the flag and read back as
                // 2 + 7.
                bool otherCurrency = (int) value > 7;

                BitData = BitHelper.SetBool(BitData, 35, otherCurrency);

                BitData = BitHelper.SetBits(BitData, 
                    (int) (otherCurrency ? value - 7 : value), 3, 20);
            }
        }

        public bool? IsMtt
        {
            get { return BitHelper.GetNullableBoolFromBits(BitData, 23); }
            set { BitData = BitHelper.SetNullableBool(BitData, value, 23); }
        }

        // Is Double or Nothing SNG.
        public bool IsDoubleOrNothing
        {
            get { return BitHelper.GetBoolFromBits(BitData, 25); }
            set { BitData = BitHelper.SetBool(BitData, 25, value); }
        }

        public bool IsOmaha
        {
            get { return BitHelper.GetBoolFromBits(BitData, 26); }
            set { BitData = BitHelper.SetBool(BitData, 26, value); }
        }

        public bool IsLimit
        {
            get { return BitHelper.GetBoolFromBits(BitData, 27); }
            set { BitData = BitHelper.SetBool(BitData, 27, value); }
        }

        public Rooms Room
        {
            get
            {
                // A zero in the 7-bit field at offset 28 makes the getter fall back to the 4-bit
                // field at offset 5, so records holding the room only there still resolve. The
                // setter writes only the 7-bit field.
                var value1 = (Rooms)BitHelper.GetBits(BitData, 7, 28);
                if (value1 == 0)
                {
                    return (Rooms)BitHelper.GetBits(BitData, 4, 5);
                }
                return value1;
            }

            set { BitData = BitHelper.SetBits(BitData, (int)value, 7, 28); }
        }

        public bool IsShortDeck
        {
            get { return BitHelper.GetBoolFromBits(BitData, 36); }
            set { BitData = BitHelper.SetBool(BitData, 36, value); }
        }

        public bool IsOmahaFive
        {
            get { return BitHelper.GetBoolFromBits(BitData, 37); }
            set { BitData = BitHelper.SetBool(BitData, 37, value); }
        }

        public bool IsShortDeckSbt
        {
            get { return BitHelper.GetBoolFromBits(BitData, 38); }
            set { BitData = BitHelper.SetBool(BitData, 38, value); }
        }

        public bool? DetectIsMtt(HandRecord hand)
        {
            // A stored answer wins, so detection runs only until it first reaches a verdict. Each
            // assignment below both persists into BitData and returns the value.
            if (IsMtt != null)
            {
                return IsMtt;
            }

            // More than ten entrants, or more than one prize pool, is taken as proof of a
            // multi-table event.
            if (TotalPlayers > 10)
            {
                return IsMtt = true;
            }

            if (hand.TotalPrizePools > 1)
            {
                return IsMtt = true;
            }

            // The first hand records its table. A later hand at a different table is taken as
            // multi-table, because players were moved between tables.
            int tableHash = hand.TableName.GetHashCode();
            
            if (TableIdHash == 0)
            {
                TableIdHash = tableHash;
            }
            else if (TableIdHash != tableHash)
            {
                return IsMtt = true;
            }

            // The loop stops at the first departed player that settles the question. A place above
            // 11 means multi-table, and a paid departure in the one room checked means not
            // multi-table, so the order of players can change the outcome.
            foreach (PlayerState player in hand.Players.Where(x => x.TournamentInfo.LeftTournament))
            {
                if (player.TournamentInfo.Place > 11)
                {
                    IsMtt = true;
                    return IsMtt;
                }

                if (player.TournamentInfo.Prize > 0 && hand.Room == Rooms.PokerStars)
                {
                    IsMtt = false;
                    return IsMtt;
                }
            }

            if (hand.Players.Any(x => x.TournamentInfo.LeftTournament && x.TournamentInfo.Place > 11))
            {
                return IsMtt = true;
            }

            if (hand.TournamentInfo.SpecialTournamentInfo != null && hand.TournamentInfo.SpecialTournamentInfo.IsMtt)
            {
                return IsMtt = true;
            }

            // Double or Nothing events and a single prize pool are both taken as single-table.
            if (hand.TournamentInfo.IsDoubleOrNothing == true)
            {
                return IsMtt = false;
            }

		    if (hand.TotalPrizePools == 1)
		    {
                return IsMtt = false;
		    }

            // Reached only while IsMtt is still null, so the answer stays undecided and a later
            // hand can settle it.
            return IsMtt;
        }

        public string UniqueTournamentName
        {
            get
            {
                // The name is stored as a one-byte id and mapped in both directions by
                // ConfigFeaturedTournaments.
                return ConfigFeaturedTournaments.GetUniqueName(UniqueTournamentNameId);
            }

            set { UniqueTournamentNameId = ConfigFeaturedTournaments.GetUniqueNameId(value); }
        }
    }
}
