using Common;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Tallies of one bet-sizing option: cases and opportunities, the profit of the cases and the
    /// hero's next actions after them.
    /// </summary>
    [ProtoContract]
    public class CasesOppsNextData : ICloneable<CasesOppsNextData>
    {
        [ProtoMember(1)]
        public byte Id;

        [ProtoMember(2)]
        public CasesOpps CaseOpps;

        [ProtoMember(3)]
        public double ActionProfit;

        [ProtoMember(4)]
        public NextHerosActionsStatData NextHerosAction;

        /// <summary>
        /// Zero cases give NaN, as BoardGroupStatData does.
        /// </summary>
        public double ActionProfitAverage => ActionProfit / CaseOpps.Cases;

        public NextHerosActionsStatData GetOrCreateNextAction()
        {
            return NextHerosAction ?? (NextHerosAction = new NextHerosActionsStatData());
        }

        /// <summary>
        /// Adds the counts, the profit and the next actions; Id stays as it was.
        /// </summary>
        public CasesOppsNextData AddData(CasesOppsNextData data)
        {
            CaseOpps.Cases += data.CaseOpps.Cases;
            CaseOpps.Opps += data.CaseOpps.Opps;
            ActionProfit += data.ActionProfit;
            if (data.NextHerosAction != null)
            {
                if (NextHerosAction == null)
                    NextHerosAction = data.NextHerosAction.Clone();
                else
                    NextHerosAction.AddData(data.NextHerosAction);
            }
            return this;
        }

        public CasesOppsNextData Clone()
        {
            return new CasesOppsNextData { Id = Id }.AddData(this);
        }
    }
}
