/*
 * Captures a table snapshot built from a RoomStateChange: table id, size, game number, stakes,
 * game type, hand state, board, a hero uuid value and the seated players, each as a validated
 * value. FromState builds the snapshot and marks everything verified straight away. EnsureMatches
 * re-checks a snapshot against a later state and throws on the first differing field. IsSameAs
 * compares two snapshots, treating null fields on this side as wildcards. ToPacket converts the
 * snapshot into the frame dump type, while WriteInspectorContext and AppendDump render it for the
 * inspector and for text.
 */
using System;
using System.Text;
using HandModels;
using Placeholders;
using ByteReading;
using Gurock.SmartInspect;
using App.Choices;
using dalbeRel;
using ZenreVex.Common;
using u = HandFrameBuilding.FrameDumpExtra;

namespace HandFrameBuilding
{
    public class TableStatePacket
    {
        public IdValidator TableId;
        public TableSizeValidator TableSize;
        public GameNumberValidator GameNumber;
        public BlindStructure Stakes;
        public ValidatedValue<LetterCaseSet> GameType;
        public ValidatedValue<Priority> HandState;
        public ValidatedValue<string> BoardCards;
        public ValidatedValue<int> HeroUuid;
        /// <summary>
        /// Starts as an empty collection, so Players.Seats can be counted before any seats are
        /// loaded.
        /// </summary>
        public SeatCollection Players = new SeatCollection();
        public DateTime Timestamp;
        public RoomStateChange SourceState;

        /// <summary>
        /// Returns true only when TableSize is set and equals the seat count: size 6 with 6 seats
        /// gives true. A null TableSize gives false, even when there are no seats.
        /// </summary>
        public bool HasMatchingPlayerCount()
        {
            int? nullable = this.TableSize?.Current();
            int count = this.Players.Seats.Count;
            return nullable.GetValueOrDefault() == count & nullable.HasValue;
        }

        /// <summary>
        /// Opens a group for the scalar fields and lets Stakes append its own part. It then opens a
        /// second group titled with the seat count, for example "6 Players", before the seats log
        /// themselves. The context is returned for chaining.
        /// </summary>
        public InspectorViewerContext WriteInspectorContext(InspectorViewerContext context)
        {
            context.StartGroup("PmScStatePacketDumpImprecise");
            context.AppendKeyValue("GameNumber", (object) this.GameNumber);
            context.AppendKeyValue("TableId", (object) this.TableId);
            context.AppendKeyValue("TableSize", (object) this.TableSize);
            context.AppendKeyValue("GameType", (object) this.GameType);
            context.AppendKeyValue("HandState", (object) this.HandState);
            context.AppendKeyValue("BoardCards", (object) this.BoardCards);
            context.AppendKeyValue("HeroUuid", (object) this.HeroUuid);
            this.Stakes?.A(context);
            context.StartGroup($"{this.Players.Seats.Count} Players");
            this.Players.LogSeats(context);
            return context;
        }

        /// <summary>
        /// Builds the dump from the current values. The game number validator is passed as is, the
        /// table id becomes its text, and the game type feeds two flag validators. The board
        /// validator is shared rather than copied, and the hand state is mapped to a street. Room
        /// and currency are fixed constants whatever the snapshot holds, and the currency is marked
        /// verified up front.
        /// </summary>
        public u ToPacket()
        {
            u packet = new u()
                       {
                           GameNumber = this.GameNumber
                       };

            Screening.ScreenedTableInfo frame = new Screening.ScreenedTableInfo();
            frame.A(this.Stakes);
            frame.A(this.TableSize);
            frame.A(this.TableId != null ? new ValidatedValue<string>(this.TableId.Current().ToString()) : null);
            frame.A(this.GameType != null ? new FlagValidator(Validator.A(this.GameType.Current())) : null);
            frame.a(this.GameType != null ? new FlagValidator(Validator.dxv(this.GameType.Current())) : null);
            frame.Room = ZenreVex.Poker.Rooms.PokerMaster;
            ValidatedValue<ZenreVex.Poker.Currencies> currency =
                new ValidatedValue<ZenreVex.Poker.Currencies>(ZenreVex.Poker.Currencies.Yuan);
            currency.IsVerified(true);
            frame.A(currency);
            packet.TablePacket = frame;
            packet.OccupiedSeats = this.Players.ToSeatStates();
            packet.Board = this.BoardCards;
            packet.Street = this.HandState != null ? new ValidatedValue<Streets?>(Actions.dxw(this.HandState.Current())) : null;
            packet.Timestamp = this.Timestamp;
            return packet;
        }

