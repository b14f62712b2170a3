/*
 * Turns hand-history text into parse results by choosing a parser and running it. Parse first
 * tries the parser cached in LastParser, so a run of hands from one room skips repeated detection.
 * Otherwise it picks a parser by room or by content through ParserSelector and caches that choice.
 * ParseOrCatch and ParsePartyPokerDynamicOrCatch log any failure and return null instead of
 * throwing.
 */
using App.Choices;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.ParseAndProcess.Parsers.Fluent;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Text;

namespace ZenreVex.ParseAndProcess {
    public class ParseHelper {
        /// <summary>
        /// Held per instance and set only when Parse selects a new parser.
        /// </summary>
        public IHHParser LastParser;
        /// <summary>
        /// Returns null when no parser accepts the text; every parser type that content detection
        /// can return has a room in GetRoom.
        /// </summary>
        public static Rooms? ReadRoom(string hh) {
            IList<string> strokes = hh.GetStrokes();
            IHHParser parser = ParserSelector.GetParser(new StringBuilder(hh), strokes);
            if (parser == null) {
                return default;
            }
            return ParserSelector.GetRoom(parser);
        }
        public HandParseResult ParseOrCatch(StringBuilder hh, IList<string> strokes, Rooms? room = default) {
            try {
                return Parse(hh, strokes, room);
            } catch (Exception ex) {
                LogSessions.Main.LogExceptionUnique("in ParseOrCatch", ex);
                return null;
            }
        }
        public HandParseResult Parse(string hh, IList<string> strokes = null, Rooms? room = default) {
            return Parse(new StringBuilder(hh), strokes, room);
        }
        public HandParseResult Parse(StringBuilder hh, IList<string> strokes = null, Rooms? room = default) {
            try {
                if (strokes == null) {
                    // The strokes are split once here and shared by the cache check and the parse.
                    strokes = hh.GetStrokes();
                }
                // The cache is checked before the room argument, so a given room is ignored while
                // the cached parser still accepts the text; the parse runs on a clone, not on the
                // cached instance.
                if (LastParser != null && LastParser.CanParse(hh, strokes)) {
                    return LastParser.Clone().Parse(hh, strokes).Verify();
                }
                // A room decides the parser only when it is supported and tied to a single parser;
                // otherwise content detection runs.
                IHHParser parser = room != null && room.Value.IsSupported() && !ParserSelector.HasMultipleParsers(room.Value) ? ParserSelector.GetParser(room.Value) : ParserSelector.GetParser(hh, strokes);
                if (parser != null) {
                    LastParser = parser;
                    return parser.Parse(hh, strokes).Verify();
                }
            } catch (Exception err) {
                throw new HandParsingException("in ParseHelper.Parse", hh?.ToString(), err);
            }
            // This throw sits outside the try, so it is not wrapped a second time.
            throw new HandParsingException("No appropriate parser for the given hh", hh.ToString());
        }
        public static HandParseResult ParsePartyPokerDynamicOrCatch(string hh) {
            if (string.IsNullOrWhiteSpace(hh)) {
                return null;
            }
            try {
                var parser = new PartyPokerParser(true);
                var stringBuilder = new StringBuilder(hh);
                var strokes = hh.GetStrokes();
                if (parser.CanParse(stringBuilder, strokes)) {
                    return parser.Parse(stringBuilder, strokes);
                }
            } catch (Exception ex) {
                LogSessions.Main.LogExceptionUnique("in ParsePartyPokerDynamicOrCatch", new HandParsingException(hh, ex));
            }
            return null;
        }
    }
}
