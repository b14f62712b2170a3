using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Item of list of statistics grouped by some period (day/week/month)
    /// </summary>
    [ProtoContract]
    public class StatDataPeriodical : global::Common.ICloneable<StatDataPeriodical>
    {
        [ProtoMember(1)]
        public ushort StartDate;

        [ProtoMember(2)]
        public ushort EndDate;

        [ProtoMember(3)]
        public ushort Cases;

        [ProtoMember(4)]
        public ushort Opps;

        public StatDataPeriodical()
        {
        }

        /// <summary>
        /// Adds other StatDataPeriodical data to this one
        /// </summary>        
        public StatDataPeriodical AddData(StatDataPeriodical data)
        {
            // Sums are ushort, so counts above 65535 wrap around silently; dates are left as they
            // are.
            Cases += data.Cases;
            Opps += data.Opps;
            return this;
        }

        public StatDataPeriodical Clone()
        {
            // Dates are copied and the counts come through AddData, so the clone starts from zero
            // and gets exactly this item's counts.
            var clone = new StatDataPeriodical();
            clone.StartDate = StartDate;
            clone.EndDate = EndDate;
            return clone.AddData(this);
        }
    }
}
