using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using dalbeRel;
using JalriVo;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using ZenreVex.Poker.Enums;

namespace HandModels
{
    /// <summary>
    /// A full hand: what the room parser read from the hand history (Origin), with its players as
    /// PlayerState and its streets as StreetSnapshot.
    /// </summary>
    public partial class HandRecord
    {
        /// <summary>
        /// Shared by the Parse/Create calls that pass no helper of their own, so a run of hands from
        /// one room reuses the parser that read the previous hand.
        /// </summary>
        private static readonly ParseHelper SharedParseHelper = new ParseHelper();

        public HandParseResult Origin { get; }

        /// <summary>
        /// Id of the hand in the handhistory table; 0 when the hand does not come from the database.
        /// </summary>
        public int HandId;

        /// <summary>
        /// The hand history text: the copy the creator asked to keep, else the parsed text.
        /// </summary>
        public string _handHistory => _keptHandHistory ?? Origin.HH.ToString();
        private readonly string _keptHandHistory;

        public List<PlayerState> Players { get; set; }

        public List<StreetSnapshot> StreetList { get; set; }

        /// <summary>
        /// Blinds, ante and table type of the hand.
        /// </summary>
        public HandDetails Details { get; set; }

        /// <summary>
        /// The window of the table the hand was played at; set by the live-table code.
        /// </summary>
        public IntPtr TableHwnd;

        /// <summary>
        /// True for a copy cut back to an earlier state of the hand (HandHelper).
        /// </summary>
        public bool IsPartial;

        /// <summary>
        /// Pot at the end of the hand, filled by Process.
        /// </summary>
        public double Pot { get; private set; }

        /// <summary>
        /// An empty hand the live builder fills in: no players, no street, no text.
        /// </summary>
        public HandRecord() : this(new HandParseResult(Rooms.Unrecognized, new StringBuilder(), HhFormats.Undefined))
        {
        }

        public HandRecord(HandParseResult origin, string handHistory = null)
        {
            Origin = origin;
            Details = new HandDetails(origin);
            _keptHandHistory = handHistory;
            Players = origin.PlayersParseData.Select(PlayerState.FromParsedData).ToList();
            StreetList = origin.StreetsParseData.Select(StreetSnapshot.Create).ToList();
            var hero = Hero;
            if (hero == null && origin.HeroName != null)
            {
                hero = FindPlayer(origin.HeroName);
                if (hero != null)
                    hero.IsHero = true;
            }
            foreach (var player in Players)
            {
                player.IsButton = player.SeatNumber == origin.ButtonSeatNmb;
                player.IsDealer = player.IsButton;
            }
            Process(null);
        }

        #region Creation

        /// <summary>
        /// Returns null when the text cannot be parsed; logs the failure unless logErrors is false.
        /// keepText keeps a copy of the text; without it _handHistory reads the parsed text.
        /// </summary>
        public static HandRecord Parse(string hh, IList<string> strokes = null, ParseHelper parseHelper = null, Rooms? room = null, bool logErrors = true, bool keepText = true)
        {
            return Parse(new StringBuilder(hh), strokes, parseHelper, room, logErrors, keepText);
        }

        public static HandRecord Parse(StringBuilder hh, IList<string> strokes = null, ParseHelper parseHelper = null, Rooms? room = null, bool logErrors = true, bool keepText = true)
        {
            try
            {
                return ParseOrThrow(hh, strokes, parseHelper, room, keepText);
            }
            catch (HandParsingException ex)
            {
                if (logErrors)
                    LogSessions.Main.LogExceptionUnique("in HandRecord.Parse", ex);
                return null;
            }
        }

        /// <summary>
        /// A hand stored in the database: its id, room and text.
        /// </summary>
        public static HandRecord Parse(int handId, Rooms room, string hh)
        {
            var hand = Parse(hh, null, null, room);
            if (hand != null)
                hand.HandId = handId;
            return hand;
        }

        /// <summary>
        /// Throws HandParsingException when the text cannot be parsed.
        /// </summary>
        public static HandRecord ParseOrThrow(string hh, IList<string> strokes = null, ParseHelper parseHelper = null, Rooms? room = null, bool keepText = true)
        {
            return ParseOrThrow(new StringBuilder(hh), strokes, parseHelper, room, keepText);
        }

        public static HandRecord ParseOrThrow(StringBuilder hh, IList<string> strokes = null, ParseHelper parseHelper = null, Rooms? room = null, bool keepText = true)
        {
            var parsed = (parseHelper ?? SharedParseHelper).Parse(hh, strokes, room);
            return new HandRecord(parsed, keepText ? hh.ToString() : null);
        }

        public static HandRecord Create(string hh, IList<string> strokes = null, ParseHelper parseHelper = null, Rooms? room = null, bool keepText = true) => ParseOrThrow(hh, strokes, parseHelper, room, keepText);

        public static HandRecord Create(StringBuilder hh, IList<string> strokes = null, ParseHelper parseHelper = null, Rooms? room = null, bool keepText = true) => ParseOrThrow(hh, strokes, parseHelper, room, keepText);

        public static HandRecord Create(int handId, Rooms room, string hh)
        {
            var hand = ParseOrThrow(hh, null, null, room);
            hand.HandId = handId;
            return hand;
        }

        /// <summary>
        /// A fresh record of the same parsed hand.
        /// </summary>
        public static HandRecord A(HandParseResult origin) => new HandRecord(origin);

