/*
 * Keeps per-id bet-sizing counters as a growable array of CasesOppsNextData entries that protobuf
 * serializes, each entry holding case and opportunity counts, summed profit and follow-up action
 * counts. Increment records one observation, creating the entry for an id on first use through
 * GetOrCreateCaseOppNextData, and AddData merges another set by matching entries on Id. Lookups
 * are linear scans, and the array grows by one slot per new id, so entries stay in first-seen
 * order. Clone builds an empty set and merges this one into it. GetCaseOpp and GetNexHerosAction
 * need Datas to be non-null, while GetCaseOppNextData returns null when it is.
 */
using System;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class BetSizingDataSet : ICloneable<BetSizingDataSet>
    {
        [ProtoMember(1)]
        public CasesOppsNextData[] Datas;

        public BetSizingDataSet()
        {
        }

        public BetSizingDataSet AddData(BetSizingDataSet data)
        {
            // An incoming set with no entries leaves this one unchanged.
            if (data.Datas != null)
            {
                if (Datas == null)
                {
                    // The first merge stores clones of the incoming entries rather than the
                    // incoming objects.
                    Datas = data.Datas.Select((CasesOppsNextData h) => h.Clone()).ToArray();
                }
                else
                {
                    CasesOppsNextData[] datas = data.Datas;
                    foreach (CasesOppsNextData item in datas)
                    {
                        // Entries are matched on Id: an id seen for the first time is appended as
                        // a clone, and an id already present is merged into the existing entry
                        // through its own AddData.
                        CasesOppsNextData existingData = Datas.FirstOrDefault((CasesOppsNextData i) => i.Id == item.Id);
                        if (existingData == null)
                        {
                            Resize(Datas.Length + 1);
                            Datas[Datas.Length - 1] = item.Clone();
                        }
                        else
                        {
                            existingData.AddData(item);
                        }
                    }
                }
            }

            // Returns this so that Clone can chain off a fresh instance.
            return this;
        }

        public CasesOppsNextData GetOrCreateCaseOppNextData(int id)
        {
            // Ids above 63 are rejected before the narrowing cast to byte on Id.
            if (id > 63)
            {
                throw new ArgumentException("bet sizing id can't be > 63");
            }
            if (Datas == null)
            {
                Datas = new CasesOppsNextData[1];
                Datas[0] = new CasesOppsNextData
                {
                    Id = (byte)id
                };
                return Datas[0];
            }
            // Reuses an existing entry so each id has at most one entry in the array.
            CasesOppsNextData betSizingOptionData = Datas.FirstOrDefault((CasesOppsNextData l) => l.Id == id);
            if (betSizingOptionData != null)
            {
                return betSizingOptionData;
            }
            // Resize leaves the new last slot null, so it is filled at once.
            Resize(Datas.Length + 1);
            betSizingOptionData = new CasesOppsNextData
            {
                Id = (byte)id
            };
            Datas[Datas.Length - 1] = betSizingOptionData;
            return betSizingOptionData;
        }

        public CasesOpps GetCaseOpp(int id)
        {
            CasesOppsNextData casesOppsData = Datas.FirstOrDefault((CasesOppsNextData h) => h.Id == id);
            if (casesOppsData == null)
            {
                // When no entry has the id, the default value is returned instead of throwing.
                return default;
            }
            return casesOppsData.CaseOpps;
        }

        public void Increment(int id, bool hitCase, bool hitOpp, ActionTypes hitedActionType, ActionInHand nextHerosAction, double actionProfit)
        {
            // Only observations with an opportunity are recorded; a case without an opportunity is
            // dropped entirely.
            if (!hitOpp)
            {
                return;
            }
            CasesOppsNextData betSizingData = GetOrCreateCaseOppNextData(id);
            betSizingData.CaseOpps.Cases += (hitCase ? 1 : 0);
            betSizingData.CaseOpps.Opps++;
            // Profit is summed only for hits, so it accumulates over Cases, not over Opps.
            if (hitCase)
            {
                betSizingData.ActionProfit += actionProfit;
            }
            // The follow-up action is recorded only for a hit with a defined action type and a
            // known next action.
            if (!hitCase || hitedActionType == ActionTypes.Undefined || nextHerosAction == null)
            {
                return;
            }
            // The action actually taken counts as both a case and an opportunity.
            betSizingData.GetOrCreateNextAction().Increment(nextHerosAction.Type, true, true);
            ActionTypes[] analogActionTypes = nextHerosAction.Type.GetAnalogActionTypes().ToArray();
            for (int i = 0; i < analogActionTypes.Length; i++)
            {
                ActionTypes actionType = analogActionTypes[i];
                // Each analog type counts as an opportunity only, and Raise is skipped unless a
                // raise was possible.
                if (actionType != ActionTypes.Raise || nextHerosAction.IsRaisePossible)
                {
                    betSizingData.GetOrCreateNextAction().Increment(actionType, false, true);
                }
            }
        }

        /// <summary>
        /// Copies the existing references into a longer array; slots beyond the old length stay
        /// null until the caller fills them.
        /// </summary>
        private void Resize(int size)
        {
            CasesOppsNextData[] newDatsa = new CasesOppsNextData[size];
            for (int i = 0; i < Datas.Length; i++)
            {
                newDatsa[i] = Datas[i];
            }
            Datas = newDatsa;
        }

        public NextHerosActionsStatData GetNexHerosAction(int id)
        {
            CasesOppsNextData casesOppsData = Datas.FirstOrDefault((CasesOppsNextData h) => h.Id == id);
            if (casesOppsData == null)
            {
                return null;
            }
            return casesOppsData.NextHerosAction;
        }

        public StatValue GetStatValue(int betSizingOptionShortId)
        {
            CasesOpps caseOpp = GetCaseOpp(betSizingOptionShortId);
            // Turns the entry's case and opportunity counts for this id into a StatValue.
            return StatValueHelper.GetStatValue(caseOpp.Cases, caseOpp.Opps);
        }

        public CasesOppsNextData GetCaseOppNextData(int shortBetSizingId)
        {
            return Datas?.FirstOrDefault((CasesOppsNextData h) => h.Id == shortBetSizingId);
        }

        public BetSizingDataSet Clone()
        {
            return new BetSizingDataSet().AddData(this);
        }
    }
}
