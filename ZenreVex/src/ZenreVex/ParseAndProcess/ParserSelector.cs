/*
 * Maps hand histories and room values to parser instances. Content detection asks new parsers, in
 * a fixed order, whether they can parse the text and keeps the first that says yes. Room lookup
 * returns a fixed parser, and GetRoom maps a parser's runtime type back to its room.
 * HasMultipleParsers tells callers when a room value alone must not pick the parser.
 */
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.ParseAndProcess.Parsers.Fluent;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Text;

namespace ZenreVex.ParseAndProcess {
    public class ParserSelector {
        /// <summary>
        /// Lets a caller try a known parser first and falls back to the full detection order when
        /// it declines.
        /// </summary>
        public static IHHParser GetParser(StringBuilder hh, IList<string> strokes, IHHParser firstParserToTest) {
            if (firstParserToTest.CanParse(hh, strokes)) {
                return firstParserToTest;
            }
            return GetParser(hh, strokes);
        }

        /// <summary>
        /// Callers must check HasMultipleParsers before asking for PokerMaster, which throws here;
        /// for the other multi-parser rooms this returns only the first-version parser.
        /// </summary>
        public static IHHParser GetParser(Rooms room) {
            switch (room) {
                case Rooms.PokerStars:
                    return new PokerStarsParser();
                case Rooms.Pacific:
                    return new PacificParser();
                case Rooms.PartyPoker:
                    return new PartyPokerParser(false);
                case Rooms.IPoker:
                    return new IPokerParser();
                case Rooms.Winamax:
                    return new WinamaxParser();
                case Rooms.WinningPokerNetwork:
                    return new WPNParser();
                case Rooms.PokerMaster:
                    throw new InvalidOperationException($"{room} has multiple parsers.");
                default:
                    throw new InvalidOperationException($"No parser for room {room}");
            }
        }
        public static bool HasMultipleParsers(Rooms room) {
            // True for the four rooms that the helpers route through content detection instead of
            // GetParser(room); IPoker is included even though detection holds a single IPoker
            // parser.
            return room == Rooms.PokerMaster || room == Rooms.WinningPokerNetwork || room == Rooms.IPoker || room == Rooms.PartyPoker;
        }
        public static Rooms GetRoom(IHHParser parser) {
            // Matching is by runtime type, so both versions of the PartyPoker and WPN parsers map
            // to one room; a parser type not listed throws NotImplementedException.
            if (parser is PokerStarsParser) return Rooms.PokerStars;
            if (parser is PacificParser) return Rooms.Pacific;
            if (parser is PartyPokerParser || parser is PartyPokerParserV2) return Rooms.PartyPoker;
            if (parser is IPokerParser) return Rooms.IPoker;
            if (parser is WinamaxParser) return Rooms.Winamax;
            if (parser is WPNParser || parser is WpnParserV2) return Rooms.WinningPokerNetwork;
            if (parser is PokerMasterHMParser) return Rooms.PokerMaster;
            throw new NotImplementedException();
        }
        public static IHHParser GetParser(StringBuilder hh, IList<string> strokes) {
            // Order decides ties: a hand accepted by both WPNParser and WpnParserV2 goes to
            // WPNParser, because the version-two parsers are tried last. A new parser is created
            // for each attempt, and a null result means none accepted the text.
            IHHParser parser = new PokerStarsParser();
            if (parser.CanParse(hh, strokes)) {
                return parser;
            }
            parser = new PacificParser();
            if (parser.CanParse(hh, strokes)) {
                return parser;
            }
            parser = new PartyPokerParser(false);
            if (parser.CanParse(hh, strokes)) {
                return parser;
            }
            parser = new WinamaxParser();
            if (parser.CanParse(hh, strokes)) {
                return parser;
            }
            parser = new WPNParser();
            if (parser.CanParse(hh, strokes)) {
                return parser;
            }
            parser = new IPokerParser();
            if (parser.CanParse(hh, strokes)) {
                return parser;
            }
            parser = new PokerMasterHMParser();
            if (parser.CanParse(hh, strokes)) {
                return parser;
            }
            parser = new WpnParserV2();
            if (parser.CanParse(hh, strokes)) {
                return parser;
            }
            parser = new PartyPokerParserV2(false);
            if (parser.CanParse(hh, strokes)) {
                return parser;
            }
            return null;
        }
    }
}