        /// <summary>
        /// A hand opened from a live table's start: its seats, stacks, blinds and button, no
        /// street yet (LiveHandConverter adds them).
        /// </summary>
        public static HandRecord A(StartHandLive start)
        {
            var origin = new HandParseResult((Rooms)start.RoomId, new StringBuilder(), HhFormats.Undefined)
            {
                GameNumber = start.GameNumber,
                DatePlayed = start.Date,
                TableName = start.TableName,
                TableSize = start.TableSize,
                IsTourney = start.IsTourney,
                IsOmaha = start.IsOmaha,
                IsOmahaFive = start.IsOmahaFive,
                IsShortDeck = start.IsShortDeck,
                IsShortDeckSbt = start.IsShortDeckSbt,
                IsLimit = start.IsLimit,
                IsPotLimit = start.IsPotLimit,
                IsCap = start.IsCap,
                IsZoom = start.IsZoom,
                // The two enums share their names but for Pounds and Rouble.
                Currency = Enum.TryParse(start.Currency.ToString(), out Currencies currency) ? currency
                    : start.Currency == JalriVo.Currency.Pounds ? Currencies.Pound : Currencies.Ruble,
                SBAmount = start.SBAmount,
                BBAmount = start.BBAmount,
                Ante = start.Ante,
                FirstStraddle = start.HasStraddle ? start.Straddle : (double?)null,
                HeroName = start.Hero?.Nickname,
                ButtonSeatNmb = start.FindDealer()?.SeatNmb,
                PlayersParseData = start.Seats.Select(s => new PlayerParsedData
                {
                    Nickname = s.Nickname,
                    Stacksize = s.Stacksize,
                    SeatNmb = s.SeatNmb,
                    IsHero = s.IsHero,
                    PocketCards = s.PocketCards?.TryParsePocketCards(),
                    PostedSmallBlind = s.PostedSmallBlind,
                    PostedBigBlind = s.PostedBigBlind,
                    PostedSmallBlindOutOfQueue = s.PostedSmallBlindOutOfQueue,
                    PostedBigBlindOutOfQueue = s.PostedBigBlindOutOfQueue,
                    PostedStraddle = s.PostedStraddle,
                    // Live sources give no returned bet: Process works it out.
                    ReturnedBet = null,
                }).ToList(),
            };
            return new HandRecord(origin);
        }

        public static HandRecord A(int handId, Rooms room, StringBuilder hh, ParseHelper parseHelper, IList<string> strokes)
        {
            var hand = ParseOrThrow(hh, strokes, parseHelper, room);
            hand.HandId = handId;
            return hand;
        }

        #endregion

        #region Hand

        public long GameNumber { get => Origin.GameNumber; set => Origin.GameNumber = value; }

        public Rooms Room => Origin.Room;

        public Rooms GetRoom() => Origin.Room;

        public string TableName { get => Origin.TableName; set => Origin.TableName = value; }

        /// <summary>
        /// The window title of the table, set by the live builder.
        /// </summary>
        public string TableTitle;

        public TournamentInfoParsed TournamentInfo { get => Origin.TournamentInfo; set => Origin.TournamentInfo = value; }

        /// <summary>
        /// The number of the table within its tournament; null when the room wrote none (the
        /// window is then found by TableName).
        /// </summary>
        public string TotalRoomId => Origin.TableNumber?.ToString();

        /// <summary>
        /// The table size the room wrote; the number of seated players when it wrote none.
        /// </summary>
        public int TableSize => Origin.TableSize ?? Players.Count;

        public DateTime DatePlayed => Origin.DatePlayed ?? DateTime.MinValue;

        public Currencies? Currency => Origin.Currency;

        public PokerGames PokerGame => Origin.PokerGame;

        public bool IsZoom => Origin.IsZoom == true;

        public bool IsCashGame => Origin.IsCash;

        public double BigBlindAmount => Origin.BBAmount ?? 0;

        public double SmallBlindAmount => Origin.SBAmount ?? 0;

        public double Ante => Origin.Ante ?? 0;

        /// <summary>
        /// Blinds and antes of one orbit: the divisor of M.
        /// </summary>
        public double OrbitCost => SmallBlindAmount + BigBlindAmount + Ante * Players.Count;

        /// <summary>
        /// Players who were paid a prize in this hand.
        /// </summary>
        public int TotalPrizePools => Players.Count(p => p.TournamentInfo != null && p.TournamentInfo.Prize > 0);

        /// <summary>
        /// The board of the last street dealt; null when the hand ended preflop.
        /// </summary>
        public Board Board => StreetList.LastOrDefault(s => s.Board != null)?.Board;

        /// <summary>
        /// The board cards as they stood on the street; none before the flop.
        /// </summary>
        public List<Card> GetBoardCardsForStreet(Streets street) => street < Streets.Flop || Board == null || street > Board.Street ? new List<Card>() : Board.GetBoardOnStreet(street).Cards;

        public bool IsRunItTwice => Origin.ContainsRunItTwice == true;

        public Streets LastStreet => StreetList.Count == 0 ? Streets.Preflop : StreetList.Last().Street;

        public StreetSnapshot GetStreet(Streets street) => StreetList.FirstOrDefault(s => s.Street == street);

        public StreetSnapshot this[Streets street] => GetStreet(street);

        /// <summary>
        /// The last street whose board is dealt, so hand strength can be worked out up to it.
        /// </summary>
        public Streets LastStreetCalcHS => Board?.Street ?? Streets.Preflop;

        /// <summary>
        /// The players who acted on the street; null when the hand did not reach it.
        /// </summary>
        public List<PlayerState> GetPlayersOnStreet(Streets street) => GetStreet(street)?.DistinctNicknames().Select(FindPlayer).ToList();

        /// <summary>
        /// More than one player was left at the end, so the hand went to showdown.
        /// </summary>
        public bool IsShowdown => Players.Count(p => p.GetWentToShowdown()) > 1;

        public bool HasStraddle => Players.Any(p => p.PostedStraddle);

        /// <summary>
        /// The most specific game type profile whose range takes this hand: one none of whose
        /// subtypes takes it too. Null when no profile takes it.
        /// </summary>
        public GameTypeProfile GameTypeProfile
        {
            get
            {
                var hits = ConfigGameTypes.I.GameTypeProfiles.Where(p => p.GameTypesRange.Hits(this)).ToList();
                return hits.FirstOrDefault(p => !ConfigGameTypes.I.GetSubtypes(p).Any(hits.Contains));
            }
        }

