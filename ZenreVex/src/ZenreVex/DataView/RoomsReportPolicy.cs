/*
 * Groups report hand records by their room, giving one report group per room.
 */
using Placeholders;

namespace ZenreVex.DataView
{
    public class RoomsReportPolicy : IReportGroupPolicy
    {
        #region Implementation of IReportGroupPolicy

        public object GetGroup(HandRecord reportHandData)
        {
            return reportHandData.Room;
        }

        #endregion
    }
}