        /// <summary>
        /// Throws ArgumentNullException on a null scState. Every other value is read straight from
        /// scState.Room and its Settings.
        /// </summary>
        public static TableStatePacket FromState(RoomStateChange scState)
        {
            if (scState == null)
            {
                throw new ArgumentNullException(nameof (scState));
            }

            TableStatePacket packet = new TableStatePacket();
            packet.TableSize = new TableSizeValidator(scState.Room.Settings.TableSize);
            packet.TableId = new IdValidator(scState.Room.Settings.Id);
            packet.GameNumber = new GameNumberValidator(scState.Room.GameNumber);
            // Blinds are truncated to int. Straddle is Settings.Straddle times twice the big
            // blind, so a straddle of 1 with a big blind of 200 gives 400.
            packet.Stakes = new BlindStructure()
                      {
                          BigBlind = new ValidatedValue<int>((int) scState.Room.Settings.BigBlind), 
                          SmallBlind = new ValidatedValue<int>((int) scState.Room.Settings.SmallBlind), 
                          Ante = new ValidatedValue<int>(scState.Room.Settings.Ante), 
                          Straddle = new ValidatedValue<int>(scState.Room.Settings.Straddle * (int) scState.Room.Settings.BigBlind * 2)
                      };
            packet.BoardCards = new CardsValidator(scState.Room.GetBoard());
            // HeroUuid takes the state's SequenceNumber, cast to int.
            packet.HeroUuid = new ValidatedValue<int>((int) scState.SequenceNumber);
            packet.GameType = new ValidatedValue<LetterCaseSet>(scState.Room.Settings.GameType);
            packet.HandState = new ValidatedValue<Priority>(scState.Room.Command);
            packet.Players = SeatCollection.FromHand(scState);
            // HasStraddle is true when the computed straddle exceeds 0.001, which means any
            // positive straddle.
            packet.Stakes.HasStraddle = new FlagValidator(packet.Stakes.Straddle?.Current() > 0.001);
            // Release runs last, so each value just read from the state is marked verified before
            // the packet is returned.
            packet.Release();
            return packet;
        }

        /// <summary>
        /// Marks each set value verified and skips null fields. Stakes and seats mark their own
        /// parts through their own methods.
        /// </summary>
        public void Release()
        {
            this.TableSize?.MarkVerified();
            this.TableId?.MarkVerified();
            this.GameNumber?.MarkVerified();
            this.Stakes?.MarkAllVerified();
            this.GameType?.MarkVerified();
            this.HandState?.MarkVerified();
            this.HeroUuid?.MarkVerified();
            this.BoardCards?.MarkVerified();
            this.Players?.ReleaseSeats();
        }

        /// <summary>
        /// Writes one line per field; a null value prints as nothing after the "=". It then writes
        /// the seat count and lets the seats append their history, taken from scState.
        /// </summary>
        public StringBuilder AppendDump(StringBuilder sb, RoomStateChange scState)
        {
            sb.AppendLine("TableId=" + this.TableId?.Current());
            sb.AppendLine("TableSize=" + this.TableSize?.Current());
            sb.AppendLine("GameNumber=" + this.GameNumber?.Current());
            sb.AppendLine("Stakes=" + this.Stakes?.FormatValues());
            sb.AppendLine("HandState=" + this.HandState?.Current());
            sb.AppendLine("BoardCards=" + this.BoardCards?.Current());
            sb.AppendLine("HeroUuid=" + this.HeroUuid?.Current());
            sb.AppendLine(string.Format("Players [{0}]:\n", (object) this.Players.Seats.Count));
            this.Players.AppendHistory(sb, scState);
            return sb;
        }

        /// <summary>
        /// Unlike PlayerSeatState.SameStateAs, a null other throws ArgumentNullException instead of
        /// returning false. Fields that are null on this side act as wildcards, and stakes and
        /// players use their own comparisons.
        /// </summary>
        public bool IsSameAs(TableStatePacket other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof (other));
            }

            return (this.TableId == null || this.TableId.Current() == other.TableId?.Current())
                   && (this.TableSize == null || this.TableSize.Current() == other.TableSize?.Current())
                   && (this.GameNumber == null || this.GameNumber.Current() == other.GameNumber?.Current())
                   && (this.Stakes == null || this.Stakes.Matches(other.Stakes))
                   && (this.GameType == null || this.GameType.Current() == other.GameType?.Current())
                   && (this.HandState == null || this.HandState.Current() == other.HandState?.Current())
                   && (this.BoardCards == null || this.BoardCards.Current() == other.BoardCards?.Current())
                   && (this.HeroUuid == null || this.HeroUuid.Current() == other.HeroUuid?.Current())
                   && (this.Players == null || this.Players.IsCompatibleWith(other.Players));
        }

        /// <summary>
        /// Checks table id, size, game number and board, then the stakes through their own method,
        /// then game type, hand state, hero uuid, and finally the players through their own method.
        /// Each field compared here throws ComparisonException with its name on a mismatch, so
        /// nothing after the first mismatch is checked.
        /// </summary>
        public void EnsureMatches(RoomStateChange scState)
        {
            if (scState == null)
            {
                throw new ArgumentNullException(nameof (scState));
            }

            StateDetails room = scState.Room;
            if (this.TableId?.Current() != room.Settings.Id)
            {
                throw new ComparisonException("TableId");
            }

            if (this.TableSize?.Current() != room.Settings.TableSize)
            {
                throw new ComparisonException("TableSize");
            }

            if (this.GameNumber?.Current() != room.GameNumber)
            {
                throw new ComparisonException("GameNumber");
            }

            if (this.BoardCards?.Current() != room.GetBoard())
            {
                throw new ComparisonException("BoardCards");
            }

            this.Stakes.VerifyAgainst(room);
            // GameType is compared with room.Settings.m here, but FromState fills it from room.A.
            if (this.GameType?.Current() != room.Settings.GameType)
            {
                throw new ComparisonException("GameType");
            }

            if (this.HandState?.Current() != room.Command)
            {
                throw new ComparisonException("HandState");
            }

            // A SequenceNumber of 0 skips this check, so such a state accepts any stored HeroUuid.
            if (this.HeroUuid?.Current() != scState.SequenceNumber && scState.SequenceNumber != 0L)
            {
                throw new ComparisonException("HeroUuid");
            }

            this.Players.VerifyPlayers(room);
        }
    }
}
