namespace App.Choices
{
    /// <summary>
    /// The kind of game a table plays: variant, limit, tournament or cash, fast-fold, and whether
    /// the program tracks it. Two infos are equal when all their flags are.
    /// </summary>
    public class GameTypeInfo
    {
        public bool IsHoldem;
        public bool IsOmaha;
        public bool IsOtherVariant;
        public bool IsTourney;
        public bool IsFast;
        public bool IsFixedLimit;
        public bool IsCap;
        public bool IsTracked;

        /// <summary>
        /// The exact game within the family the flags tell (e.g. OmahaFive within Omaha).
        /// </summary>
        public dalbeRel.PokerGames SubType;

        public bool IsTournament { get => IsTourney; set => IsTourney = value; }

        public GameTypeInfo() { }

        public GameTypeInfo(dalbeRel.PokerGames game)
        {
            IsHoldem = game == dalbeRel.PokerGames.Holdem || game == dalbeRel.PokerGames.FL;
            IsOmaha = game == dalbeRel.PokerGames.Omaha || game == dalbeRel.PokerGames.OmahaFive;
            IsOtherVariant = !IsHoldem && !IsOmaha;
            IsFixedLimit = game == dalbeRel.PokerGames.FL;
        }

        public GameTypeInfo Clone() => (GameTypeInfo)MemberwiseClone();

        /// <summary>
        /// The exact game: SubType when set, else the family the flags tell.
        /// </summary>
        public dalbeRel.PokerGames g() => SubType != dalbeRel.PokerGames.NotDefined ? SubType : IsOmaha ? dalbeRel.PokerGames.Omaha : dalbeRel.PokerGames.Holdem;

        /// <summary>
        /// Short deck is dealt with a button ante and no blinds.
        /// </summary>
        public bool G() => g() == dalbeRel.PokerGames.ShortDeck || g() == dalbeRel.PokerGames.ShortDeckSbt;

        public override bool Equals(object obj)
        {
            return obj is GameTypeInfo other
                   && IsHoldem == other.IsHoldem
                   && IsOmaha == other.IsOmaha
                   && IsOtherVariant == other.IsOtherVariant
                   && IsTourney == other.IsTourney
                   && IsFast == other.IsFast
                   && IsFixedLimit == other.IsFixedLimit
                   && IsCap == other.IsCap;
        }

        public override int GetHashCode() => (IsHoldem, IsOmaha, IsOtherVariant, IsTourney, IsFast, IsFixedLimit, IsCap).GetHashCode();

        public static bool operator ==(GameTypeInfo left, GameTypeInfo right) => Equals(left, right);

        public static bool operator !=(GameTypeInfo left, GameTypeInfo right) => !Equals(left, right);

        public override string ToString() => $"{(IsOmaha ? "Omaha" : IsHoldem ? "Holdem" : "Other")}{(IsFixedLimit ? " FL" : "")}{(IsTourney ? " tourney" : " cash")}{(IsFast ? " fast" : "")}";
    }
}
