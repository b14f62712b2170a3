namespace App.Hud.Display
{
    /// <summary>
    /// What an IResolver reads from a table window title (or a hand remark). The remark parsers
    /// write the short names (Cap, Omaha, FixedLimit, PotLimit), the title parsers IsFastFold;
    /// they are the same values HandImportMapper reads.
    /// </summary>
    public class ParsedTitle
    {
        public string Title;
        public string Remark;
        public string TableName;
        public string LimitType;

        public bool IsCap;
        public bool IsOmaha;
        public bool IsHoldem;
        public bool IsFixedLimit;
        public bool IsPotLimit;
        public bool IsTournament;
        public bool IsFast;
        public bool IsSixPlus;
        public bool IsOtherVariant;
        public bool IsTableTitle;
        public bool BlazeSpeed;

        /// <summary>
        /// Tournament buy-in as the title gives it; null when the title names none.
        /// </summary>
        public double? BuyIn;

        public int BigBlindCents;

        public bool Cap { get => IsCap; set => IsCap = value; }
        public bool Omaha { get => IsOmaha; set => IsOmaha = value; }
        public bool FixedLimit { get => IsFixedLimit; set => IsFixedLimit = value; }
        public bool PotLimit { get => IsPotLimit; set => IsPotLimit = value; }
        public bool IsFastFold { get => IsFast; set => IsFast = value; }
    }
}
