/*
 * Maps enum codes to game, street and action values, and reassembles protobuf messages that arrive
 * in pieces. Validator turns LetterCaseSet values and game-name strings into PokerGames values and
 * checks. Actions sorts Priority values into groups and maps four of them to Streets.
 * ActionConverter maps StageCode values to ActionType. PacketAssembler holds ParseAttempt buffers:
 * Start opens one with a known total length, Feed adds each later payload to a buffer it fits, and
 * a full buffer is read with protobuf-net through TryDeserialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalriVo;
using dalbeRel;

namespace HandModels
{
    public static class Validator
    {
        public static bool GameType(this LetterCaseSet value)
        {
            // True only for UpperC and LowerC; every other LetterCaseSet value, including an
            // unnamed numeric one, gives false.
            return value == LetterCaseSet.UpperC || value == LetterCaseSet.LowerC;
        }

        public static bool IsSpecialType(this LetterCaseSet value)
        {
            return value == LetterCaseSet.UpperA || value == LetterCaseSet.ObserverMarkerAttribute;
        }

        public static bool A(LetterCaseSet value) => GameType(value);
        public static bool dxv(LetterCaseSet value) => IsSpecialType(value);

        /// <summary>
        /// A game dealt with four pocket cards.
        /// </summary>
        public static bool IsValid(LetterCaseSet value) => IsSpecialType(value);

        public static bool IsMultiTable(this LetterCaseSet value)
        {
            return value == LetterCaseSet.LowerD || value == LetterCaseSet.LowerA;
        }

        /// <summary>
        /// Only UpperC maps to NL. Every other value, LowerC included, falls through to FL.
        /// </summary>
        /// <summary>
        /// The game family of a room's game name (HOLDEM, SHORTDECK... play as hold'em, OMAHAHILO5 as
        /// Omaha); NotDefined for a name no game carries.
        /// </summary>
        public static PokerGames ParseGameType(string gameTypeName)
        {
            // Example: " omahafive " is trimmed and matched without regard to case to OmahaFive,
            // then folded to Omaha; a game with no case here, such as Holdem, comes back
            // unchanged.
            var game = ParseGameSubType(gameTypeName);
            switch (game)
            {
                case PokerGames.ShortDeck:
                case PokerGames.ShortDeckSbt:
                    return PokerGames.Holdem;
                case PokerGames.OmahaFive:
                    return PokerGames.Omaha;
            }

            return game;
        }

        /// <summary>
        /// The exact game of a room's game name, read through the names PokerGames carries.
        /// </summary>
        public static PokerGames ParseGameSubType(string gameTypeName)
        {
            PokerGames game;
            // Null, empty or blank input gives NotDefined without parsing. Enum.TryParse also
            // accepts a numeric string, so "5" yields the member with value 5, or an unnamed value
            // if no member has it.
            return !string.IsNullOrWhiteSpace(gameTypeName) && Enum.TryParse(gameTypeName.Trim(), true, out game) ? game : PokerGames.NotDefined;
        }

        public static PokerGames Street(this LetterCaseSet value)
        {
            if (value == LetterCaseSet.UpperC)
            {
                return PokerGames.NL;
            }

            return PokerGames.FL;
        }
    }

    public static class Actions
    {
        public static bool IsPostflop(this Priority value)
        {
            // Excludes Rank4 through Rank9, so Rank1 to Rank3, Rank10, Rank11 and any other value
            // give true.
            return value != Priority.Rank8 && value != Priority.Rank9 && value != Priority.Rank7 && value != Priority.Rank4 && value != Priority.Rank5 && value != Priority.Rank6;
        }

        public static bool IsEarlyStreet(this Priority value)
        {
            // Compares underlying enum values, so every member numbered at or below Rank3 counts,
            // plus Rank10; the result follows the enum's numeric order, not member names.
            return value <= Priority.Rank3 || value == Priority.Rank10;
        }

        public static bool IsFlop(this Priority value)
        {
            return value == Priority.Rank2 || value == Priority.Rank1 || value == Priority.Rank11 || value == Priority.Rank10;
        }

        /// <summary>
        /// The commands before the preflop betting (seating, deal, blinds): they only fill the
        /// opening frame.
        /// </summary>
        public static bool IsInitialOnly(this Priority value) => IsFlop(value);

        /// <summary>
        /// The commands up to the preflop betting, before any street after it.
        /// </summary>
        public static bool IsTerminal(this Priority value) => IsPostflop(value);

        public static bool IsFinalStreet(this Priority value)
        {
            return value == Priority.Rank7 || value == Priority.Rank8 || value == Priority.Rank9;
        }

        public static Streets? dxw(Priority value) => ToStreet(value);
        public static Streets? Apply(Priority value) => ToStreet(value);

        public static Streets? ToStreet(this Priority value)
        {
            // Only Rank3 to Rank6 map to a street, in the order Preflop, Flop, Turn, River; every
            // other Priority gives null, so callers must check HasValue.
            switch (value)
            {
                case Priority.Rank3:
                    return Streets.Preflop;
                case Priority.Rank4:
                    return Streets.Flop;
                case Priority.Rank5:
                    return Streets.Turn;
                case Priority.Rank6:
                    return Streets.River;
            }

            return null;
        }
    }

    public static class ActionConverter
    {
        public static ActionType? ToActionType(this StageCode value)
        {
            // Five StageCode members map to an action; all others give null, including Stage1 that
            // IsFold tests and Stage10 that IsBet tests.
            switch (value)
            {
                case StageCode.Stage4:
                    return ActionType.Call;
                case StageCode.Stage5:
                    return ActionType.PreFlopRaise;
                case StageCode.Stage8:
                    return ActionType.Raise;
                case StageCode.Stage9:
                    return ActionType.Bet;
                case StageCode.Stage7:
                    return ActionType.LeftTable;
            }

            return null;
        }

        public static bool IsFold(this StageCode value)
        {
            return value == StageCode.Stage1;
        }

        public static bool IsCall(this StageCode value)
        {
            return value == StageCode.Stage4;
        }

        public static bool IsBet(this StageCode value)
        {
            return value == StageCode.Stage10;
        }
    }

    /// <summary>
    /// Buffers one message that arrives in several payloads: ExpectedLength fixes when it is
    /// complete, and StartTime bounds which later payloads may join it.
    /// </summary>
    public class ParseAttempt<T>
    {
        public List<byte> Bytes;
        public DateTime ReceivedAt;
        public DateTime StartTime;
        public int ExpectedLength;
        public uint Checksum;

        public int ByteCount()
        {
            return Bytes.Count;
        }

        public ParseAttempt(byte[] bytes, int expectedLength, DateTime startTime, uint checksum)
        {
            // The List constructor copies the array, so later changes to the caller's array don't
            // reach the buffer.
            Bytes = new List<byte>(bytes);
            // Append doesn't update this, so IsExpired measures age from the first chunk, not from
            // the latest one.
            ReceivedAt = DateTime.Now;
            ExpectedLength = expectedLength;
            StartTime = startTime;
            Checksum = checksum;
        }

        public void Append(byte[] bytes)
        {
            // Example: with ExpectedLength 100 and 60 bytes held, a 40-byte chunk is taken but a
            // 50-byte one throws (110 > 100), and the list is left unchanged.
            if (ByteCount() + bytes.Length > ExpectedLength)
            {
                throw new InvalidOperationException("Can't add bytes more than expected");
            }
            Bytes.AddRange(bytes);
        }

        public bool TryDeserialize(int offset, out T result)
        {
            result = default(T);
            // Only a buffer holding exactly ExpectedLength bytes is parsed.
            if (ExpectedLength != Bytes.Count)
            {
                return false;
            }
            using (var stream = new System.IO.MemoryStream(Bytes.ToArray()))
            {
                stream.Seek(offset, System.IO.SeekOrigin.Begin);
                try
                {
                    result = ProtoBuf.Serializer.Deserialize<T>(stream);
                    return result != null;
                }
                catch (Exception)
                {
                    // Any parse error is reported as false, with result left at its default.
                    return false;
                }
            }
        }

        public bool IsExpired(int timeoutMs)
        {
            return (DateTime.Now - ReceivedAt).TotalMilliseconds > timeoutMs;
        }

        public bool CanAccept(byte[] bytes, DateTime time, uint checksum)
        {
            // The chunk must arrive no earlier than StartTime and fit in the room left; with 100
            // expected and 70 held, up to 30 bytes pass.
            return time >= StartTime && bytes.Length + ByteCount() <= ExpectedLength;
        }

        public bool CompletesWith(byte[] bytes, DateTime time, uint checksum)
        {
            // Same time rule as CanAccept, but the chunk must fill the buffer exactly: with 100
            // expected and 70 held, it must be 30 bytes.
            return time >= StartTime && bytes.Length + ByteCount() == ExpectedLength;
        }
    }

    public class PacketAssembler<T>
    {
        private readonly Gurock.SmartInspect.Session log;

        /// <summary>
        /// Open buffers in Start order; Feed relies on this order when it picks the last candidate.
        /// </summary>
        public List<ParseAttempt<T>> Fragments;

        public PacketAssembler(Gurock.SmartInspect.Session session)
        {
            Fragments = new List<ParseAttempt<T>>();
            log = session;
        }

        public ParseAttempt<T> Start(byte[] bytes, int expectedLength, DateTime startTime, uint checksum)
        {
            var attempt = new ParseAttempt<T>(bytes, expectedLength, startTime, checksum);
            Fragments.Add(attempt);
            return attempt;
        }

        public ParseAttempt<T> Feed(byte[] payload, DateTime timestamp, uint sequence)
        {
            if (Fragments.Count == 0)
            {
                log.LogMessage("No initial concating packet has been received yet");
                return null;
            }

            // An exact completion is tried first, so a chunk that finishes some buffer goes there
            // even if other buffers could also take it; the earliest such buffer is chosen.
            var completed = Fragments.FirstOrDefault(fragment => fragment.CompletesWith(payload, timestamp, sequence));
            if (completed != null)
            {
                completed.Append(payload);
                return completed;
            }

            // With one open buffer, any chunk that fits joins it; a chunk that doesn't fit is
            // logged and gets null.
            if (Fragments.Count == 1)
            {
                var single = Fragments[0];
                if (single.CanAccept(payload, timestamp, sequence))
                {
                    single.Append(payload);
                    return single;
                }
                log.LogWarning("Received packet which has body length higher than expected length of a single concating packet");
            }
            else if (Fragments.Count > 1)
            {
                var candidates = Fragments.Where(fragment => fragment.CanAccept(payload, timestamp, sequence)).ToList();
                if (candidates.Count == 0)
                {
                    log.LogWarning("Received packet length exceeds any of the  concating packets");
                }
                else
                {
                    if (candidates.Count > 1)
                    {
                        log.LogWarning("Recevied packet with undefined concating packet");
                    }
                    // With several fitting buffers, the most recently started one gets the chunk,
                    // after a warning.
                    candidates.Last().Append(payload);
                    return candidates.Last();
                }
            }

            return null;
        }

        public void RemoveExpired(int timeoutMs = 3000)
        {
            // Iterates over a copy because removing from Fragments while enumerating it would
            // throw.
            foreach (var fragment in Fragments.ToList())
            {
                if (fragment.IsExpired(timeoutMs))
                {
                    log.LogMessage($"Packet ({fragment.ByteCount()}/{fragment.ExpectedLength}) has been remove due to expiration time");
                    Fragments.Remove(fragment);
                }
            }
        }

        public void Remove(ParseAttempt<T> attempt)
        {
            Fragments.Remove(attempt);
        }
    }
}
