using dalbeRel;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// The game and table kind of a parsed hand.
    /// </summary>
    public class TableType
    {
        private readonly HandParseResult parsed;

        public TableType(HandParseResult parsed)
        {
            this.parsed = parsed;
        }

        public PokerGames GameType => parsed.PokerGame;

        public bool IsZoom => parsed.IsZoom == true;

        public bool IsOmaha => GameType == PokerGames.Omaha;

        public bool IsOmahaFive => GameType == PokerGames.OmahaFive;

        public bool IsTexasHoldem => GameType == PokerGames.Holdem;

        public bool IsShortDeck => GameType == PokerGames.ShortDeck;

        public bool IsShortDeckSbt => GameType == PokerGames.ShortDeckSbt;

        /// <summary>
        /// Tables where the hand starts on the flop. None of the room parsers reads such a table,
        /// so this is set only by code that knows the table kind.
        /// </summary>
        public bool IsPostflopOnly { get; set; }

        public bool b => IsZoom;
        public PokerGames g() => GameType;
        public bool D => IsTexasHoldem;
        public bool d => IsShortDeckSbt;
        public bool e => IsShortDeck;
        public bool a => IsOmaha;
        public bool E => IsOmahaFive;
    }
}
