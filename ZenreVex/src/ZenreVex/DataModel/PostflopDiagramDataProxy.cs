using System.Collections.Generic;
using System.Linq;
using ZenreVex.Database;
using ZenreVex.DataView.HandList;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A postflop diagram read for a list of filter groups: one cell per group, each hand counted
    /// in one cell only. The hands themselves are loaded from the database on request.
    /// </summary>
    public class PostflopDiagramDataProxy
    {
        public List<PostflopDiagramCellDataProxy> ListCellDataProxies = new List<PostflopDiagramCellDataProxy>();
        public int TotalHands;
        public StatData StatData;

        public PostflopDiagramCellDataProxy GetCellDataProxy(int filterGroupId)
        {
            return ListCellDataProxies.FirstOrDefault(c => c.FilterGroupId == filterGroupId);
        }

        public IEnumerable<HandIdGrouped> GetHandsIdsForGroup(int filterGroupId)
        {
            var cell = GetCellDataProxy(filterGroupId);
            if (cell == null)
                return Enumerable.Empty<HandIdGrouped>();

            return cell.ListHitedHandsIds.Select(id => new HandIdGrouped(id, cell.FilterGroup));
        }

        public IEnumerable<HandIdGrouped> GetAllHandsIdsGrouped()
        {
            return ListCellDataProxies.SelectMany(cell => cell.ListHitedHandsIds.Select(id => new HandIdGrouped(id, cell.FilterGroup)));
        }

        public IEnumerable<HandGrouped> GetHandsForGroup(int filterGroupId)
        {
            var cell = GetCellDataProxy(filterGroupId);
            if (cell == null)
                return Enumerable.Empty<HandGrouped>();

            return LoadHands(cell, cell.ListHitedHandsIds);
        }

        public IEnumerable<HandGrouped> GetAllHandsGrouped()
        {
            return ListCellDataProxies.SelectMany(cell => LoadHands(cell, cell.ListHitedHandsIds));
        }

        /// <summary>
        /// At most handsPerGroup hands of each cell, in the order of the cell.
        /// </summary>
        public IEnumerable<HandGrouped> GetHandsGrouped(int handsPerGroup)
        {
            return ListCellDataProxies.SelectMany(cell => LoadHands(cell, cell.ListHitedHandsIds.Take(handsPerGroup)));
        }

        private static IEnumerable<HandGrouped> LoadHands(PostflopDiagramCellDataProxy cell, IEnumerable<int> handIds)
        {
            return handIds.ToList().ToHandsFromDatabase().Select(hand => new HandGrouped(hand, cell.FilterGroup));
        }
    }
}