        private GameTypeProfile _profile;

        /// <summary>
        /// The profile the live builder picked for the hand; GameTypeProfile until it picks one.
        /// </summary>
        public GameTypeProfile Profile { get => _profile ?? GameTypeProfile; set => _profile = value; }

        /// <summary>
        /// The live builder has applied the table info, hero and profile: the hand may be shown.
        /// </summary>
        public bool IsPrepared;

        /// <summary>
        /// Some player's pocket cards are known.
        /// </summary>
        public bool IsHandKnown => Players.Any(p => p.HasPocketCards);

        /// <summary>
        /// The hand was built action by action from a live table rather than from a finished
        /// history.
        /// </summary>
        public bool IsDynamic => StreetList.Any(s => s.Actions.Any(a => a.IsDynamicallyProcessed));

        /// <summary>
        /// The stacks of all players together, in big blinds.
        /// </summary>
        public double ChipsumPlayers => BigBlindAmount > 0 ? Players.Sum(p => p.Stack) / BigBlindAmount : 0;

        public bool SomebodyPostedBlindsOutOfQueue => Players.Any(p => p.PostedBigBlindOutOfQueue || p.PostedSmallBlindOutOfQueue);

        /// <summary>
        /// The antes and blinds in the pot before the first action.
        /// </summary>
        public double InitialPot => StreetList.Count == 0 ? 0 : StreetList[0].Pot;

        public PlayerState ButtonPlayer => Players.FirstOrDefault(p => p.IsButton);
        public PlayerState SmallBlindPlayer => Players.FirstOrDefault(p => p.PostedSmallBlind);
        public PlayerState BigBlindPlayer => Players.FirstOrDefault(p => p.PostedBigBlind);
        public PlayerState StraddlePlayer => Players.FirstOrDefault(p => p.PostedStraddle);

        /// <summary>
        /// The fish flags need the reg helper passed to Process; without one nobody is a fish.
        /// </summary>
        public bool IsFishOnBb => IsFish(Players.FirstOrDefault(p => p.SeatPosition == Positions.BB));
        public bool IsFishOnSb => IsFish(Players.FirstOrDefault(p => p.SeatPosition == Positions.SB));
        public bool IsFishOnStraddle => IsFish(StraddlePlayer);
        public bool IsRegOnStraddle => StraddlePlayer != null && regs.Contains(StraddlePlayer.Nickname);

        public HandGame Game => new HandGame(this);

        public bool IsTournament => !IsCashGame;

        /// <summary>
        /// Amounts are chips rather than money: tournaments and play money.
        /// </summary>
        public bool UsesChips => IsTournament || Currency == Currencies.PlayMoney || Currency == Currencies.Chips;
        public bool IsSitOut => Players.Any(p => p.IsSittingOut);
        public bool IsFlopSeen => LastStreet >= Streets.Flop;
        public bool IsMultiway => GetPlayersOnStreet(Streets.Flop)?.Count > 2;
        public bool IsKnockout => TournamentInfo?.HasBounty == true;
        public bool IsShortDeck => Details.TableType.IsShortDeck || Details.TableType.IsShortDeckSbt;

        /// <summary>
        /// Hold'em hands, whose pocket cards have a cell in the preflop chart.
        /// </summary>
        public bool HasPreflopCells() => Origin.IsTexasHoldem;

        public bool IsAllInOnFlop() => GetStreet(Streets.Flop)?.Actions.Any(a => a.IsAllin) == true;

        /// <summary>
        /// Position of the last player who bet or raised; null when nobody did.
        /// </summary>
        public Positions? LastAggressorPosition => StreetList.SelectMany(s => s.Actions).LastOrDefault(a => a.Type == ActionTypes.Raise || a.Type == ActionTypes.Bet)?.Position;

        private readonly HashSet<string> regs = new HashSet<string>();
        private readonly HashSet<string> fishes = new HashSet<string>();

        private bool IsFish(PlayerState player) => player != null && fishes.Contains(player.Nickname);

        #endregion

        #region Players

        public string HeroName { get => Hero?.Nickname ?? Origin.HeroName; set => Origin.HeroName = value; }

        /// <summary>
        /// Setting it marks that player as the hero and no other.
        /// </summary>
        public PlayerState Hero
        {
            get => Players.FirstOrDefault(p => p.IsHero);
            set
            {
                foreach (var player in Players)
                    player.IsHero = player == value;
            }
        }

        /// <summary>
        /// Set by the live builder when the hero is seated and in the hand.
        /// </summary>
        public bool HasHero;

        /// <summary>
        /// The hero when he sits out: kept apart from Players, so HasHero stays false.
        /// </summary>
        public PlayerState SittingOutHero;

        private List<PlayerState> _allPlayers;

        /// <summary>
        /// Everyone seated, sitting-out players included; Players unless the builder set its own.
        /// </summary>
        public List<PlayerState> AllPlayers { get => _allPlayers ?? Players; set => _allPlayers = value; }

        public bool IsHero => Hero != null;

        public bool HeroOnStraddle => Hero?.PostedStraddle == true;
        public bool HasMyKnownCards => Hero?.PocketCards != null;

        public PlayerState GetPlayerByPosition(Positions position) => Players.FirstOrDefault(p => p.SeatPosition == position);

        public PlayerState FindPlayer(string nickname) => Players.FirstOrDefault(p => p.Nickname == nickname);

        /// <summary>
        /// Throws when no player has the nickname.
        /// </summary>
        public PlayerState GetPlayer(string nickname) => FindPlayer(nickname) ?? throw new InvalidOperationException("No player " + nickname + " in hand #" + GameNumber);

