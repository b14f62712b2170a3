/*
 * Maps a poker room to the IResolver that parses its table titles. Most rooms get a parser built
 * once in a static field and returned to every caller for that room, and several rooms share one
 * instance; PokerStars alone gets a new parser per call. A room the switch does not list throws
 * instead of falling back to a default.
 */
using System;

namespace App.Hud.Display
{
    public class TableTitleParserRegistry
    {
        /// <summary>
        /// Static instances are created once for the class and shared by all tables of their rooms,
        /// so any state a parser keeps is shared as well.
        /// </summary>
        private static readonly ZenreVex.Parsers.TournamentTitleParser PacificParser = new ZenreVex.Parsers.TournamentTitleParser();

        private static readonly ZenreVex.Parsers.PipeTableTitleParser IPokerParser = new ZenreVex.Parsers.PipeTableTitleParser();

        private static readonly HandTitleParsers.PipeTitleParser Adda52Parser = new HandTitleParsers.PipeTitleParser();

        /// <summary>
        /// NineStacks uses DashTitleParser, a different type from the DashTitleParser2 that
        /// WinningPokerNetwork and PartyPoker share.
        /// </summary>
        private static readonly HandTitleParsers.DashTitleParser NineStacksParser = new HandTitleParsers.DashTitleParser();

        private static readonly HandTitleParsers.TableTitleParser BaaziParser = new HandTitleParsers.TableTitleParser();

        private static readonly HandTitleParsers.SlashTitleParser WinamaxParser = new HandTitleParsers.SlashTitleParser();

        private static readonly HandTitleParsers.DashTitleParser2 WinningPokerNetworkParser = new HandTitleParsers.DashTitleParser2();

        private static readonly HandTitleParsers.GeneralTitleParser MicrogamingParser = new HandTitleParsers.GeneralTitleParser();

        /// <summary>
        /// Despite its name, DefaultParser only serves the rooms listed at the end of the switch,
        /// not rooms in general.
        /// </summary>
        private static readonly HandTitleParsers.HoldemTitleParser DefaultParser = new HandTitleParsers.HoldemTitleParser();

        public static IResolver GetTableTitleParser(ZenreVex.Poker.Rooms room)
        {
            switch (room)
            {
                case ZenreVex.Poker.Rooms.PokerStars:
                    // The only room that gets a fresh parser on every call, so nothing is shared
                    // between its callers.
                    return new ZenreVex.Hud.PokerStarsTableTitleParser();
                case ZenreVex.Poker.Rooms.Pacific:
                    return PacificParser;
                case ZenreVex.Poker.Rooms.IPoker:
                    return IPokerParser;
                case ZenreVex.Poker.Rooms.Adda52:
                    return Adda52Parser;
                case ZenreVex.Poker.Rooms.NineStacks:
                    return NineStacksParser;
                case ZenreVex.Poker.Rooms.Baazi:
                    return BaaziParser;
                case ZenreVex.Poker.Rooms.Winamax:
                    return WinamaxParser;
                // PartyPoker titles read as the dash layout of the remark parser its file is named
                // after (EuropeanPartyPokerHandRemark), the one WinningPokerNetwork uses.
                case ZenreVex.Poker.Rooms.PartyPoker:
                case ZenreVex.Poker.Rooms.WinningPokerNetwork:
                    return WinningPokerNetworkParser;
                case ZenreVex.Poker.Rooms.Microgaming:
                    return MicrogamingParser;
                // All rooms from here down to PeruPokerLive fall through to the one shared
                // HoldemTitleParser instance.
                case ZenreVex.Poker.Rooms.BetOnline:
                case ZenreVex.Poker.Rooms.ColombiaPokerLive:
                case ZenreVex.Poker.Rooms.EuropeBetCom:
                case ZenreVex.Poker.Rooms.FTRPoker:
                case ZenreVex.Poker.Rooms.PokerGDFPLAY:
                case ZenreVex.Poker.Rooms.Highrollers:
                case ZenreVex.Poker.Rooms.PokerMania:
                case ZenreVex.Poker.Rooms.PokerMIRA:
                case ZenreVex.Poker.Rooms.PokerDom:
                case ZenreVex.Poker.Rooms.Pokermatch:
                case ZenreVex.Poker.Rooms.RedArgentinaDePoker:
                case ZenreVex.Poker.Rooms.Sekabet:
                case ZenreVex.Poker.Rooms.SpartanPokerCom:
                case ZenreVex.Poker.Rooms.SportsBetting:
                case ZenreVex.Poker.Rooms.TigerGaming:
                case ZenreVex.Poker.Rooms.VenezuelaPokerLive:
                case ZenreVex.Poker.Rooms.AconcaguaPoker:
                case ZenreVex.Poker.Rooms.BrasilPokerLive:
                case ZenreVex.Poker.Rooms.SurPokerDeLasAmericas:
                case ZenreVex.Poker.Rooms.ChilePokerLive:
                case ZenreVex.Poker.Rooms.BoliviaPokerLive:
                case ZenreVex.Poker.Rooms.CostaRicaPokerLive:
                case ZenreVex.Poker.Rooms.GuaraniPokerLive:
                case ZenreVex.Poker.Rooms.MexicoPokerLive:
                case ZenreVex.Poker.Rooms.PeruPokerLive:
                    return DefaultParser;
                // Any other room, such as PokerMaster, lands here with an
                // ArgumentOutOfRangeException carrying the room, so a room added to Rooms needs
                // its own case to get a parser.
                default:
                    throw new ArgumentOutOfRangeException(nameof(room), room, null);
            }
        }
    }
}
