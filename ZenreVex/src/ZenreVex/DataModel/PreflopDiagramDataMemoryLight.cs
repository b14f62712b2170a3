/*
 * Keeps preflop diagram data as a protobuf-serializable list of per-hand records (cell number,
 * hand id, raise flag, bet sizing, profit and more), plus hand totals and case/opportunity
 * counters for raise and call stats. AddHand appends records under a lock, rejecting a repeat of
 * the same hand id and bet sizing unless duplicates are allowed, and bumps a total only when the
 * hand id is new. The read methods filter the list under the same lock and turn it into hand-id
 * sequences, a PreflopDiagramDataProxy keyed by cell, or profit aggregates per range group or per
 * bet sizing. AddData merges another instance, and Clone merges into an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using JetBrains.Annotations;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class PreflopDiagramDataMemoryLight
    {
        /// <summary>
        /// Not a ProtoMember, so it is not serialized; every instance gets its own lock, which
        /// guards access to PreflopCellDatas.
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        /// Counts distinct hand ids that AddHand first saw with isRaise true; TotalHandsCall counts
        /// those first seen with isRaise false.
        /// </summary>
        [ProtoMember(1)] public int TotalHandsRaise;

        [ProtoMember(2)] public int TotalHandsCall;

        [ProtoMember(3)] public List<PreflopCellHandData> PreflopCellDatas;

        /// <summary>
        /// These counters are fed only by IncrementRaiseStat and IncrementCallStat, separately from
        /// the records, and are combined into the StatValue properties below.
        /// </summary>
        [ProtoMember(4)] public int RaiseCases;
        [ProtoMember(5)] public int RaiseOpps;
        [ProtoMember(6)] public int CallCases;
        [ProtoMember(7)] public int CallOpps;

        public StatValue RaiseStatValue => StatValueHelper.GetStatValue(RaiseCases, RaiseOpps);
        public StatValue CallStatValue => StatValueHelper.GetStatValue(CallCases, CallOpps);

        public bool IsEmpty()
        {
            // Only the hand totals are checked, so an instance with stat counters but no added
            // hands still counts as empty.
            return TotalHandsCall == 0 && TotalHandsRaise == 0;
        }

        public void AddHand(PocketCardsHoldem cards, int handId, bool insert, bool isVsHeroHand, int datePlayed,
            bool isRaise, int betSizingId, double actionProfit, bool facedRaiseOrBet, byte heroId,
            bool allowHandDuplicates = false)
        {
            var cellNmb = (byte)cards.GetPreflopCellNmb();
            var alreadyFound = false;
            lock (locker)
            {
                if (PreflopCellDatas == null) PreflopCellDatas = new List<PreflopCellHandData>();

                foreach (var preflopCellData in PreflopCellDatas)
                {
                    // Example: with a record for hand 5 at bet sizing 2, adding hand 5 at sizing 3
                    // passes but sets alreadyFound, while adding hand 5 at sizing 2 throws unless
                    // allowHandDuplicates is true.
                    if (allowHandDuplicates == false && preflopCellData.HandId == handId &&
                        preflopCellData.BetSizingId == betSizingId)
                        throw new InvalidOperationException($"trying to add duplicate into preflop data:handId = {handId}");

                    if (preflopCellData.HandId == handId) alreadyFound = true;
                }

                PreflopCellDatas.AddOrInsert(new PreflopCellHandData(cellNmb, handId, isVsHeroHand, datePlayed, isRaise,
                    betSizingId, actionProfit, facedRaiseOrBet, heroId), insert);
            }

            // A hand stored under several bet sizings therefore adds to a total only once.
            if (!alreadyFound)
            {
                TotalHandsRaise += isRaise ? 1 : 0;
                TotalHandsCall += isRaise ? 0 : 1;
            }
        }
        
        public void IncrementRaiseStat(bool hitCase,bool hitOpp)
        {
            if (hitCase) RaiseCases++;
            if (hitOpp) RaiseOpps++;
        }
        
        public void IncrementCallStat(bool hitCase, bool hitOpp)
        {
            if (hitCase) CallCases++;
            if (hitOpp) CallOpps++;
        }

        public IEnumerable<int> GetHandsIdsAll([CanBeNull] bool? raisedAction)
        {
            // An empty list comes back when no hand has been added yet.
            if (PreflopCellDatas == null) return new List<int>();

            lock (locker)
            {
                // Negating DatePlayed sorts newest first, and Distinct then keeps each hand id
                // once, at the position of its newest record.
                if (raisedAction != null)
                    return PreflopCellDatas.Where(h => h.StoresRaisedHand == raisedAction.Value).ToList()
                        .SortBy(h => -h.DatePlayed).Select(h => h.HandId).Distinct();
                return PreflopCellDatas.ToList().SortBy(h => -h.DatePlayed).Select(h => h.HandId).Distinct();
            }
        }

        public PreflopDiagramDataProxy GetDataProxy(bool vsHero = false, int betSizingId = 0, bool toSort = true,
            bool[] preflopRange = null, bool exludeIfFacedRaiseOrBet = false, bool selectDistinctHands = true,
            byte heroId = 0)
        {
            var dataProxy = new PreflopDiagramDataProxy();
            var comparer =
                new ComparerLamda<PreflopCellHandData>(h => h.HandId, h => h.HandId.GetHashCode(), useCache: true);

            if (PreflopCellDatas != null)
                lock (locker)
                {
                    // vsHero takes precedence, so betSizingId is ignored when it is set; heroId 0
                    // means any hero, and betSizingId 0 means no bet-sizing filter.
                    var filteredDatas = vsHero
                        ? heroId == 0 ? PreflopCellDatas.Where(h => h.IsVsHero) : PreflopCellDatas.Where(h => h.IsVsHero && heroId == h.HeroId)
                        : betSizingId != 0
                            ? PreflopCellDatas.Where(h => h.BetSizingId == betSizingId)
                            : PreflopCellDatas;
                    // Distinct runs before the sort and keeps the first record per hand id in list
                    // order, which need not be the newest one.
                    if (selectDistinctHands)
                        filteredDatas = filteredDatas.Distinct(comparer);
                    if (toSort)
                        filteredDatas = filteredDatas.ToList().SortBy(h => -h.DatePlayed);
                    // preflopRange is indexed by CellNmb, so it needs an entry for every cell
                    // number that appears; cells set to false are skipped.
                    if (preflopRange == null)
                        foreach (var preflopCellData in filteredDatas.Where(h => !exludeIfFacedRaiseOrBet || !h.FacedRaiseOrBet))
                            dataProxy.AddHand(preflopCellData.StoresRaisedHand, preflopCellData.CellNmb, preflopCellData.HandId);
                    else
                        foreach (var preflopCellData in filteredDatas.Where(h => preflopRange[h.CellNmb])
                                     .Where(h => !exludeIfFacedRaiseOrBet || !h.FacedRaiseOrBet))
                            dataProxy.AddHand(preflopCellData.StoresRaisedHand, preflopCellData.CellNmb, preflopCellData.HandId);
                }

            return dataProxy;
        }

        /// <summary>
        /// Each record matching isRaiseFilter (null means all) adds its profit to every group whose
        /// range covers its cell, so overlapping groups both count it; groups that matched nothing
        /// are absent from the result.
        /// </summary>
        public Dictionary<PreflopRangeGroup, ActionProfitHandCount> GetActionProfitGroupData(
            List<PreflopRangeGroup> groups, bool? isRaiseFilter)
        {
            var result = new Dictionary<PreflopRangeGroup, ActionProfitHandCount>();
            lock (locker)
            {
                if (PreflopCellDatas != null)
                {
                    foreach (var datum in PreflopCellDatas.Where(h => !isRaiseFilter.HasValue || h.StoresRaisedHand == isRaiseFilter.Value))
                        foreach (var group in groups.NotNull())
                            if (group.PreflopRange[datum.CellNmb])
                            {
                                if (result.TryGetValue(group, out var profitHandCount))
                                    profitHandCount.Increment(datum.ActionProfit);
                                else
                                    result.Add(group, new ActionProfitHandCount().Increment(datum.ActionProfit));
                            }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Aggregates profit per bet sizing id, skipping records with id 0.
        /// </summary>
        public Dictionary<int, ActionProfitHandCount> GetBetSizingActionProfitData()
        {
            var result = new Dictionary<int, ActionProfitHandCount>();
            lock (locker)
            {
                if (PreflopCellDatas != null)
                {
                    foreach (var datum in PreflopCellDatas)
                    {
                        if (datum.BetSizingId != 0)
                        {
                            if (result.TryGetValue(datum.BetSizingId,out var profitHandCount))
                                profitHandCount.Increment(datum.ActionProfit);
                            else
                                result.Add(datum.BetSizingId, new ActionProfitHandCount().Increment(datum.ActionProfit));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Counters are summed; the record list is copied when this instance has none and appended
        /// otherwise, with no duplicate check like AddHand's. Returns this so that calls can be
        /// chained.
        /// </summary>
        public PreflopDiagramDataMemoryLight AddData(PreflopDiagramDataMemoryLight data)
        {
            TotalHandsCall += data.TotalHandsCall;
            TotalHandsRaise += data.TotalHandsRaise;
            RaiseCases += data.RaiseCases;
            RaiseOpps += data.RaiseOpps;
            CallCases += data.CallCases;
            CallOpps += data.CallOpps;
            lock (locker)
            {
                if (data.PreflopCellDatas != null)
                    if (PreflopCellDatas == null)
                    {
                        PreflopCellDatas = data.PreflopCellDatas.ToList();
                    }
                    else
                    {
                        if (data.PreflopCellDatas != null)
                            PreflopCellDatas.AddRange(data.PreflopCellDatas);
                    }
            }

            return this;
        }

        public PreflopDiagramDataMemoryLight Clone()
        {
            // ToList in AddData gives the clone its own list, so records added to the clone do not
            // appear in the source's list.
            return new PreflopDiagramDataMemoryLight().AddData(this);
        }
    }
}