        public PlayerState GetPlayerBySeat(int seatNumber) => Players.FirstOrDefault(p => p.SeatNumber == seatNumber);

        #endregion

        #region Short names callers use

        public HandDetails A() => Details;
        public Rooms a() => Room;
        public double b() => Ante;
        public bool E() => HasStraddle;
        public List<PlayerState> N => Players;
        public PlayerState S => StraddlePlayer;

        #endregion

        #region Live tables and HUD

        private global::App.Choices.TableSettings _tableSettings;
        private global::App.Choices.HandBuildSourceInfo _sourceInfo;

        /// <summary>
        /// How the hand reached the program; a parsed hand carries its parse result.
        /// </summary>
        public global::App.Choices.HandBuildSourceInfo SourceInfo
        {
            get => _sourceInfo ??= new global::App.Choices.HandBuildSourceInfo { ParseResult = Origin };
            set => _sourceInfo = value;
        }

        public global::App.Choices.HandBuildSourceInfo DownloadState => SourceInfo;
        public global::App.Choices.HandBuildSourceInfo PlayerDynamicDisplayData => SourceInfo;

        /// <summary>
        /// The table as the live code knows it; taken from the parsed hand until the live code sets
        /// its own.
        /// </summary>
        public global::App.Choices.TableSettings GetTableSettings() => _tableSettings ??= new global::App.Choices.TableSettings
        {
            Room = Room,
            Blinds = new BlindSettings { SmallBlind = SmallBlindAmount, BigBlind = BigBlindAmount, Ante = Ante },
            TableId = TableName,
            TableName = TableName,
            HeroName = HeroName,
            TableSize = TableSize,
            Currency = Currency ?? default,
            GameType = new global::App.Choices.GameTypeInfo
            {
                IsHoldem = Origin.IsTexasHoldem,
                IsOmaha = Origin.IsOmaha == true || Origin.IsOmahaFive == true,
                IsTourney = Origin.IsTournament,
                IsFast = IsZoom,
                IsFixedLimit = Origin.IsLimit == true,
                IsCap = Origin.IsCap == true
            }
        };

        public void SetTableSettings(global::App.Choices.TableSettings settings) => _tableSettings = settings;
        public global::App.Choices.TableSettings GetTableInfo() => GetTableSettings();
        public global::App.Choices.GameTypeInfo GetGameType() => GetTableSettings().GameType;
        public global::App.Choices.HandPlatformInfo GetPlatformInfo() => new global::App.Choices.HandPlatformInfo(Room);

        /// <summary>
        /// Set by the live builder while the hand has no action yet.
        /// </summary>
        public bool HasNoActions;
        public bool IsHandHistoryInitAvailable => _keptHandHistory != null;

        public int? HeroSeat => Hero?.SeatNumber;

        /// <summary>
        /// Set by the live code when the table shows folded players, so their HUD stays.
        /// </summary>
        public bool DisplayFoldedPlayers;

        /// <summary>
        /// The hero played the hand: the side software reports such hands live, so an imported one
        /// it never reported shows its feed is down.
        /// </summary>
        public bool IsPassed => Hero != null;

        /// <summary>
        /// Players that have not folded.
        /// </summary>
        public int PlayersLeftCount => Players.Count(p => !StreetList.Any(s => s.Actions.Any(a => a.Nickname == p.Nickname && a.Type == ActionTypes.Fold)));

        /// <summary>
        /// The game types the hand's filters are prepared for.
        /// </summary>
        public GameTypesRange FiltersOwner => GameTypeProfile?.GameTypesRange;

        public void LogDebugInfo(global::Common.SessionAdvanced session)
        {
            session.LogMessage($"{this} {TableName} {TableSize}max hero {HeroName} players {Players.Count} source dynamic={SourceInfo.IsDynamic} live={SourceInfo.IsLive} screened={SourceInfo.IsScreenedHand}");
        }

        #endregion

        #region Replayer

        /// <summary>
        /// The table the replayer lays the hand out on: its blinds and TableSize.
        /// </summary>
        public HandRecord PlayerPool => this;

        /// <summary>
        /// Stakes and game, as "0.05/0.1 Holdem".
        /// </summary>
        public string GetGametypeName() => FormattableString.Invariant($"{SmallBlindAmount}/{BigBlindAmount} {PokerGame}");

        /// <summary>
        /// The players in the order of their seats.
        /// </summary>
        public List<PlayerState> Seats => Players.OrderBy(p => p.SeatNumber).ToList();

        /// <summary>
        /// The hero's first action; null without a hero or when he did not act.
        /// </summary>
        public ActionInHand HeroPlayerAction => StreetList.SelectMany(s => s.Actions).FirstOrDefault(a => a.IsHero);

        public Straddles Straddle => HasStraddle ? new Straddles { FirstStraddle = Details.FirstStraddle } : null;

        /// <summary>
        /// The two boards of a hand run twice; null when it was run once.
        /// </summary>
        public RunItTwiceBoard RunItTwice => IsRunItTwice
            ? new RunItTwiceBoard(Origin.RunItTwiceStreet ?? Streets.Preflop, dalbeRel.Board.Parse(Origin.RunItTwiceFirstBoard), dalbeRel.Board.Parse(Origin.RunItTwiceSecondBoard))
            : null;

        /// <summary>
        /// Where the hand was loaded from, so a list can tell hands of the same number apart; null
        /// for a hand parsed from text.
        /// </summary>
        public IHandsProvider HandsProvider;

        private bool _isProcessed;
        /// <summary>
        /// Whether Process has run, so the positions, stacks and action data it derives are set.
        /// </summary>
        public bool IsProcessed() => _isProcessed;

        /// <summary>
        /// Whether the board holds all five community cards.
        /// </summary>
        public bool AreAllCommunityCardsAvailable() => Board != null && Board.Cards.Count == 5;

