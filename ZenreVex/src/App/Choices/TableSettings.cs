using ZenreVex.Poker;

namespace App.Choices
{
    /// <summary>
    /// What a live hand knows about its table: room, stakes, name, size, currency and game type.
    /// </summary>
    public class TableSettings
    {
        public Rooms Room;
        public BlindSettings Blinds = new BlindSettings();
        public string TableId;
        public string TableName;
        public string HeroName;
        public int TableSize;
        public Currencies Currency;
        public GameTypeInfo GameType = new GameTypeInfo();

        /// <summary>
        /// The table is laid out for two HUD headers.
        /// </summary>
        public bool TwoTableLayout;

        public TableReviewMode ReviewMode = new TableReviewMode();
        public TableRules Rules = new TableRules();

        public Rooms Network { get => Room; set => Room = value; }
        public Straddles G() => Blinds.Straddles;

        public TableSettings Clone()
        {
            var copy = (TableSettings)MemberwiseClone();
            copy.Blinds = Blinds?.Clone();
            copy.GameType = GameType?.Clone();
            copy.ReviewMode = new TableReviewMode { IsActive = ReviewMode?.IsActive == true };
            return copy;
        }

        public override string ToString() => $"{Room} {TableName} ({TableId}) {TableSize}max {Blinds} {Currency} {GameType}";
    }
}
