/*
 * Describes a filter over poker hands, where boolean flags pick the game, limit and format, and
 * numeric ranges bound the player count, table size, big blind and ante. The PokerGame setter,
 * ClearPokerGameFlags and the field initializers near the end share the game flags, so one game
 * family is set at a time. Hits tests one HandRecord against the filter, and IsSubtypeOf tests
 * whether every hand this filter accepts also fits a broader filter. The equality members and the
 * ProtoBuf and JSON attributes let instances be compared, hashed and serialized.
 */
using System;
using dalbeRel;
using App.Choices;
using HandModels;
using HandRecord = HandModels.HandRecord;
using ZenreVex.Common;
using System.Linq;
using System.Xml.Serialization;

using Newtonsoft.Json;
using ProtoBuf;

namespace ZenreVex.Poker
{
    /// <summary>
    /// ProtoMember tag numbers identify each value in serialized data, so renumbering or reusing a
    /// tag breaks reading data written earlier.
    /// </summary>
    [ProtoContract]
    public class GameTypesRange : IEquatable<GameTypesRange>
    {
        private bool isOmaha;
        private bool isNoLimit;
        private bool isPotLimit;
        private bool isLimit;
        private bool isTourney;
        private bool isZoom;
        private bool isCap;
        private bool isShortDeckFamily;
        private bool isOmahaFive;
        private ShortDeckComboRules shortDeckComboRules;

        /// <summary>
        /// The JSON name stays "IsHoldem" even though the property is named IsTexasHoldem, so
        /// renaming the attribute would break existing JSON.
        /// </summary>
        [JsonProperty("IsHoldem")]
        [ProtoMember(1, IsRequired = true)]
        public bool IsTexasHoldem { get => isTexasHoldem; set => isTexasHoldem = value; }
            
        [ProtoMember(2, IsRequired = true)]
        public bool IsOmaha { get => isOmaha; set => isOmaha = value; }
        [ProtoMember(3, IsRequired = true)]
        public bool IsNoLimit { get => isNoLimit; set => isNoLimit = value; }
        [ProtoMember(4, IsRequired = true)]
        public bool IsPotLimit { get => isPotLimit; set => isPotLimit = value; }
        [ProtoMember(5, IsRequired = true)]
        public bool IsLimit { get => isLimit; set => isLimit = value; }
        [ProtoMember(6, IsRequired = true)]
        public bool IsCash { get => isCash; set => isCash = value; }
        [ProtoMember(7, IsRequired = true)]
        public bool IsTourney { get => isTourney; set => isTourney = value; }
        [ProtoMember(9, IsRequired = true)]
        public bool IsZoom { get => isZoom; set => isZoom = value; }
        [ProtoMember(10, IsRequired = true)]
        public bool IsCap { get => isCap; set => isCap = value; }

        [ProtoMember(11, IsRequired = true)]
        public Range PlayersInHandRange { get => playersInHandRange; set => playersInHandRange = value; }
        [ProtoMember(12, IsRequired = true)]
        public Range BBAmountRange { get => bbAmountRange; set => bbAmountRange = value; }
        [ProtoMember(13, IsRequired = true)]
        public bool IsNoLimitOrPotLimit { get => isNoLimitOrPotLimit; set => isNoLimitOrPotLimit = value; }
        [ProtoMember(14, IsRequired = true)]
        public Range TableSizeRange { get => tableSizeRange; set => tableSizeRange = value; }
        [ProtoMember(15, IsRequired = true)]
        public bool HasStraddlePoster;
        [ProtoMember(16, IsRequired = true)]
        public Range AnteRange { get => anteRange; set => anteRange = value; }
        /// <summary>
        /// A null Room means the filter does not restrict by room, both in Hits and as the broader
        /// side of IsSubtypeOf.
        /// </summary>
        [ProtoMember(17)]
        public Rooms? Room;

        [ProtoMember(18)]
        public bool IsShortDeckFamily { get => isShortDeckFamily; set => isShortDeckFamily = value; }

