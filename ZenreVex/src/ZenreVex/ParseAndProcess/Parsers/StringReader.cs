/*
 * Walks a single string with a movable Index, and offers peeking, skipping and reading of numbers,
 * text, dates, cards, players and currencies for hand-history parsing. Most methods return the
 * reader itself so calls can chain, and each moves Index past what it consumed. The On and
 * Contains methods instead move Index only for a moment, run a callback, then put it back. The
 * Read helpers for game number, table, blinds, rake and tournament data write straight into
 * HandParseResult, so they need the constructor that supplies one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using ZenreVex.DataView;
using dalbeRel;

namespace ZenreVex.ParseAndProcess.Parsers
{
    public class StringReader
    {
        public readonly string Stroke;
        public int Index;
        public readonly HandParseResult HandParseResult;
        /// <summary>
        /// Built once from every Currencies value whose ToAbbreviation is not null, in enum order,
        /// and that order decides which abbreviation ReadCurrencyFromStart tries first.
        /// </summary>
        private static List<CurrencyAbbreviation> currencyAbbreviations = EnumHelper.GetValues<Currencies>().Select(h =>
        {
            return new CurrencyAbbreviation
            {
                Currency = h,
                Abbreviation = h.ToAbbreviation()
            };
        }).Where(h => h.Abbreviation != null).ToList();

        /// <summary>
        /// These peek accessors index Stroke directly and throw when out of range, so each is
        /// guarded by its matching Has property.
        /// </summary>
        public char Current => Stroke[Index];
        public bool HasCurrent => Stroke.Length > Index;
        public char NextChar => Stroke[Index + 1];
        public bool HasNext => Stroke.Length > Index + 1;
        public bool HasNextNext => Stroke.Length > Index + 2;
        public char NextNext => Stroke[Index + 2];
        public bool HasNextNextNext => Stroke.Length > Index + 3;
        public char NextNextNext => Stroke[Index + 3];
        public bool HasPrevious => Index > 0;
        public char Previous => Stroke[Index - 1];

        public StringReader(string stroke, HandParseResult handParseResult)
        {
            Stroke = stroke;
            HandParseResult = handParseResult;
        }

        /// <summary>
        /// Leaves HandParseResult null, so the methods that store results into it cannot be used
        /// with this reader.
        /// </summary>
        public StringReader(string stroke)
        {
            Stroke = stroke;
        }

        /// <summary>
        /// Searches from Index, and if c is found the callback runs with Index just past it, after
        /// which Index is restored. This lets several On calls in a chain all search from the same
        /// position, and nothing runs when c is absent.
        /// </summary>
        public StringReader On(char c, Action<StringReader> action)
        {
            var needLen = Stroke.IndexOf(c, Index);

            if (needLen != -1)
            {
                var startIndex = Index;
                Index = needLen + 1;
                action(this);
                Index = startIndex;
            }

            return this;
        }

        /// <summary>
        /// Makes the same temporary move as On, but reports whether the substring was found so
        /// callers can branch.
        /// </summary>
        public bool Contains(string substring, Action<StringReader> action)
        {
            var needLen = Stroke.IndexOf(substring, Index, StringComparison.Ordinal);
            if (needLen != -1)
            {
                var startIndex = Index;
                Index = needLen + substring.Length;
                action(this);
                Index = startIndex;
                return true;
            }

            return false;
        }

        public StringReader On(string substring, Action<StringReader> action)
        {
            var needLen = Stroke.IndexOf(substring, Index, StringComparison.Ordinal);
            if (needLen != -1)
            {
                var startIndex = Index;
                Index = needLen + substring.Length;
                action(this);
                Index = startIndex;
            }

            return this;
        }

        public StringReader On(string substring, Action<StringReader> action, int maxLength)
        {
            // maxLength limits the search to that many characters starting at Index.
            var needLen = Stroke.IndexOf(substring, Index, maxLength, StringComparison.Ordinal);
            if (needLen != -1)
            {
                var startIndex = Index;
                Index = needLen + substring.Length;
                action(this);
                Index = startIndex;
            }

            return this;
        }

        public StringReader ReturnOnStart()
        {
            Index = 0;
            return this;
        }

        public StringReader Skip(int count = 1)
        {
            Index = Index + count;
            return this;
        }

        public StringReader SkipTo(int index)
        {
            Index = index;
            return this;
        }

        public StringReader SkipToEnd()
        {
            Index = Stroke.Length;
            return this;
        }

        public StringReader MoveBack(int count)
        {
            Index = Index - count;
            return this;
        }

        /// <summary>
        /// Moves to just after the last c at or before Index, or to 0 when there is none; with
        /// "ab:cd" and Index 4, Index becomes 3.
        /// </summary>
        public StringReader MoveBackUntil(char c)
        {
            if (Index > 0)
            {
                var len = Stroke.LastIndexOf(c, Math.Min(Index, Stroke.Length - 1));
                Index = len == -1 ? 0 : len + 1;
            }

            return this;
        }

        /// <summary>
        /// Leaves Index just past the next c, or at the end of the string when c does not occur.
        /// </summary>
        public StringReader SkipAfter(char c)
        {
            if (HasCurrent)
            {
                var len = Stroke.IndexOf(c, Index);
                Index = len == -1 ? Stroke.Length : len + 1;
            }

            return this;
        }

        /// <summary>
        /// Unlike SkipAfter, this stops at the start of the match rather than after it, and it
        /// jumps to the end when there is no match.
        /// </summary>
        public StringReader SkipUntilRegex(string pattern)
        {
            if (!HasCurrent) return this;
            var regex = new Regex(pattern);
            var m1 = regex.Match(Stroke, Index);

            if (m1.Success)
            {
                SkipTo(m1.Index);
            }
            else
            {
                SkipToEnd();
            }

            return this;
        }

        public StringReader SkipAfter(string s)
        {
            if (!HasCurrent) return this;
            var len = Stroke.IndexOf(s, Index, StringComparison.Ordinal);
            if (len == -1)
                Index = Stroke.Length;
            else
                Index = len + s.Length;
            return this;
        }

        /// <summary>
        /// ReadNext returns false on stepping onto the end, so the loop ends either on a digit or
        /// with Index equal to the string length.
        /// </summary>
        public StringReader SkipUntilDigit()
        {
            do
            {
            } while (HasCurrent && (!Current.IsDigit() && ReadNext()));

            return this;
        }

        public StringReader SkipUntiNonZeroDigit()
        {
            do
            {
            } while (HasCurrent && (!Current.IsNonZeroDigit() && ReadNext()));

            return this;
        }

        public StringReader SkipSpaces()
        {
            do
            {
            } while (HasCurrent && Current == ' ' && ReadNext());

            return this;
        }

        /// <summary>
        /// Assumes a number follows, because Value throws when ReadInt finds no digits.
        /// </summary>
        public StringReader ReadInt(Action<int> onReaded)
        {
            onReaded(ReadInt().Value);
            return this;
        }

        public StringReader ReadLong(Action<long> onReaded)
        {
            onReaded(ReadLong().Value);
            return this;
        }

        /// <summary>
        /// Index has already moved past any skipped text even when false is returned.
        /// </summary>
        public bool TryReadInt(out int res)
        {
            ReadInt(out var r);
            if (r.HasValue)
            {
                res = r.Value;
                return true;
            }

            res = 0;
            return false;
        }

        public StringReader ReadInt(out int? res)
        {
            res = ReadInt();
            return this;
        }

        public int? ReadInt()
        {
            return SkipUntilDigit().ReadIntFromCurrent();
        }

        public long? ReadLong(CultureInfo cultureInfo = null)
        {
            return SkipUntilDigit().ReadLongFromCurrent(true, cultureInfo);
        }

        public int? ReadIntFromCurrent(bool skipZeros = true, CultureInfo cultureInfo = null, bool skipInnerSpaces = false)
        {
            long? res = ReadLongFromCurrent(skipZeros, cultureInfo, skipInnerSpaces);

            if (res == null)
                return null;
            return (int) res.Value;
        }

        /// <summary>
        /// Adds digits into a long. A point, comma or, with skipInnerSpaces, whitespace is stepped
        /// over only when three digits follow, so it acts as a thousands separator: "1,000" reads
        /// as 1000. In "1.50" the point stops the read at 1 and is left as Current for
        /// ReadDoubleFromCurrent. Returns null when nothing is read.
        /// </summary>
        public long? ReadLongFromCurrent(bool skipZeros = true, CultureInfo cultureInfo = null, bool skipInnerSpaces = false)
        {
            long? res = null;

            // With the invariant culture a '.' is always a decimal point, so it ends the integer
            // part even when three digits follow.
            bool isInvariant = cultureInfo != null && Equals(cultureInfo, CultureInfo.InvariantCulture);

            while (HasCurrent && (Current.IsDigitPointOrComma() || skipInnerSpaces && char.IsWhiteSpace(Current)))
            {
                if (Current.IsPointOrComma() || (skipInnerSpaces && char.IsWhiteSpace(Current)))
                {
                    if (Current == '.' && isInvariant || !HasNext || !NextChar.IsDigit() || !HasNextNext || !NextNext.IsDigit() || !HasNextNextNext || !NextNextNext.IsDigit()) break;
                    ReadNext();
                }

                res = res.GetValueOrDefault() * 10 + (long) char.GetNumericValue(Current);
                ReadNext();
                // Once a digit leaves the value at zero, reading stops with 0 unless skipZeros is
                // set and another digit follows. So with skipZeros "007" reads as 7, while without
                // it "05" gives 0 and stops before the 5.
                if (res == 0)
                {
                    if (!skipZeros || !HasCurrent || !Current.IsDigit())
                    {
                        return 0;
                    }
                }
            }

            return res;
        }

        public StringReader ReadUntil(char endChar, out string res)
        {
            res = ReadUntil(endChar);
            return this;
        }

        public StringReader ReadUntil(char endChar, Action<string> onReaded)
        {
            onReaded(ReadUntil(endChar));
            return this;
        }

        public string ReadUntil(string stroke)
        {
            return ReadUntil(h => h.Next(stroke));
        }

        /// <summary>
        /// Returns the text from Index up to but not including endChar, and leaves Index on
        /// endChar. Returns null when Current is already endChar, or when endChar is missing, and
        /// in that case Index jumps to the end.
        /// </summary>
        public string ReadUntil(char endChar)
        {
            if (!HasCurrent || endChar == Current) return null;

            var len = Stroke.IndexOf(endChar, Index);
            if (len == -1)
            {
                Index = Stroke.Length;
                return null;
            }

            var res = Stroke.Substring(Index, len - Index);
            Index = Index + res.Length;

            return res;
        }

        /// <summary>
        /// Reads up to the next space or to the end, and Index stops on the space.
        /// </summary>
        public string ReadWord()
        {
            if (!HasCurrent || Current == ' ') return null;

            var len = Stroke.IndexOf(' ', Index);
            var res = Stroke.Substring(Index, len != -1 ? len - Index : Stroke.Length - Index);
            Index = Index + res.Length;
            return res;
        }

        public string ReadToEnd()
        {
            // Does not move Index.
            if (Index >= Stroke.Length) return null;
            var res = Stroke.Substring(Index, Stroke.Length - Index);
            return res;
        }

        public StringReader ReadUntil(Func<StringReader, bool> toBreak, Action<string> onReaded)
        {
            onReaded(ReadUntil(toBreak));
            return this;
        }

        /// <summary>
        /// Checks toBreak before each character. If the end of the string comes before toBreak
        /// holds, the collected text is dropped and null is returned with Index at the end.
        /// </summary>
        public string ReadUntil(Func<StringReader, bool> toBreak)
        {
            if (!HasCurrent || toBreak(this)) return null;

            var sb = new StringBuilder();
            do
            {
                sb.Append(Current);
                if (!ReadNext()) return null;
            } while (!toBreak(this));

            return sb.ToString();
        }

        public StringReader ReadUntil(int index, Action<string> onReaded)
        {
            onReaded(ReadUntil(index));
            return this;
        }

        public string ReadUntil(int index)
        {
            // index is an absolute position in Stroke, and the result is null when it is not ahead
            // of Index or when at most one character remains.
            if (!HasNext || index <= Index) return null;

            var res = Stroke.Substring(Index, index - Index);

            Index = index;

            return res;
        }

        public StringReader ReadDouble(Action<double> onReaded)
        {
            onReaded(ReadDouble());
            return this;
        }

        public double ReadDouble(CultureInfo cultureInfo = null, bool skipInnerSpacesInIntPart = false)
        {
            return SkipUntilDigit().ReadDoubleFromCurrent(cultureInfo, skipInnerSpacesInIntPart);
        }

        /// <summary>
        /// skipOne steps Index over one character before reading.
        /// </summary>
        public double ReadDoubleFromCurrent(bool skipOne)
        {
            if (skipOne) Index++;
            return ReadDoubleFromCurrent();
        }

        /// <summary>
        /// Reads the integer part, then a fraction after a point or comma that is followed by a
        /// digit, and scales the fraction by its digit count. Example "1.50": v1 is 1, v2 is 50,
        /// and Floor(Log10(50)+1) is 2, giving 1 + 50/100 = 1.5. Returns 0 when the string is
        /// exhausted.
        /// </summary>
        public double ReadDoubleFromCurrent(CultureInfo cultureInfo = null, bool skipInnerSpacesInIntPart = false)
        {
            int v1 = 0;
            int v2 = 0;

            if (!HasCurrent)
            {
                return 0;
            }

            v1 = (int) ReadIntFromCurrent(true, cultureInfo, skipInnerSpacesInIntPart);
            int startZeros = 0;
            if (HasCurrent && Current.IsPointOrComma() && HasNext && NextChar.IsDigit())
            {
                v2 = (int) Skip(1).ReadIntFromCurrent(false, cultureInfo);
                // A fraction that starts with zero returns 0 after that first zero, so startZeros
                // records it and the rest is read. Thus "0.05" gives v2 5, and 5 / 10^2 = 0.05.
                if (v2 == 0)
                {
                    startZeros++;
                    v2 = ReadIntFromCurrent(false, cultureInfo) ?? 0;
                }
            }
            else
            {
                return v1;
            }

            if (v2 == 0)
                return v1;
            return (v1 + (double) v2 / Math.Pow(10, Math.Floor(Math.Log10(v2) + 1 + startZeros)));
        }

        public bool ContainsNext(string s, int maxCharsToCheck)
        {
            return Stroke.IndexOf(s, Index, maxCharsToCheck, StringComparison.Ordinal) != -1;
        }

        public bool ContainsNext(string s)
        {
            // Searches anywhere from Index onward, not only at Index, and the length check only
            // rules out strings too short to hold s.
            if (Stroke.Length < Index + s.Length) return false;
            return Stroke.IndexOf(s, Index, StringComparison.Ordinal) != -1;
        }

        public bool ContainsNext(char c)
        {
            return Stroke.IndexOf(c, Index) != -1;
        }

        public bool Next(string s)
        {
            // Compares s ordinally against the characters starting at Index, without moving Index.
            if (s.Length + Index > Stroke.Length) return false;

            int count = 0;
            do
            {
                if (Stroke[Index + count] != s[count]) return false;
                count++;
            } while (count < s.Length);

            return true;
        }

        public bool Next(char c)
        {
            return HasCurrent && Current == c;
        }

        /// <summary>
        /// Takes up to count characters, fewer near the end, and advances past them; returns null
        /// at the end.
        /// </summary>
        public string ReadNext(int count)
        {
            if (!HasCurrent) return null;

            var res = Stroke.Substring(Index, Math.Min(Stroke.Length - Index, count));
            Index += res.Length;
            return res;
        }

        /// <summary>
        /// Advances by one and returns true only if the new Index still has a character, so
        /// stepping onto the end returns false.
        /// </summary>
        public bool ReadNext()
        {
            if (Stroke.Length > Index)
            {
                Index++;
                return Stroke.Length != Index;
            }

            return false;
        }

        public StringReader ReadDateTime(string format, Action<DateTime?> onReaded)
        {
            onReaded(ReadDateTime(format));
            return this;
        }

        /// <summary>
        /// For formats up to 19 characters, this reads text up to the first ':' plus the next six
        /// characters, which fits a tail like the default ":mm:ss" after an hour of any width.
        /// Longer formats read exactly format.Length characters. A failed parse is retried once
        /// with one more character appended, and Index stays advanced even when null is returned.
        /// </summary>
        public DateTime? ReadDateTime(string format = "yyyy/MM/dd H:mm:ss")
        {
            string str;
            if (format.Length <= 19)
            {
                str = $@"{SkipSpaces().ReadUntil(':')}{ReadNext(6)}";
            }
            else
            {
                str = SkipSpaces().ReadNext(format.Length);
            }

            if (DateTime.TryParseExact(str, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return d;
            if (DateTime.TryParseExact($@"{str}{ReadNext(1)}", format, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;

            return null;
        }

        /// <summary>
        /// Reads date time using formats one by one starting from the first
        /// </summary>
        public DateTime? ReadDateTime(params string[] formats)
        {
            // Each format starts again from the position saved here, and when all fail Index is
            // left where the last attempt stopped.
            var j = Index;
            foreach (var format1 in formats)
            {
                SkipTo(j);
                var dateTime = ReadDateTime(format1);
                if (dateTime.HasValue) return dateTime;
            }

            return null;
        }

        public PlayerParsedData ReadPlayer(StrokesReader strokesReader)
        {
            return ReadPlayer(strokesReader.PlayersSorted);
        }

        public PlayerParsedData ReadPlayer(List<PlayerParsedData> playersSorted)
        {
            // The first nickname that matches at Index wins, so the list order settles which one
            // is taken when one nickname begins another.
            foreach (var player in playersSorted)
            {
                if (Next(player.Nickname))
                {
                    Skip(player.Nickname.Length);
                    return player;
                }
            }

            return null;
        }

        public Card ReadCard()
        {
            if (HasCurrent && HasNext)
            {
                // Card.TryParse gets the rank and suit characters, and Index moves two only on
                // success.
                if (Card.TryParse(Current, NextChar, out var res))
                {
                    Index += 2;
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// A ten written as "10" takes its suit from the third character, and Index moves past all
        /// three.
        /// </summary>
        public Card ReadCardTenAsDigit()
        {
            if (Current == '1')
            {
                if (Card.TryParse('T', NextNext, out var res))
                {
                    Index += 3;
                    return res;
                }
            }
            else
            {
                if (Card.TryParse(Current, NextChar, out var res))
                {
                    Index += 2;
                    return res;
                }
            }

            return null;
        }

        public StringReader ReadGameNumber()
        {
            // Requires a number ahead, because Value throws when none is found.
            HandParseResult.GameNumber = ReadLong().Value;
            return this;
        }

        public StringReader ReadDatePlayed(string format = "yyyy/MM/dd H:mm:ss")
        {
            HandParseResult.DatePlayed = ReadDateTime(format);
            return this;
        }

        public StringReader ReadButtonSeatNumber()
        {
            HandParseResult.ButtonSeatNmb = ReadInt();
            return this;
        }

        public StringReader ReadTableNameUntil(char c)
        {
            // ReadUntil leaves Index on c, so the next read starts at that character.
            HandParseResult.TableName = ReadUntil(c).TrimEnd(Array.Empty<char>());
            return this;
        }

        public StringReader ReadTableNameUntil(int index)
        {
            HandParseResult.TableName = ReadUntil(index).TrimEnd(Array.Empty<char>());
            return this;
        }

        public StringReader ReadTableNameAfter(char c)
        {
            // Keeps c at the end of the table name, while Index stays on c.
            HandParseResult.TableName = ReadUntil(c) + c;
            return this;
        }

        public StringReader ReadTableSize()
        {
            HandParseResult.TableSize = ReadInt();
            return this;
        }

        public StringReader ReadTableSizeAfter(char c)
        {
            HandParseResult.TableSize = SkipAfter(c).ReadInt();
            return this;
        }

        public StringReader ReadTableNumber()
        {
            HandParseResult.TableNumber = ReadInt();
            return this;
        }

        public StringReader ReadTableNumberCurrent()
        {
            HandParseResult.TableNumber = ReadIntFromCurrent();
            return this;
        }

        public StringReader ReadRakeAfter(char c)
        {
            HandParseResult.Rake = SkipAfter(c).ReadDouble();
            return this;
        }

        public StringReader ReadRakeAfter(string s)
        {
            HandParseResult.Rake = SkipAfter(s).ReadDouble();
            return this;
        }

        public StringReader ReadBuyin()
        {
            HandParseResult.TournamentInfo.BuyIn = ReadDouble();
            return this;
        }

        public override string ToString()
        {
            // Shows the string with '*' inserted at Index, marking the read position.
            return Stroke.Insert(Index, "*");
        }

        public StringReader ReadTournamentId()
        {
            HandParseResult.TournamentInfo.TournamentId = ReadLong();
            return this;
        }

        public StringReader ReadTournamentRake()
        {
            HandParseResult.TournamentInfo.Rake = ReadDouble();
            return this;
        }

        public StringReader ReadTournamentCurrency()
        {
            HandParseResult.TournamentInfo.Currency = ReadCurrencyFromStart();
            return this;
        }

        public StringReader ReadAnte()
        {
            HandParseResult.Ante = ReadDouble();
            return this;
        }

        public StringReader ReadSBAmount()
        {
            HandParseResult.SBAmount = ReadDouble();
            return this;
        }

        public StringReader ReadBBAmount()
        {
            HandParseResult.BBAmount = ReadDouble();
            return this;
        }

        public StringReader ReadCurrency()
        {
            HandParseResult.Currency = ReadCurrencyFromStart();
            return this;
        }

        public Currencies? ReadCurrencyFromStart()
        {
            // Single-character symbols are checked first, then the abbreviation list: a one-letter
            // abbreviation is compared with Current and a longer one with Next, and Index advances
            // past whichever matches. A null result leaves Index unchanged.
            switch (Current)
            {
                case '$':
                    ReadNext();
                    return Currencies.Dollar;
                case '€':
                    ReadNext();
                    return Currencies.Euro;
                case '£':
                    ReadNext();
                    return Currencies.Pound;
                case '¥':
                    ReadNext();
                    return Currencies.Yuan;
                case '₹':
                    ReadNext();
                    return Currencies.IndianRupee;
            }

            foreach (var v in currencyAbbreviations)
            {
                var abbr = v.Abbreviation;

                if (abbr.Length == 1)
                {
                    if (Current == abbr[0])
                    {
                        ReadNext();
                        return v.Currency;
                    }
                }
                else if (abbr.Length > 1)
                {
                    if (Next(abbr))
                    {
                        ReadNext(abbr.Length);
                        return v.Currency;
                    }
                }
            }

            return null;
        }

        public PlayerParsedData ReadHeroPlayer(List<PlayerParsedData> playersSorted)
        {
            // Marks the matched player as hero and records the nickname in HandParseResult.
            var plr = ReadPlayer(playersSorted);
            plr.IsHero = true;
            HandParseResult.HeroName = plr.Nickname;
            return plr;
        }

        private class CurrencyAbbreviation
        {
            public Currencies Currency;
            public string Abbreviation;
        }
    }
}
