/*
 * Stores postflop diagram entries as a flat list of compact per-hand records, one per filter
 * group, board group and bet sizing that a hand hit. AddHand and AddData fill the list, and
 * GetDataForGroups, GetAllHandsIds and GetGroupId read it. Every access to HandsIds is made while
 * holding the instance's addLock. Each record packs its board group, vs-hero flag, date, bet
 * sizing and faced-raise flag into one int. GetDataForGroups uses those packed fields to filter,
 * deduplicate and sort hands into proxy cells.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Model;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Each value is one hand's entry for one filter group. A hand can have several entries that
    /// differ in board group or bet sizing.
    /// </summary>
    [ProtoContract]
    public struct PostflopCellHandData
    {
        [ProtoMember(1)]
        public ushort FilterGroupId;

        [ProtoMember(2)]
        public int HandId;

        /// <summary>
        /// 8 bits (0-256) - boardGroupId (0-255)
        /// 1 bit - vsHero
        /// 14 bits - datePlayed
        /// 1 bits - faced raise or bet
        /// 5 bits - betSizingId
        /// 1 bit - is betSizingId >= 32
        /// total 30 bits
        /// </summary>
        [ProtoMember(3)]
        public int ExtraDataMask;

        /// <summary>
        /// How much hero made the last action with  (in BB)
        /// </summary>
        [ProtoMember(4)]
        public float ActionProfit;

        [ProtoMember(5)]
        public byte HeroId;

        public PostflopCellHandData(ushort filterGroupId, int handid, ushort boardGroupId, bool vsHero, int datePlayed,
            int betSizingId, double actionProfit, bool facedRaiseOrBet, byte heroId)
        {
            FilterGroupId = filterGroupId;
            HandId = handid;
            // Bet sizing ids above 31 are stored minus 32 with bit 29 set, so 40 is stored as 8
            // and BetSizingId reads back 8 + 32 = 40. Only ids 0-63 round-trip this way.
            ExtraDataMask = (betSizingId > 31 ? betSizingId - 32 : betSizingId).PushBits(boardGroupId, 8).PushBits(vsHero ? 1 : 0, 1).PushBits(datePlayed, 14).SetBool(28, facedRaiseOrBet).SetBool(29, betSizingId > 31);
            // The profit arrives as a double and is narrowed to float for storage.
            ActionProfit = (float)actionProfit;
            HeroId = heroId;
        }

        public ushort BoardGroupId => (ushort)ExtraDataMask.GetBits(8, 15);
        public bool VsHero => ExtraDataMask.GetBits(1, 14) > 0;

        public short DatePlayed => (short)ExtraDataMask.GetBits(14, 0);

        public byte BetSizingId
        {
            get
            {
                var val = (byte)ExtraDataMask.GetBits(5, 23);
                if (ExtraDataMask.GetBits(1, 29) > 0)
                    val += 32;
                return val;
            }
        }

        public bool FacedRaiseOrBet => ExtraDataMask.GetBoolFromBits(28);

        public override string ToString()
        {
            // Resolves the stored short filter group id through FilterGroupsIdRepository so the
            // text shows the group entity as well as the raw id.
            return $"handId = {HandId};filterGroup = {MultyEntityExtensions.FindEntity<FilterGroup>(Workflow.Get<FilterGroupsIdRepository>().GetLongId(FilterGroupId))};  filterGroupId = {FilterGroupId}; boardGroupId = {BoardGroupId}; vsHero = {VsHero}; datePlayed={DatePlayed}; betSizingId={BetSizingId}";
        }
    }

    /*Each cell contains information about filtergroup and all hands found in the postflop data
     We need this distinction for optimisation: to filter only those hands that have matches with filters if at least one available*/
    [ProtoContract]
    public class PostflopDiagramDataMemoryLight
    {
        [ProtoMember(1)]
        public List<PostflopCellHandData> HandsIds;

        public bool IsEmpty()
        {
            return HandsIds == null || HandsIds.Count == 0;
        }
        /// <summary>
        /// Guards HandsIds in every method. It is not a protobuf member and is never serialized.
        /// </summary>
        private readonly object addLock = new object();

        /// <summary>
        /// Adds one entry for each pair of filter group and board group. For example, 2 filter
        /// groups and 3 board groups give 6 entries. Unless allowDuplicates is set, a repeat of
        /// filter group, hand, board group and bet sizing logs a warning and throws
        /// ArgumentException. Entries added before the throw remain in the list.
        /// </summary>
        public void AddHand(int handId, List<ushort> listHitedGroups, bool insert, bool isVsHeroHand, List<ushort> hitedBoardGroups, int datePlayedMask, int betSizingId, double actionProfit, bool facedRaiseOrBet, byte heroId, bool allowDuplicates = false)
        {
            // Copies the board groups so the caller's list is not changed. An empty list becomes
            // the single board group 0, so the hand is still recorded once per filter group.
            var bgrps = hitedBoardGroups.ToList();
            if (bgrps.Count == 0)
                bgrps.Add(0);
            foreach (var hitedFilterGroupId in listHitedGroups)
            {
                foreach (var hitedBoardGroupId in bgrps)
                    lock (addLock)
                    {
                        // The list is created lazily under the lock, which is why IsEmpty treats a
                        // null list as empty.
                        if (HandsIds == null) HandsIds = new List<PostflopCellHandData>();
                        //checking duplicates
                        if (allowDuplicates || !HandsIds.Any(x => x.FilterGroupId == hitedFilterGroupId && x.HandId == handId && x.BoardGroupId == hitedBoardGroupId && x.BetSizingId == betSizingId))
                            HandsIds.AddOrInsert(new PostflopCellHandData(hitedFilterGroupId, handId, hitedBoardGroupId, isVsHeroHand, datePlayedMask, betSizingId, actionProfit, facedRaiseOrBet, heroId), insert);
                        else
                        {
                            Logger.Main.LogErrorUnqiue(
                                $"trying to add duplicate into postflopdata",
                                null, Level.Warning);
                            throw new ArgumentException();
                        }

                    }
            }
        }

        /// <summary>
        /// Appends without any duplicate check; merging the same data twice doubles its entries.
        /// The source list is copied under the source's lock before it is appended.
        /// </summary>
        public PostflopDiagramDataMemoryLight AddData(PostflopDiagramDataMemoryLight data)
        {
            // Copies the source list while holding the source's lock and appends it while holding
            // this lock. Neither lock is held while the other is taken, so merging two instances
            // into each other cannot deadlock.
            List<PostflopCellHandData> source;
            lock (data.addLock)
                source = data.HandsIds?.ToList();
            lock (addLock)
                if (source != null)
                {
                    // The list assigned here is the fresh copy made by ToList, so this instance
                    // never shares a list with data.
                    if (HandsIds == null)
                        HandsIds = source;
                    else
                        HandsIds.AddRange(source);
                }
            return this;
        }

        public PostflopDiagramDataMemoryLight Clone()
        {
            return new PostflopDiagramDataMemoryLight().AddData(this);
        }

        /// <summary>
        /// Парсит данные по указанным группам. Занимается также удалением дубликатов рук (случается если у нас была диаграмма missedCBetDiagram, она выводит все руки с разными boardcard groupids)
        /// </summary>
        /// <param name="excludeIfFacedRaiseOrBet">Excludes hands that have been on faced raise situation</param>
        public PostflopDiagramDataProxy GetDataForGroups(IEnumerable<int> listGroups, Func<PostflopCellHandData, bool> handFilter = null, bool toSort = true, bool excludeIfFacedRaiseOrBet = false)
        {
            // With no filter given, every entry passes.
            handFilter = handFilter ?? (x => true);
            var postFlopDiagramDataProxy = new PostflopDiagramDataProxy();
            // Holds hands already placed in an earlier group of listGroups, so each hand lands in
            // only the first requested group that it hit.
            var list = new HashSet<int>();
            lock (addLock)
            {
                if (HandsIds != null)
                {
                    foreach (var filterGroupIdlng in listGroups)
                    {
                        var filterGroup = MultyEntityExtensions.FindEntity<FilterGroup>(filterGroupIdlng);
                        // Group ids that do not resolve to a FilterGroup get no proxy cell at all.
                        if (filterGroup == null)
                            continue;
                        // Entries store the short form of the group id, so the requested id is
                        // converted before comparing.
                        var filterGroupIdsht = filterGroupIdlng.GetFilterGroupShortId();
                        var proxyCellData = new PostflopDiagramCellDataProxy
                        {
                            FilterGroupId = filterGroupIdlng,
                            FilterGroup = filterGroup
                        };
                        postFlopDiagramDataProxy.ListCellDataProxies.Add(proxyCellData);

                        IEnumerable<PostflopCellHandData> dataCells;
                        if (!toSort)
                            dataCells = HandsIds
                            .Where(x => x.FilterGroupId == filterGroupIdsht && handFilter(x) && !list.Contains(x.HandId))
                            .Distinct(new ComparerLamda<PostflopCellHandData>(x => x.HandId, x => x.HandId, true));
                        else
                            dataCells = HandsIds.Where(x => x.FilterGroupId == filterGroupIdsht && handFilter(x) && !list.Contains(x.HandId))
                              .Distinct(new ComparerLamda<PostflopCellHandData>(x => x.HandId, x => x.HandId, true)).ToList()
                              .SortBy(x => -x.DatePlayed);
                        // Hands dropped by excludeIfFacedRaiseOrBet are not added to the seen set,
                        // so a later group can still count them.
                        foreach (var cellHandData in dataCells.Where(x => !excludeIfFacedRaiseOrBet || !x.FacedRaiseOrBet))
                        {
                            list.Add(cellHandData.HandId);
                            proxyCellData.ListHitedHandsIds.Add(cellHandData.HandId);
                            proxyCellData.HitedHandsCount++;
                            proxyCellData.ActionProfitsInHands.Add(cellHandData.ActionProfit);
                            // Keeps both the per-hand profits and their running total for the
                            // cell.
                            proxyCellData.ActionProfit += cellHandData.ActionProfit;
                            postFlopDiagramDataProxy.TotalHands++;
                        }
                    }
                }
            }
            return postFlopDiagramDataProxy;
        }

        /// <summary>
        /// Get the list of all hands ids in the diagram
        /// </summary>
        public IEnumerable<int> GetAllHandsIds()
        {
            // Returns ids newest first. A hand appears once for each of its entries, and a null
            // list yields an empty list.
            lock (addLock)
            {
                return HandsIds?
                    .SortBy(x => -x.DatePlayed)
                    .Select(x => x.HandId) ?? new List<int>();
            }
        }

        public int GetGroupId(int handId)
        {
            lock (addLock)
            {
                // When no entry matches, FirstOrDefault yields a default struct whose
                // FilterGroupId is 0, and that 0 is still passed to GetFilterGroupLongId. The
                // fallback of 0 applies only when HandsIds is null.
                return HandsIds?.FirstOrDefault(x => x.HandId == handId).FilterGroupId.GetFilterGroupLongId() ?? 0;
            }
        }
    }
}