        [ProtoMember(19)]
        public bool IsOmahaFive { get => isOmahaFive; set => isOmahaFive = value; }

        [ProtoMember(20)]
        public ShortDeckComboRules ShortDeckComboRules { get => shortDeckComboRules; set => shortDeckComboRules = value; }
        /// <summary>
        /// Both short-deck checks need the family flag and the matching combo rules, so a filter
        /// with only one of the two set matches neither.
        /// </summary>
        public bool IsShortDeck => IsShortDeckFamily && ShortDeckComboRules == ShortDeckComboRules.ShortDeck;
        public bool IsShortDeckSbt => IsShortDeckFamily && ShortDeckComboRules == ShortDeckComboRules.ShortDeckSBT;
        /// <summary>
        /// Undefined rules act as a wildcard in Hits and in IsSubtypeOf.
        /// </summary>
        public bool IsUndefinedShortDeckRules => ShortDeckComboRules == ShortDeckComboRules.Undefined;
        public bool IsOmahaFamily => IsOmahaFive || IsOmaha;

        [JsonIgnore]
        public PokerGames NonShortDeckPokeGame
        {
            get
            {
                if (IsTexasHoldem)
                {
                    return PokerGames.TexasHoldem;
                }
                else if (IsOmaha)
                {
                    return PokerGames.Omaha;
                }
                else if (IsOmahaFive)
                {
                    return PokerGames.FiveCardOmaha;
                }
                else
                {
                    throw new InvalidOperationException("PokerGame is not defined in GameTypesRange");
                }
            }
        }
        /// <summary>
        /// This property is write-only. Every case writes all five game fields, so the previous
        /// game selection is fully replaced rather than merged.
        /// </summary>
        public PokerGames PokerGame
        {
            set
            {
                switch (value)
                {
                    case PokerGames.TexasHoldem:
                        IsTexasHoldem = true;
                        IsOmahaFive = false;
                        IsOmaha = false;
                        IsShortDeckFamily = false;
                        ShortDeckComboRules = ShortDeckComboRules.Undefined;
                        break;
                    case PokerGames.Omaha:
                        IsTexasHoldem = false;
                        IsOmaha = true;
                        IsOmahaFive = false;
                        IsShortDeckFamily = false;
                        ShortDeckComboRules = ShortDeckComboRules.Undefined;
                        break;
                    case PokerGames.ShortDeck:
                        IsTexasHoldem = false;
                        IsOmahaFive = false;
                        IsOmaha = false;
                        IsShortDeckFamily = true;
                        ShortDeckComboRules = ShortDeckComboRules.ShortDeck;
                        break;
                    case PokerGames.ShortDeckSBT:
                        IsTexasHoldem = false;
                        IsOmahaFive = false;
                        IsOmaha = false;
                        IsShortDeckFamily = true;
                        ShortDeckComboRules = ShortDeckComboRules.ShortDeckSBT;
                        break;
                    case PokerGames.FiveCardOmaha:
                        IsTexasHoldem = false;
                        IsOmahaFive = true;
                        IsOmaha = false;
                        IsShortDeckFamily = false;
                        ShortDeckComboRules = ShortDeckComboRules.Undefined;
                        break;
                    default:
                        // Any PokerGames value without a case is rejected before any flag changes,
                        // so the object stays as it was.
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }
        /// <summary>
        /// Leaves no game selected, which makes NonShortDeckPokeGame throw until a game is set
        /// again.
        /// </summary>
        public void ClearPokerGameFlags()
        {
            IsTexasHoldem = false;
            IsOmahaFive = false;
            IsOmaha = false;
            IsShortDeckFamily = false;
            ShortDeckComboRules = ShortDeckComboRules.Undefined;
        }
        /// <summary>
        /// Builds a new instance on each read. It turns off the three flags that default to true
        /// and leaves every range at its field default.
        /// </summary>
        public static GameTypesRange Empty
        {
            get
            {
                var range = new GameTypesRange
                {
                    IsTexasHoldem = false,
                    IsCash = false,
                    IsNoLimitOrPotLimit = false
                };
                return range;
            }
        }

        public GameTypesRange()
        {
        }

        /// <summary>
        /// Compares all nineteen members that GetHashCode also combines. IsShortDeckFamily is
        /// compared only through IsShortDeck.
        /// </summary>
        public bool Equals(GameTypesRange other)
        {
            if (other is null) return false;

            if (IsCash != other.IsCash ||
                IsTourney != other.IsTourney ||
                !Equals(PlayersInHandRange, other.PlayersInHandRange) ||
                !TableSizeRange.Equals(other.TableSizeRange) ||
                IsTexasHoldem != other.IsTexasHoldem ||
                IsOmaha != other.IsOmaha ||
                IsOmahaFive != other.IsOmahaFive ||
                IsCap != other.IsCap ||
                IsNoLimitOrPotLimit != other.IsNoLimitOrPotLimit ||
                IsNoLimit != other.IsNoLimit ||
                IsPotLimit != other.IsPotLimit ||
                IsLimit != other.IsLimit ||
                IsZoom != other.IsZoom ||
                !Equals(BBAmountRange, other.BBAmountRange) ||
                HasStraddlePoster != other.HasStraddlePoster ||
                !Equals(AnteRange, other.AnteRange) ||
                Room != other.Room ||
                IsShortDeck != other.IsShortDeck ||
                ShortDeckComboRules != other.ShortDeckComboRules)
            {
                return false;
            }
            return true;
        }

        // other is superset
        public bool IsSubtypeOf(GameTypesRange other)
        {
            if (
                    (other.IsTourney && !IsTourney) ||
                    (other.IsCash && !IsCash) ||
                    (other.IsCap && !IsCap) ||
                    (other.IsTexasHoldem && !IsTexasHoldem) ||
                    (other.IsOmaha && !IsOmaha) ||
                    (other.IsOmahaFive && !IsOmahaFive) ||
                    (other.IsZoom && !IsZoom) ||
                    (other.HasStraddlePoster && !HasStraddlePoster) ||
                    (other.IsPotLimit && !IsPotLimit) ||
                    (other.IsNoLimitOrPotLimit && !IsNoLimitOrPotLimit && !IsNoLimit && !IsPotLimit) ||
                    (other.IsNoLimit && !IsNoLimit) ||
                    (other.IsLimit && !IsLimit) ||
                    (other.Room != null && other.Room != Room) ||
                    ((other.ShortDeckComboRules != ShortDeckComboRules.Undefined) && (other.ShortDeckComboRules != ShortDeckComboRules)) ||
                    (other.IsShortDeckFamily && !IsShortDeckFamily)
                )
            {
                return false;
            }
            // A range on other is skipped entirely when it is the broad 2-to-10 or
            // zero-to-infinity range. Otherwise it must contain this filter's range, with 1e-05
            // passed as the second argument as in every Contains call here.
            if (!other.PlayersInHandRange.IsFrom2To10 && !other.PlayersInHandRange.Contains(PlayersInHandRange, 1e-05))
            {
                return false;
            }
            if (!other.TableSizeRange.IsFrom2To10 && !other.TableSizeRange.Contains(TableSizeRange, 1e-05))
            {
                return false;
            }
            if (!other.BBAmountRange.IsZeroToInf && !other.BBAmountRange.Contains(BBAmountRange, 1e-05))
            {
                return false;
            }
            if (!other.AnteRange.IsZeroToInf && !other.AnteRange.Contains(AnteRange, 1e-05))
            {
                return false;
            }
            return true;
        }

        
        
        /// <summary>
        /// Returns false as soon as any clause rejects the hand, so every set flag and every range
        /// acts as an AND condition. Nullable game flags are compared with == true or != true, so a
        /// null hand value counts as not set.
        /// </summary>
        public bool Hits(HandRecord hand)
        {
            var game = hand.Origin;
            // The straddle test passes when at least one player in the hand posted a straddle.
            bool straddlePoster = hand.Players.Any(player => player.PostedStraddle);
            // True when this filter leaves combo rules undefined, or when the rules resolved from
            // the hand's game equal the filter's rules.
            bool shortDeckRulesDefined = IsUndefinedShortDeckRules || ComboRulesResolver.Resolve(game.PokerGame) == ShortDeckComboRules;
            if (
                (IsTourney && !game.IsTournament) ||
                (IsCash && game.IsTournament) ||
                !PlayersInHandRange.Contains(hand.Players.Count, 1e-05) ||
                !TableSizeRange.Contains(hand.TableSize, 1e-05) ||
                (IsCap && game.IsCap != true) ||
                (IsZoom && game.IsZoom != true) ||
                (IsNoLimit && (game.IsPotLimit == true || game.IsLimit == true)) ||
                (IsPotLimit && game.IsPotLimit != true) ||
                (IsLimit && game.IsLimit != true) ||
                (IsTexasHoldem && game.PokerGame != PokerGames.Holdem) ||
                (IsOmaha && game.PokerGame != PokerGames.Omaha) ||
                (IsOmahaFive && game.PokerGame != PokerGames.OmahaFive) ||
                (HasStraddlePoster && !straddlePoster) ||
                (IsShortDeckFamily && !game.PokerGame.IsShortDeckFamily()) ||
                !shortDeckRulesDefined ||
                !BBAmountRange.Contains(hand.BigBlindAmount, 1e-05) ||
                !AnteRange.Contains(hand.Ante, 1e-05) ||
                (IsNoLimitOrPotLimit && game.IsPotLimit != true && (game.IsLimit == true || game.IsCap == true)) ||
                (Room != null && hand.Room != (Rooms) Room)
            )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// These defaults make a new instance a cash Hold'em NL/PL filter with 2 to 10 players,
        /// table size 0 to 10 and unbounded blind and ante. Empty switches off the three flags.
        /// </summary>
        private bool isTexasHoldem = true;
        private bool isCash = true;
        private Range playersInHandRange = new Range(2, 10);
        private Range bbAmountRange = Range.ZeroToInf;
        private bool isNoLimitOrPotLimit = true;
        private Range tableSizeRange = new Range(0, 10);
        private Range anteRange = Range.ZeroToInf;

        /// <summary>
        /// The exact-type check means an instance of a derived type never equals a base-type
        /// instance, even with the same values.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((GameTypesRange) obj);
        }

        public override int GetHashCode()
        {
            // Multiplying by 397 before each XOR mixes the bits of every member, and unchecked
            // lets the product wrap instead of throwing on overflow.
            unchecked
            {
                int hashCode = HasStraddlePoster.GetHashCode();
                hashCode = (hashCode * 397) ^ Room.GetHashCode();
                hashCode = (hashCode * 397) ^ IsTexasHoldem.GetHashCode();
                hashCode = (hashCode * 397) ^ IsShortDeck.GetHashCode();
                hashCode = (hashCode * 397) ^ ShortDeckComboRules.GetHashCode();
                hashCode = (hashCode * 397) ^ IsOmaha.GetHashCode();
                hashCode = (hashCode * 397) ^ IsOmahaFive.GetHashCode();
                hashCode = (hashCode * 397) ^ IsNoLimit.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPotLimit.GetHashCode();
                hashCode = (hashCode * 397) ^ IsLimit.GetHashCode();
                hashCode = (hashCode * 397) ^ IsCash.GetHashCode();
                hashCode = (hashCode * 397) ^ IsTourney.GetHashCode();
                hashCode = (hashCode * 397) ^ IsZoom.GetHashCode();
                hashCode = (hashCode * 397) ^ IsCap.GetHashCode();
                hashCode = (hashCode * 397) ^ (PlayersInHandRange != null ? PlayersInHandRange.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BBAmountRange != null ? BBAmountRange.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ IsNoLimitOrPotLimit.GetHashCode();
                hashCode = (hashCode * 397) ^ (TableSizeRange != null ? TableSizeRange.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AnteRange != null ? AnteRange.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
