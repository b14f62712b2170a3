using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using dalbeRel;
using ZenreVex.ParseAndProcess.Fluent;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;
using ZenreVex.Poker.Enums;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Everything a room parser reads from one full hand history. Values the parser could not
    /// tell stay null.
    /// </summary>
    public class HandParseResult
    {
        public StringBuilder HH { get; set; }
        public Rooms Room { get; set; }
        public HhFormats? HhFormat { get; set; }
        public HhConverters? Converter { get; set; }
        public string ClientVersion { get; set; }

        public long GameNumber { get; set; }
        public string TableName { get; set; }
        public int? TableNumber { get; set; }
        public int? TableSize { get; set; }
        public DateTime? DatePlayed { get; set; }
        public Currencies? Currency { get; set; }

        public bool? IsTourney { get; set; }
        public TournamentInfoParsed TournamentInfo { get; set; }

        public bool? IsZoom { get; set; }
        public bool? IsOmaha { get; set; }
        public bool? IsOmahaFive { get; set; }
        public bool? IsShortDeck { get; set; }
        public bool? IsShortDeckSbt { get; set; }
        public bool? IsLimit { get; set; }
        public bool? IsPotLimit { get; set; }
        public bool? IsCap { get; set; }
        public bool? IsAnonimousTable { get; set; }

        public bool IsCash => IsTourney != true;
        public bool IsTournament => IsTourney == true;
        public bool IsTexasHoldem => IsOmaha != true && IsOmahaFive != true;

        public PokerGames PokerGame =>
            IsOmahaFive == true ? PokerGames.OmahaFive
            : IsOmaha == true ? PokerGames.Omaha
            : IsShortDeckSbt == true ? PokerGames.ShortDeckSbt
            : IsShortDeck == true ? PokerGames.ShortDeck
            : PokerGames.Holdem;

        public double? SBAmount { get; set; }
        public double? BBAmount { get; set; }
        public double? SmallBetAmount { get; set; }
        public double? BigBetAmount { get; set; }
        public double? Ante { get; set; }
        public double? ButtonBlind { get; set; }
        public double? FirstStraddle { get; set; }
        public double? Rake { get; set; }

        public string HeroName { get; set; }
        public int? ButtonSeatNmb { get; set; }

        public List<PlayerParsedData> PlayersParseData { get; set; } = new List<PlayerParsedData>();
        public List<StreetParsedData> StreetsParseData { get; set; } = new List<StreetParsedData>();

        public bool? ContainsRunItTwice { get; set; }
        public string RunItTwiceFirstBoard { get; set; }
        public string RunItTwiceSecondBoard { get; set; }
        public Streets? RunItTwiceStreet { get; set; }
        /// <summary>
        /// Streets dealt twice in a run-it-twice hand: those after RunItTwiceStreet, the last street
        /// both runs share.
        /// </summary>
        public List<Streets> RunItTwiceStreets { get; set; } = new List<Streets>();

        /// <summary>
        /// The room writes pot won at showdown with the player's returned bet already in it.
        /// </summary>
        public bool PotWonIncludesReturnedBet { get; set; }
        public bool BBPosterFoundPacificProxy { get; set; }

        public HandParseResult(Rooms room, StringBuilder hh, HhFormats hhFormat)
        {
            Room = room;
            HH = hh;
            HhFormat = hhFormat;
        }

        /// <summary>
        /// Adds the street the given board ("AhKd5c", "AhKd5c7s" …) reaches, with its actions when
        /// given, and returns it.
        /// </summary>
        public StreetParsedData AddNextStreet(string boardAbbreviation, List<ActionParsedData> actions = null)
        {
            // The parsers hand over only the new card of the turn and the river: it joins the board so far.
            var board = Board.Parse(StreetsParseData.LastOrDefault(s => s.Board != null)?.Board.Abbreviation + boardAbbreviation);
            var street = new StreetParsedData(board.Street, board, actions);
            StreetsParseData.Add(street);
            return street;
        }

        public void FillBlinds(LimitHoldemBlinds blinds)
        {
            SBAmount = blinds.SbAmount;
            BBAmount = blinds.BbAmount;
            SmallBetAmount = blinds.BbAmount;
            BigBetAmount = blinds.BigBetAmount;
        }

        public void FillRunItTwiceStreets(Streets? lastCommonStreet)
        {
            RunItTwiceStreets.Clear();
            if (lastCommonStreet == null)
                return;
            var common = lastCommonStreet.Value < Streets.Preflop ? Streets.Preflop : lastCommonStreet.Value;
            for (var street = common.NextStreet(); street.HasValue; street = street.Value.NextStreet())
            {
                RunItTwiceStreets.Add(street.Value);
            }
        }

        /// <summary>
        /// A table name that starts with another room's abbreviation marks a hand converted from
        /// that room by PlanetConverter.
        /// </summary>
        public void CheckPlanetConverter()
        {
            if (Converter != null)
                return;

            var room = PlanetConverterHelper.ReadRoomConvertedFrom(TableName);
            if (room.HasValue)
            {
                Room = room.Value;
                Converter = HhConverters.PlanetConverter;
            }
        }

        /// <summary>
        /// Throws InvalidHandDataException when the hand lacks what every later step needs.
        /// </summary>
        public HandParseResult Verify()
        {
            if (GameNumber <= 0)
                throw new InvalidHandDataException("Game number is not read");
            if (PlayersParseData.Count == 0)
                throw new InvalidHandDataException("No players in the hand");
            if (StreetsParseData.Count == 0)
                throw new InvalidHandDataException("No streets in the hand");
            if (PlayersParseData.Select(p => p.Nickname).Distinct().Count() != PlayersParseData.Count)
                throw new InvalidHandDataException("Two players with the same nickname");
            if (StreetsParseData.SelectMany(s => s.Actions).Any(a => PlayersParseData.All(p => p.Nickname != a.Nickname)))
                throw new InvalidHandDataException("An action of a player who is not seated");
            return this;
        }
    }
}
