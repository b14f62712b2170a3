using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZenreVex.Common;
using ZenreVex.DataModel;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Winnings by the number of tables played at once: a hand counts every table whose last
    /// hand is less than HandsFlowHelper.MaxHandInterval older than it.
    /// </summary>
    public class MultiTableReportViewModel : WinningsReportViewModel
    {
        public MultiTableReportViewModel(bool isTourney, IPlayersProvider players)
            : base(ReportTypes.MultiTable, null, null, isTourney, players)
        {
        }

        protected override List<WinningsReportRow> GetRows(PlayerReportData playerReportData, CancellationToken cancellationToken, ReportDateRange dateRange, IReportGroupPolicy reportGroupPolicy, out WinningsData summary)
        {
            // A new policy per run: it follows the hands in time order as they are grouped.
            return base.GetRows(playerReportData, cancellationToken, dateRange, new TablesCountPolicy(), out summary);
        }

        private class TablesCountPolicy : IReportGroupPolicy
        {
            private readonly Dictionary<int, DateTime> _lastHandOfTable = new Dictionary<int, DateTime>();

            public object GetGroup(HandRecord reportHandData)
            {
                _lastHandOfTable[reportHandData.ReferenceHash] = reportHandData.Timestamp;
                return _lastHandOfTable.Values.Count(date => reportHandData.Timestamp - date < HandsFlowHelper.MaxHandInterval);
            }
        }
    }
}
