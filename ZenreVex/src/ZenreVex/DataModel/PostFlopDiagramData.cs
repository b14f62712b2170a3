/*
 * Collects hand ids per filter group for a postflop diagram and turns them into proxy data for
 * display. AddHand creates a cell for each hit group on demand and records the hand id there, and
 * it counts each new hand once in TotalHands. GetDataForGroups walks the requested groups in order
 * and hands each hand id to only the first group that holds it. GetGroupId maps a hand back to the
 * first cell that lists it.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Stores one filter group's hand count and the ids of the hands that hit it.
    /// </summary>
    [ProtoContract]
    public class PostflopDiagramCellData
    {
        [ProtoMember(1)]
        public int FilterGroupId { get; set; }
        [ProtoMember(2)]
        public int HandsCount { get; set; }
        [ProtoMember(3)]
        public List<int> ListAvailableHandsId { get; set; }

        public PostflopDiagramCellData()
        {
            ListAvailableHandsId = new List<int>();
        }
    }

    [ProtoContract]
    public class PostflopDiagramData
    {
        [ProtoMember(1)]
        public List<PostflopDiagramCellData> ListPostflopDiagramCellData { get; set; }
        [ProtoMember(2)]
        public int TotalHands { get; set; }

        /// <summary>
        /// A diagram counts as empty when no hand has reached the TotalHands increment, even if
        /// cells exist.
        /// </summary>
        public bool IsEmpty()
        {
            return TotalHands == 0;
        }

        public PostflopDiagramData()
        {
            ListPostflopDiagramCellData = new List<PostflopDiagramCellData>();
        }

        /// <summary>
        /// insert puts the hand id at the front of each cell's list, and false appends it at the
        /// end. When a cell already lists the hand, the method returns at once, which skips the
        /// remaining groups and leaves TotalHands unchanged. HandsCount is raised before that
        /// check.
        /// </summary>
        public void AddHand(int handId, IEnumerable<int> listHitedGroups, bool insert)
        {
            foreach (var hitedFilterGroupId in listHitedGroups)
            {
                // SingleOrDefault needs at most one cell per group id, and AddHand keeps that rule
                // by creating a cell only when none is found.
                var dataForGroup = ListPostflopDiagramCellData.SingleOrDefault(x => x.FilterGroupId == hitedFilterGroupId);
                if (dataForGroup == null)
                {
                    dataForGroup = new PostflopDiagramCellData
                    {
                        FilterGroupId = hitedFilterGroupId
                    };
                    ListPostflopDiagramCellData.Add(dataForGroup);
                }
                dataForGroup.HandsCount++;
                if (!dataForGroup.ListAvailableHandsId.Contains(handId))
                {
                    if (insert)
                        dataForGroup.ListAvailableHandsId.Insert(0, handId);
                    else
                        dataForGroup.ListAvailableHandsId.Add(handId);
                }
                else return;
            }

            // Runs once per call, not once per group, so a hand that hits three groups adds 1 to
            // TotalHands.
            TotalHands++;
        }

        /// <summary>
        /// Парсит данные по указанным группам. Занимается также удалением дубликатов рук (случается если у нас была диаграмма missedCBetDiagram, она выводит все руки с разными boardcard groupids)
        /// </summary>
        public PostflopDiagramDataProxy GetDataForGroups(IEnumerable<int> listGroups)
        {
            // Gathers the hand ids already assigned to an earlier group, so each hand is counted
            // once across the whole result.
            var list = new List<int>();
            var postFlopDiagramDataProxy = new PostflopDiagramDataProxy();

            foreach (var groupFilterId in listGroups)
            {
                // Every requested group gets a proxy cell, even one with no stored data, so the
                // output keeps the order and count of listGroups.
                var proxyCellData = new PostflopDiagramCellDataProxy { FilterGroupId = groupFilterId };
                postFlopDiagramDataProxy.ListCellDataProxies.Add(proxyCellData);
                var cellData = ListPostflopDiagramCellData.SingleOrDefault(x => x.FilterGroupId == groupFilterId);
                if (cellData != null)
                {
                    // For example, if hand 7 is in groups 3 and 5 and listGroups is [5, 3], hand 7
                    // is counted under group 5 only.
                    var handsIds = cellData.ListAvailableHandsId.Where(x => !list.Contains(x));
                    foreach (var handId in handsIds)
                    {
                        list.Add(handId);

                        proxyCellData.ListHitedHandsIds.Add(handId);
                        proxyCellData.HitedHandsCount++;
                        postFlopDiagramDataProxy.TotalHands++;
                    }
                }
            }
            return postFlopDiagramDataProxy;
        }

        /// <summary>
        /// Returns the group of the first cell whose list contains the hand, or 0 when no cell
        /// contains it.
        /// </summary>
        public int GetGroupId(int handId)
        {
            var groupData = ListPostflopDiagramCellData.FirstOrDefault(x => x.ListAvailableHandsId.Contains(handId));
            if (groupData == null) return 0;
            return groupData.FilterGroupId;
        }
    }
}
