namespace App.Hud.Display
{
    /// <summary>
    /// What an IResolver reads from a table window title (or a hand remark). The remark parsers
    /// write the short names (Remark, LimitType, Cap, Omaha, FixedLimit, PotLimit), the title
    /// parsers IsFastFold; they are the same values HandImportMapper reads. A parser that reads no
    /// table name out of the title leaves the title itself as the name.
    /// </summary>
    public class ParsedTitle
    {
        public string Title;
        private string tableName;
        public string TableName { get => tableName ?? Title; set => tableName = value; }
        public string Remark { get => Title; set => Title = value; }
        public string LimitType { get => TableName; set => TableName = value; }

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
