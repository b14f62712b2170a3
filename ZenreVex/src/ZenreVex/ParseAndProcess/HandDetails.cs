using dalbeRel;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// The blinds, ante, table size and table type of a parsed hand, as the filters and the hand
    /// history formatter read them.
    /// </summary>
    public class HandDetails
    {
        private readonly HandParseResult parsed;

        public HandDetails(HandParseResult parsed)
        {
            this.parsed = parsed;
            TableType = new TableType(parsed);
        }

        public TableType TableType { get; }

        public double BB => parsed.BBAmount ?? 0;

        public double SB => parsed.SBAmount ?? 0;

        public double Ante => parsed.Ante ?? 0;

        public double FirstStraddle => parsed.FirstStraddle ?? 0;

        /// <summary>
        /// The table size the room wrote; 0 when it wrote none.
        /// </summary>
        public int TableSize => parsed.TableSize ?? 0;

        public TableType c => TableType;
        public double j() => BB;
        public double k() => SB;
        public bool I() => Ante > 0;
        public int a => TableSize;
        public HandParseResult G() => parsed;

        /// <summary>
        /// The hand was read from a room's hand-history text (an imported file) rather than built
        /// from a live table's start.
        /// </summary>
        public bool E => parsed.HH != null && parsed.HH.Length > 0;
    }
}
