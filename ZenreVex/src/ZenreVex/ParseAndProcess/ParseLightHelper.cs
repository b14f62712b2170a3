/*
 * Runs the light parse of a hand history, following ParseHelper's flow but with every member
 * static, so LastParser is one cache shared by all callers. A known room skips that cache: rooms
 * with several parsers still go through content detection, and the others get their fixed parser.
 * The OrCatch overloads log any exception and return null.
 */
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.Poker;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using System;
using System.Text;
using ZenreVex.ParseAndProcess.Parsers.Fluent;

namespace ZenreVex.ParseAndProcess {
    public class ParseLightHelper {
        /// <summary>
        /// Written only on the no-room path of ParseLight; calls that pass a room neither read nor
        /// update it.
        /// </summary>
        public static IHHParser LastParser;

        public static HandLightParseResult ParseLightOrCatch(string hh, Rooms room, List<string> strokes = null) {
            return ParseLightOrCatch(new StringBuilder(hh), room, strokes);
        }
        public static HandLightParseResult ParseLightOrCatch(StringBuilder hh, Rooms room, List<string> strokes = null) {
            try {
                // Uses the same room rule as the room branch of ParseLight, but logs exceptions
                // instead of throwing them.
                IHHParser parser = ParserSelector.HasMultipleParsers(room) ?
                    ParserSelector.GetParser(hh, strokes ?? hh.GetStrokes())
                    : ParserSelector.GetParser(room);
                return parser.LightParse(hh, strokes ?? hh.GetStrokes());
            } catch (Exception ex) {
                LogSessions.Main.LogExceptionUnique("in ParseLightOrCatch by room = " + room.ToString(), ex);
                return null;
            }
        }
        public static HandLightParseResult ParseLightOrCatch(string hh, List<string> strokes = null, Rooms? room = default) {
            return ParseLightOrCatch(new StringBuilder(hh), strokes, room);
        }
        public static HandLightParseResult ParseLightOrCatch(StringBuilder hh, List<string> strokes = null, Rooms? room = default) {
            try {
                return ParseLight(hh, strokes, room);
            } catch (Exception ex) {
                LogSessions.Main.LogExceptionUnique("in ParseLightOrCatch", ex);
                return null;
            }
        }
        public static HandLightParseResult ParseLight(StringBuilder hh, List<string> strokes = null, Rooms? room = default) {
            try {
                // With a room, the cached parser is bypassed; for PokerMaster this route is
                // required, because ParserSelector.GetParser(room) throws for that room.
                if (room != null) {
                    IHHParser parser = ParserSelector.HasMultipleParsers(room.Value) ? ParserSelector.GetParser(hh, strokes ?? hh.GetStrokes()) : ParserSelector.GetParser(room.Value);
                    return parser.LightParse(hh, strokes ?? hh.GetStrokes());
                }
                if (strokes == null) {
                    strokes = hh.GetStrokes();
                }
                if (LastParser != null && LastParser.CanParse(hh, strokes)) {
                    // On a cache hit, the light parse runs on a clone of the shared parser.
                    return LastParser.Clone().LightParse(hh, strokes);
                }
                IHHParser parserNew = ParserSelector.GetParser(hh, strokes);
                if (parserNew != null) {
                    LastParser = parserNew;
                    return parserNew.LightParse(hh, strokes);
                }
            } catch (Exception err) {
                // Exceptions from selection or parsing are rethrown wrapped with the hand text;
                // the throw after the try reports that no parser accepted the text.
                throw new HandParsingException("in ParseLight", hh?.ToString(), err);
            }
            throw new HandParsingException("No appropriate parser for the given hh", hh.ToString());
        }
    }
}
