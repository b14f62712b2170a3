/*
 * Walks a list of text lines (strokes) with a cursor, wrapping the line under the cursor in a new
 * StringReader each time the index moves. Every forward step goes through ReadStroke, which first
 * lets registered triggers look at the line being left and then advances. The skip, run and
 * player-line methods are loops over ReadStroke, and the iterator methods advance only as their
 * results are enumerated. Player lines are found by matching nicknames from PlayersSorted, so
 * BindPlayers must be called before any player or action reading. Reading past the last line
 * leaves Index equal to the count, while Current still holds the last line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
    public class StrokesReader
    {
        /// <summary>
        /// Held by reference, so ReplaceInEachStroke rewrites the caller's list in place.
        /// </summary>
        private readonly IList<string> strokes;
        private int index;
        /// <summary>
        /// Kept so RemoveSitoutedPlayers can drop players from the list the caller bound, not only
        /// from PlayersSorted.
        /// </summary>
        private List<PlayerParsedData> players;
        /// <summary>
        /// Pending triggers added by OnStartsWith; ReadStroke removes each one once its Check
        /// returns true.
        /// </summary>
        private List<IParseTrigger> triggers = new List<IParseTrigger>();
        private StringReader current;

        public StrokesReader(IList<string> strokes, HandParseResult handParseResult)
        {
            HandParseResult = handParseResult;
            this.strokes = strokes;
            // Needs at least one stroke, since Current is built from strokes[0] straight away.
            Current = new StringReader(CurrentStroke, handParseResult);
        }

        /// <summary>
        /// Leaves HandParseResult null, so every StringReader made by later moves gets null too.
        /// </summary>
        public StrokesReader(IList<string> strokes)
        {
            this.strokes = strokes;
            Current = new StringReader(CurrentStroke);
        }

        public IList<string> Strokes => strokes;

        public int Index
        {
            get => index;
            private set => index = value;
        }

        public string CurrentStroke => strokes[Index];
        public bool HasCurrentStroke => strokes.Count > Index;
        /// <summary>
        /// Peek helpers: SkipUntilNext tests the following line through these without moving the
        /// cursor.
        /// </summary>
        public bool HasNextStroke => strokes.Count > Index + 1;
        public string NextStroke => strokes[Index + 1];

        /// <summary>
        /// A new reader on the first line, independent of the cursor and built without
        /// HandParseResult.
        /// </summary>
        public StringReader First => new StringReader(strokes[0]);

        public StringReader Current
        {
            get => current;
            private set => current = value;
        }

        public List<PlayerParsedData> PlayersSorted;
        protected HandParseResult HandParseResult;

        public StringReader Next()
        {
            ReadStroke();
            return Current;
        }

        public StrokesReader MoveNext()
        {
            ReadStroke();
            return this;
        }

        /// <summary>
        /// Has no bounds check and runs no triggers; index must be below the stroke count, or
        /// CurrentStroke throws.
        /// </summary>
        public StrokesReader MoveTo(int index)
        {
            Index = index;
            Current = new StringReader(CurrentStroke, HandParseResult);
            return this;
        }

        public StrokesReader ReplaceInEachStroke(string strToReplace, string strToReplaceBy)
        {
            for (int i = 0; i < strokes.Count; i++)
                strokes[i] = strokes[i].Replace(strToReplace, strToReplaceBy);

            // Rebuilt so Current shows the replaced text; any position inside the old reader is
            // lost.
            Current = new StringReader(strokes[Index], HandParseResult);

            return this;
        }

        /// <summary>
        /// The run of lines starting with s, from the current one; leaves the reader on the first
        /// line after the run.
        /// </summary>
        public IEnumerable<StringReader> StartedWith(string s)
        {
            // Lazy: the cursor moves only when the caller asks for the next item, so stopping
            // early, for example with First(), leaves it on the last yielded line.
            while (HasCurrentStroke && CurrentStroke.StartsWith(s))
            {
                yield return Current;

                ReadStroke();
            }
        }

        /// <summary>
        /// The run of lines starting with s, from the next one; leaves the reader on the first line
        /// after the run.
        /// </summary>
        public IEnumerable<StringReader> NextStartedWith(string s)
        {
            // Advances before the first test, so the current line is never yielded; the run ends
            // on the first non-matching line or past the end.
            while (ReadStroke() && CurrentStroke.StartsWith(s))
                yield return Current;
        }

        public StringReader ReadUntil(string s)
        {
            // The empty body leaves the work to the condition: it stops on a line equal to s, or
            // after the last line, where Current still holds the last line.
            do { } while (CurrentStroke != s && ReadStroke());

            return Current;
        }

        public StrokesReader Skip(int count = 1)
        {
            for (int i = 0; i < count; i++)
                ReadStroke();

            return this;
        }

        public StrokesReader SkipAfter(Func<string, bool> toStop)
        {
            do
            {
                // Steps once past the matching line, so the reader ends on the line after it; with
                // no match it ends past the end.
                if (toStop(CurrentStroke))
                {
                    ReadStroke();
                    break;
                }
            } while (ReadStroke());

            return this;
        }

        public StrokesReader SkipUntil(Func<string, bool> toStop, int maxCountToSkip = Int32.MaxValue)
        {
            // The counter starts at -1 so the first pass sets it to 0; the loop ends on a line
            // that satisfies toStop, at the end, or once the counter exceeds maxCountToSkip.
            int i = -1;
            do
            {
                ++i;
            } while (i <= maxCountToSkip && HasCurrentStroke && !toStop(CurrentStroke) && ReadStroke());

            return this;
        }

        public StrokesReader SkipUntilNext(Func<string, bool> toStop, int maxCountToSkip = Int32.MaxValue)
        {
            // Tests the line ahead, so it stops on the line just before the first match, or on the
            // last line.
            int i = -1;
            do
            {
                ++i;
            } while (i <= maxCountToSkip && HasNextStroke && !toStop(NextStroke) && ReadStroke());

            return this;
        }

        public StrokesReader BindPlayers(List<PlayerParsedData> players)
        {
            this.players = players;
            PlayersSorted = players.ToList(p => p);
            // Longest nicknames first, so that when one nickname is a prefix of another, such as
            // "ab" and "abc", ReadPlayer tries "abc" first.
            PlayersSorted.SortBy(p => -p.Nickname.Length);

            return this;
        }

        public PlayerParsedData ReadPlayer(StringReader reader)
        {
            return reader.ReadPlayer(PlayersSorted);
        }

        public PlayerStrokeReader NextPlayerStroke()
        {
            // Moves before testing, so the current line is never returned; lines with no known
            // player are passed over, and null means the end was reached.
            while (ReadStroke())
            {
                PlayerParsedData parsedData = ReadPlayer();
                if (parsedData == null) continue;

                return new PlayerStrokeReader(parsedData, Current.Skip(parsedData.Nickname.Length));
            }

            return null;
        }

        public IEnumerable<PlayerStrokeReader> PlayersStrokesUntilEnd()
        {
            return PlayersStrokesUntil(p => false);
        }

        public IEnumerable<PlayerStrokeReader> PlayersStrokesUntil(Func<StringReader, bool> toBreak)
        {
            // Unlike NextPlayerStroke, this starts with the current line; toBreak is checked
            // before each line, and ReadStroke failing on the last line ends the run.
            while (!toBreak(Current))
            {
                PlayerParsedData playerParsedData = ReadPlayer();
                if (playerParsedData != null)
                    yield return new PlayerStrokeReader(playerParsedData, Current.Skip(playerParsedData.Nickname.Length));

                if (!ReadStroke())
                    break;
            }
        }

        public IEnumerable<StringReader> NextStrokesUntilEnd()
        {
            while (HasCurrentStroke)
            {
                yield return Current;

                if (!ReadStroke())
                    break;
            }
        }

        public IEnumerable<StringReader> NextStrokesUntil(Func<StringReader, bool> toBreak)
        {
            while (!toBreak(Current))
            {
                // Guards a reader that is already past the end; ReadStroke then returns false and
                // ends the loop.
                if (HasCurrentStroke)
                    yield return Current;

                if (!ReadStroke())
                    break;
            }
        }

        public IEnumerable<ActionStrokeReader> ActionStrokesUntilEnd()
        {
            return ActionStrokesUntil(p => false);
        }

        public IEnumerable<ActionStrokeReader> ActionStrokesUntil(Func<StringReader, bool> toBreak)
        {
            // The extra HasCurrentStroke test ends the run at once when the cursor is already past
            // the end.
            while (!toBreak(Current) && HasCurrentStroke)
            {
                PlayerParsedData playerParsedData = ReadPlayer();
                if (playerParsedData != null)
                    yield return new ActionStrokeReader(playerParsedData, Current.Skip(playerParsedData.Nickname.Length));

                if (!ReadStroke())
                    break;
            }
        }

        public StrokesReader ReadToEnd()
        {
            do { } while (ReadStroke());

            return this;
        }

        public bool ReadStroke()
        {
            if (HasCurrentStroke)
            {
                // Triggers are checked before the index moves, so their conditions test the line
                // being left.
                triggers.RemoveAll(p => p.Check());

                Index++;
                if (HasCurrentStroke)
                {
                    Current = new StringReader(CurrentStroke, HandParseResult);
                } else
                {
                    // Index stays at the count here, so CurrentStroke throws until MoveTo resets
                    // it, while Current keeps the last line.
                    return false;
                }

                return true;
            }

            return false;
        }

        public virtual PlayerParsedData ReadPlayer()
        {
            // Returns the first player, in PlayersSorted order, for whose nickname Current.Next
            // returns true, or null if none matches.
            return PlayersSorted.FirstOrDefault(h => Current.Next(h.Nickname));
        }

        public StrokesReader OnStartsWith(string s, Action<StrokesReader> action)
        {
            // The condition reads CurrentStroke when ReadStroke checks it, not when the trigger is
            // registered.
            triggers.Add(new ParseTrigger(() => CurrentStroke.StartsWith(s), () => action(this)));

            return this;
        }

        public void RemoveSitoutedPlayers()
        {
            // ToList materializes the matches first, so removing from players does not disturb the
            // Where being enumerated; a null IsSittingOut counts as not sitting out.
            players.Where(p => p.IsSittingOut.HasValue && p.IsSittingOut.Value).ToList().ForEach(p =>
            {
                players.Remove(p);
                PlayersSorted.Remove(p);
            });
        }
    }
}