        #endregion

        #region Processing

        /// <summary>
        /// Back to the deal: the preflop street without actions, no later street.
        /// </summary>
        public void ResetToInitialState()
        {
            StreetList.RemoveAll(s => s.Street > Streets.Preflop);
            StreetList.ForEach(s => s.Actions.Clear());
        }

        /// <summary>
        /// Drops the streets after the given one.
        /// </summary>
        public void CutAfterStreet(Streets street) => StreetList.RemoveAll(s => s.Street > street);

        /// <summary>
        /// Drops the actions after the given one on its street, and the later streets.
        /// </summary>
        public void CutAfterAction(ActionInHand action)
        {
            CutAfterStreet(action.Street);
            var actions = GetStreet(action.Street).Actions;
            actions.RemoveRange(actions.IndexOf(action) + 1, actions.Count - actions.IndexOf(action) - 1);
        }

        /// <summary>
        /// Fills what the parser does not write: each player's position (from the big blind, or
        /// from the button), who went to showdown, each street's initial pot (Pot, and Stack in
        /// big blinds) and players (SeatNumber), and for each action its position, index, stacks,
        /// pot, sizes in big blinds, M and pots, what it could have been, its neighbours and, when
        /// a reg helper is given, whether a regular or a fish made it.
        /// </summary>
        public void Process(IRegHelper regHelper)
        {
            _isProcessed = true;
            var dealt = Players.Where(p => !p.IsSittingOut).OrderBy(p => p.SeatNumber).ToList();
            var buttonIndex = Math.Max(0, dealt.FindIndex(p => p.SeatNumber == Origin.ButtonSeatNmb));
            var bbIndex = dealt.FindIndex(p => p.PostedBigBlind);
            if (bbIndex < 0)
                bbIndex = (buttonIndex + (dealt.Count == 2 ? 1 : 2)) % Math.Max(1, dealt.Count);
            for (var r = 0; r < dealt.Count; r++)
            {
                var i = (r - bbIndex + dealt.Count) % dealt.Count;
                dealt[r].SeatPosition = i == 0 ? Positions.BB : (Positions)(1 << (dealt.Count - i));
                dealt[r].Position = dealt[r].SeatPosition;
            }
            var isShortDeck = Details.TableType.IsShortDeck || Details.TableType.IsShortDeckSbt;
            var hasStraddle = HasStraddle && !isShortDeck;
            var dealtHero = dealt.FirstOrDefault(p => p.IsHero);
            foreach (var player in dealt)
            {
                var biggestOther = dealt.Where(p => p != player).Select(p => p.Stack).DefaultIfEmpty(0).Max();
                var biggestNext = dealt.Where(p => p.SeatPosition.IsInPositionPreflop(player.SeatPosition, hasStraddle, isShortDeck)).Select(p => p.Stack).DefaultIfEmpty(0).Max();
                var effective = Math.Min(player.Stack, biggestOther);
                player.EffectiveStackSizeInBigBlinds = Ratio(effective, BigBlindAmount);
                player.EffStacksizeVsHero = dealtHero == null || dealtHero == player ? (double?)null : Ratio(Math.Min(player.Stack, dealtHero.Stack), BigBlindAmount);
                // The display options and the hand details read the starting stacks under these
                // names: the initial stack in BB and M, the effective stack in BB and M, the
                // effective stack among the players who act after him preflop in BB and M, and
                // the initial and effective stacks in money.
                player.Ante = Ratio(player.Stack, BigBlindAmount);
                player.Bet = Ratio(player.Stack, OrbitCost);
                player.Called = Ratio(effective, BigBlindAmount);
                player.Folded = Ratio(effective, OrbitCost);
                player.Refund = Ratio(Math.Min(player.Stack, biggestNext), BigBlindAmount);
                player.Uncalled = Ratio(Math.Min(player.Stack, biggestNext), OrbitCost);
                player.Wagered = player.Stack;
                player.Refunded = effective;
            }

            regs.Clear();
            fishes.Clear();
            if (regHelper != null)
                foreach (var player in Players)
                    (regHelper.IsReg(player.Nickname, Room, null) ? regs : fishes).Add(player.Nickname);
            // The HUD reads a regular under this name.
            foreach (var player in Players)
                player.IsAllInPreflop = regs.Contains(player.Nickname);

            var stacks = Players.ToDictionary(p => p.Nickname, p => p.Stack - Ante);
            var pot = Ante * Players.Count(p => !p.IsSittingOut);
            var onStreet = Players.ToDictionary(p => p.Nickname, p => 0d);
            foreach (var player in Players)
            {
                player.Rebuy = player.Addon = null;
                player.IsNewHand = player.IsEliminated = player.IsSqueezed = player.IsBusted = player.IsVoluntary = player.IsShortStacked = false;
                var blind = (player.PostedBigBlind || player.PostedBigBlindOutOfQueue ? BigBlindAmount : 0) + (player.PostedSmallBlind || player.PostedSmallBlindOutOfQueue ? SmallBlindAmount : 0);
                onStreet[player.Nickname] = blind;
                stacks[player.Nickname] -= blind;
                pot += blind;
            }

            var heroByConfig = ConfigRooms.Instance.GetHeroname(Room) ?? HeroName;
            var folded = new HashSet<string>();
            var vpiped = new HashSet<string>();
            var all = new List<ActionInHand>();
            foreach (var street in StreetList)
            {
                if (street.Street > Streets.Preflop)
                    foreach (var nickname in onStreet.Keys.ToList())
                        onStreet[nickname] = 0;
                var initialPot = pot;
                street.Stack = Ratio(initialPot, BigBlindAmount);
                street.SeatNumber = dealt.Count(p => !folded.Contains(p.Nickname));
                street.Pot = initialPot;
                if (street.Street == Streets.Flop)
                    foreach (var player in dealt)
                        player.IsShortStacked = street.SeatNumber == 2 && !folded.Contains(player.Nickname);
                var toCall = onStreet.Values.DefaultIfEmpty(0).Max();
                var lastRaise = street.Street == Streets.Preflop ? BigBlindAmount : 0;
                var raised = false;
                var raises = 0;
                ActionInHand previous = null;
                ActionInHand previousNonFold = null;
                for (var index = 0; index < street.Actions.Count; index++)
                {
                    var action = street.Actions[index];
                    var player = FindPlayer(action.Nickname);
                    var nick = action.Nickname;
                    var stack = stacks[nick];
                    var villains = dealt.Where(p => p.Nickname != nick && !folded.Contains(p.Nickname)).ToList();
                    var vpipedVillains = villains.Where(p => vpiped.Contains(p.Nickname)).ToList();
                    var effStack = Math.Min(stack, villains.Select(p => stacks[p.Nickname]).DefaultIfEmpty(0).Max());
                    var effStackVpiped = Math.Min(stack, vpipedVillains.Select(p => stacks[p.Nickname]).DefaultIfEmpty(0).Max());

                    action.IndexOnStreet = index;
                    action.ShortAbbr = action.Type.ToShortAbr();
                    action.Position = player.SeatPosition;
                    action.IsHero = player.IsHero;
                    action.PostedStraddle = player.PostedStraddle;
                    action.Stacksize = stack;
                    action.PotBeforeAction = pot;
                    action.EffPotBeforeAction = pot;
                    action.InitialPotOnStreet = initialPot;
                    action.AmountToCall = Math.Min(stack, Math.Max(0, toCall - onStreet[nick]));
                    action.IsRaisePossible = stack > action.AmountToCall && villains.Any(p => stacks[p.Nickname] > 0);
                    var minRaise = Math.Min(stack, toCall + Math.Max(lastRaise, BigBlindAmount) - onStreet[nick]);
                    action.PossibleRaiseAmountRange = action.IsRaisePossible && toCall > 0 ? new Range(minRaise, stack) : new Range(0, 0);
                    action.PossibleBetAmountRange = toCall <= 0 && stack > 0 ? new Range(Math.Min(BigBlindAmount, stack), stack) : new Range(0, 0);
                    action.IsCallAllinPossible = action.AmountToCall > 0 && toCall - onStreet[nick] >= stack;
                    action.IsCallNotAllinPossible = action.AmountToCall > 0 && toCall - onStreet[nick] < stack;
                    action.IsRaiseNotAllinPossible = action.IsRaisePossible && minRaise < stack;
                    action.StacksizeInBB = Ratio(stack, BigBlindAmount);
                    action.StacksizeInM = Ratio(stack, OrbitCost);
                    action.StacksizeToInitialPot = Ratio(stack, initialPot);
                    action.EffStacksize = effStack;
                    action.EffStacksizeInBB = Ratio(effStack, BigBlindAmount);
                    action.EffStacksizeInM = Ratio(effStack, OrbitCost);
                    action.EffStacksizeToPot = Ratio(effStack, pot);
                    action.EffStacksizeToInitPot = Ratio(effStack, initialPot);
                    action.EffStacksizeToPrevAction = Ratio(effStack, previous?.AmountEff ?? 0);
                    action.EffStacksizeAmongVpiped = effStackVpiped;
                    action.EffStacksizeAmongVpipedInBB = Ratio(effStackVpiped, BigBlindAmount);
                    action.EffStacksizeAmongVpipedInM = Ratio(effStackVpiped, OrbitCost);
                    action.PlayersLeftInHand = (byte)(villains.Count + 1);
                    action.VillainsLeftInHand = villains.Select(p => p.Nickname).ToList();
                    action.IsHeroLeftInHand = villains.Any(p => p.IsHero);
                    action.IsHeroByConfigLeftInHand = villains.Any(p => p.Nickname == heroByConfig);
                    action.DoesOnlyUserLeftAsOpponent = villains.Count == 1 && villains[0].Nickname == heroByConfig;
                    action.IsInPositionToPlayersLeft = villains.Count > 0 && villains.All(v => player.SeatPosition.IsInPositionPostflop(v.SeatPosition, dealt.Count, hasStraddle, isShortDeck));
                    action.IsOutOfPositionToPlayersLeft = villains.Count > 0 && villains.All(v => v.SeatPosition.IsInPositionPostflop(player.SeatPosition, dealt.Count, hasStraddle, isShortDeck));
                    action.IsInPositionToPlayersVpiped = vpipedVillains.Count > 0 && vpipedVillains.All(v => player.SeatPosition.IsInPositionPostflop(v.SeatPosition, dealt.Count, hasStraddle, isShortDeck));
                    action.IsOutOfPositionToPlayersVpiped = vpipedVillains.Count > 0 && vpipedVillains.All(v => v.SeatPosition.IsInPositionPostflop(player.SeatPosition, dealt.Count, hasStraddle, isShortDeck));
                    action.NotFoldHappedBefore = previousNonFold != null;
                    action.IsNotFirstIn = previousNonFold != null;
                    action.PreviousNonFoldAction = previousNonFold;
                    action.IsFirstRaiseActionOnStreetPossible = !raised;
                    action.IsFirstRaiseActionOnStreet = !raised && (action.Type == ActionTypes.Raise || action.Type == ActionTypes.Bet);
                    action.IsFirstPlayersActionOnStreet = street.Actions.Take(index).All(a => a.Nickname != nick);
                    action.IsLastPlayersActionOnStreet = street.Actions.Skip(index + 1).All(a => a.Nickname != nick);
                    action.IsLastNotFoldActionOnStreet = action.Type != ActionTypes.Fold && street.Actions.Skip(index + 1).All(a => a.Type == ActionTypes.Fold);
                    action.HadLimpOpportunity = street.Street == Streets.Preflop && !raised;
                    action.IsLimp = action.HadLimpOpportunity && action.Type == ActionTypes.Call;
                    if (regHelper != null)
                    {
                        action.IsReg = regs.Contains(nick);
                        action.IsFish = !action.IsReg;
                        action.IsFishOrAtLeast2RegsLeft = villains.Any(p => fishes.Contains(p.Nickname)) || villains.Count(p => regs.Contains(p.Nickname)) >= 2;
                        action.IsRegVsFishAction = action.IsReg && villains.Any(p => fishes.Contains(p.Nickname));
                    }

                    // A raise is written as the total it raises to; other amounts are added. A raise's
                    // AmountEff is that street total too (what the replayer reads).
                    var invested = action.Type == ActionTypes.Raise ? Math.Max(0, action.Amount - onStreet[nick]) : action.Amount;
                    action.AmountInvestedByAction = invested;
                    action.AmountEff = (action.Type == ActionTypes.Raise ? onStreet[nick] : 0) + invested;
                    action.BetAmountEff = action.AmountEff;
                    action.AmountEffInBB = Ratio(action.AmountEff, BigBlindAmount);
                    action.AmountEffInM = Ratio(action.AmountEff, OrbitCost);
                    action.AmountToPot = Ratio(action.AmountEff, pot);
                    action.AmountToInitialPot = Ratio(action.AmountEff, initialPot);
                    action.AmountToPrevAction = Ratio(action.AmountEff, previous?.AmountEff ?? 0);
                    action.AmountToEffectiveStack = Ratio(action.AmountEff, effStack);
                    action.IsAllin = action.ParsedData?.IsAllin == true || (invested > 0 && invested >= stack);
                    // Within a tenth of the stack left behind counts as all-in.
                    action.IsAlmostAllin = action.IsAllin || (invested > 0 && stack - invested <= 0.1 * stack);

                    // The live HUD reads the first action's effective stacks and the player's
                    // preflop line under these names.
                    if (!player.IsNewHand)
                    {
                        player.IsNewHand = true;
                        player.Rebuy = effStack;
                        player.Addon = effStackVpiped;
                    }
                    if (street.Street == Streets.Preflop)
                    {
                        player.IsEliminated |= action.Type == ActionTypes.Raise && raises == 0;
                        player.IsVoluntary |= action.Type == ActionTypes.Raise && raises == 1;
                        player.IsBusted |= action.Type == ActionTypes.Call && raises == 1;
                        player.IsSqueezed |= action.Type == ActionTypes.Call && raises == 2;
                    }

                    onStreet[nick] += invested;
                    stacks[nick] -= invested;
                    pot += invested;
                    action.InvestmentInHand = player.Stack - Ante - stacks[nick];
                    if (action.Type == ActionTypes.Raise || action.Type == ActionTypes.Bet)
                    {
                        lastRaise = Math.Max(lastRaise, onStreet[nick] - toCall);
                        toCall = Math.Max(toCall, onStreet[nick]);
                        raised = true;
                        raises++;
                    }
                    if (street.Street == Streets.Preflop && (action.Type == ActionTypes.Call || action.Type == ActionTypes.Raise || action.Type == ActionTypes.Bet))
                        vpiped.Add(nick);
                    if (action.Type == ActionTypes.Fold)
                        folded.Add(nick);
                    else
                        previousNonFold = action;
                    previous = action;
                    all.Add(action);
                }
                // What nobody matched of the street's top bet goes back to its player.
                var bets = onStreet.Values.OrderByDescending(v => v).ToList();
                pot -= bets[0] - bets.Skip(1).DefaultIfEmpty(0).First();
            }

            for (var i = 0; i < all.Count; i++)
            {
                var action = all[i];
                action.NextPlayersAction = all.Skip(i + 1).FirstOrDefault(a => a.Nickname == action.Nickname);
                action.NextVpipedVillainsAction = all.Skip(i + 1).FirstOrDefault(a => a.Nickname != action.Nickname && vpiped.Contains(a.Nickname));
                var next = all.Skip(i + 1).FirstOrDefault(a => a.Street == action.Street);
                action.NextPlayerToAct = next == null ? null : FindPlayer(next.Nickname);
            }

            // What each player put in, and the part of it nobody called (returned to him).
            var investedInHand = Players.ToDictionary(p => p.Nickname, p => p.Stack - stacks[p.Nickname]);
            var uncalled = Players.ToDictionary(p => p.Nickname, p => Math.Max(0, investedInHand[p.Nickname] - Players.Where(o => o != p).Select(o => investedInHand[o.Nickname]).DefaultIfEmpty(0).Max()));
            Pot = Math.Round(pot, 2);
            var left = dealt.Where(p => !folded.Contains(p.Nickname)).ToList();
            foreach (var player in Players)
            {
                // Rooms that write only the pot taken get the net amount from it: the pot won and
                // the uncalled bet back, less all the player put in.
                if (Origin.PlayersParseData.FirstOrDefault(d => d.Nickname == player.Nickname)?.AmountWon == null)
                    player.AmountWon = Math.Round(player.PotWonAtShowdown - investedInHand[player.Nickname] + (Origin.PotWonIncludesReturnedBet ? 0 : uncalled[player.Nickname]), 2);
                // A source that gives no returned bet (a live hand) gets what nobody matched.
                if (Origin.PlayersParseData.FirstOrDefault(d => d.Nickname == player.Nickname)?.ReturnedBet == null)
                    player.ReturnedBet = Math.Round(uncalled[player.Nickname], 2);
                player.SetWentToShowdown(left.Count > 1 && left.Contains(player));
                player.LastStreet = StreetList.Where(s => s.Actions.Any(a => a.Nickname == player.Nickname)).Select(s => s.Street).DefaultIfEmpty(Streets.Preflop).Max();
                player.CurrentStreet = folded.Contains(player.Nickname) ? player.LastStreet : LastStreet;
                player.IsWinner = folded.Contains(player.Nickname);
                player.IsTurn = vpiped.Contains(player.Nickname);
                player.EffectiveStack = Math.Round(investedInHand[player.Nickname], 2);
                player.showdownWinnings = Ratio(stacks[player.Nickname], BigBlindAmount);
                player.Index = (player.PocketCards as PocketCardsHoldem)?.GetPreflopCellNmb() ?? -1;
            }

            // The cash sessions and reports read these under the names the record takes them by:
            // the player's line on each street (a letter an action, the first three, as the rows
            // hold them; a preflop bet is a raise), what came before his first preflop action,
            // whether he went to showdown, raised or 3-bet preflop, bet the flop as the last
            // preflop raiser, and the part of the rake that matches his part of the pot taken.
            var preflop = GetStreet(Streets.Preflop)?.Actions ?? new List<ActionInHand>();
            var preflopRaiser = preflop.LastOrDefault(a => a.Type == ActionTypes.Raise || a.Type == ActionTypes.Bet)?.Nickname;
            var taken = Players.ToDictionary(p => p.Nickname, p => Math.Max(0, p.AmountWon + investedInHand[p.Nickname] - uncalled[p.Nickname]));
            static T Row<T>(string line) where T : struct => Enum.TryParse(line, out T row) ? row : default;
            foreach (var player in Players)
            {
                string Line(Streets street) => string.Concat(GetStreet(street)?.Actions.Where(a => a.Nickname == player.Nickname).Select(a => a.ShortAbbr).Take(3) ?? new string[0]);
                var first = preflop.FindIndex(a => a.Nickname == player.Nickname);
                var before = string.Concat(preflop.Take(first < 0 ? preflop.Count : first).Select(a => a.ShortAbbr)).Replace('B', 'R');
                var preflopLine = Line(Streets.Preflop).Replace('B', 'R');
                player.PreflopActions = Row<PreflopActionRows>(preflopLine);
                player.FlopActions = Row<PostflopActionRows>(Line(Streets.Flop));
                player.TurnActions = Row<PostflopActionRows>(Line(Streets.Turn));
                player.RiverActions = Row<PostflopActionRows>(Line(Streets.River));
                player.PreflopFacing = first < 0 && before.All(c => c == 'F') && (player.PostedStraddle || player.SeatPosition == Positions.BB)
                    ? (player.PostedStraddle ? PreflopActionFacing.AllFoldedToStraddle : PreflopActionFacing.AllFoldedToBB)
                    : PreflopActionFacingHelper.ActionStampToPreflopActionFacing(before);
                player.IsFixed = player.GetWentToShowdown();
                player.IsFacingRaise = preflopLine.Contains("R");
                player.IsSettled = player.IsVoluntary;
                player.IsFacingAllIn = player.Nickname == preflopRaiser && Line(Streets.Flop).Contains("B");
                player.Rebate = Ratio((Origin.Rake ?? 0) * taken[player.Nickname], taken.Values.Sum());
            }

            // The betting ended on the street of the hand's last action: the showdown street the
            // reports read. When it ended before the river with every shown hand known, each
            // player's all-in EV adjustment is his share, by equity on the board as it stood then,
            // of each pot he is in (main and side pots, the rake taken as it was; the cards of the
            // shown hands not in a pot are out of its deck), less the share he took.
            var lastBetStreet = StreetList.LastOrDefault(s => s.Actions.Count > 0)?.Street ?? Streets.Preflop;
            var showdown = Players.Where(p => p.GetWentToShowdown()).ToList();
            var matched = Players.ToDictionary(p => p.Nickname, p => investedInHand[p.Nickname] - uncalled[p.Nickname]);
            var expected = Players.ToDictionary(p => p.Nickname, p => taken[p.Nickname]);
            if (lastBetStreet < Streets.River && showdown.Count > 1 && showdown.All(p => p.HasPocketCards))
            {
                var levels = showdown.Select(p => matched[p.Nickname]).Distinct().OrderBy(l => l).ToList();
                var rakeLeft = Ratio(taken.Values.Sum(), matched.Values.Sum());
                foreach (var player in showdown)
                    expected[player.Nickname] = 0;
                for (var i = 0; i < levels.Count; i++)
                {
                    var floor = i == 0 ? 0 : levels[i - 1];
                    var top = i == levels.Count - 1 ? double.MaxValue : levels[i];
                    var potSize = matched.Values.Sum(m => Math.Min(m, top) - Math.Min(m, floor)) * rakeLeft;
                    var inPot = showdown.Where(p => matched[p.Nickname] >= levels[i]).ToList();
                    var equity = dalbeRel.Evaluation.CalcEquityHelper.CalcEquity(new dalbeRel.Evaluation.CalcEquityPars
                    {
                        PokerGame = PokerGame,
                        BoardCards = GetBoardCardsForStreet(lastBetStreet),
                        Trials = 20000,
                        PlayerPars = inPot.Select(p => new dalbeRel.Evaluation.CalcEquityPlayerPars { Nickname = p.Nickname, Pockets = p.PocketCards.Cards }).ToList(),
                        DeadCards = showdown.Except(inPot).SelectMany(p => p.PocketCards.Cards).ToList()
                    });
                    for (var j = 0; j < inPot.Count; j++)
                        expected[inPot[j].Nickname] += potSize * equity.PlayersResults[j].EquityInPercents / 100;
                }
            }
            foreach (var player in Players)
            {
                player.SetFinalStreet(player.GetWentToShowdown() ? lastBetStreet : (Streets?)null);
                player.Prize = expected[player.Nickname] - taken[player.Nickname];
            }
        }

        private static double Ratio(double value, double divisor) => divisor > 0 ? value / divisor : 0;

        #endregion

        public override string ToString() => Room + " #" + GameNumber;
    }
}
