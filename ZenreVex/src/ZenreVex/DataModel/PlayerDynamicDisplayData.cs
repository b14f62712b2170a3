/*
 * Snapshot of one player's state within a hand: street, fold flags, preflop raise and call flags,
 * effective stacks and the ids of matched display filters. Equals compares these values, and Log
 * dumps them into an inspector viewer context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using Gurock.SmartInspect;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    public class PlayerDynamicDisplayData : IEquatable<PlayerDynamicDisplayData>
    {
        public NicknameRoom Player;
        public Streets CurrentStreet;

        public int PlayersLeftCount;
        public bool IsFolded;
        public bool IsHeroFolded;

        public bool OpenRaisedPreflop;
        public bool CalledOpenRaisePreflop;

        public bool Did3betPreflop;
        public bool Called3betPreflop;

        public bool IsHeadsUpOnFlop;

        public double? EffStackOnFirstActionInBB;
        public double? EffStackOnFirstActionInM;
        public double? EffStackOnFirstActionAmongVpipedInBB;
        public double? EffStackOnFirstActionAmongVpipedInM;

        /// <summary>
        /// Equals treats this as an unordered set, and Log lists its entries by filter name.
        /// </summary>
        public HashSet<Int32> HitedDisplayFiltersIds = new HashSet<int>();


        /// <summary>
        /// Player is not compared, so snapshots of two different players with equal values are
        /// equal. The filter id sets must match as sets: equal counts plus containment in both
        /// directions. The nullable stacks use IsAlmostEqual, so tiny floating differences do not
        /// count as a change.
        /// </summary>
        public bool Equals(PlayerDynamicDisplayData other)  {
            return CurrentStreet == other.CurrentStreet &&
                   PlayersLeftCount == other.PlayersLeftCount &&
                   IsFolded == other.IsFolded &&
                   IsHeroFolded == other.IsHeroFolded &&
                   OpenRaisedPreflop == other.OpenRaisedPreflop &&
                   CalledOpenRaisePreflop == other.CalledOpenRaisePreflop &&
                   Did3betPreflop == other.Did3betPreflop &&
                   Called3betPreflop == other.Called3betPreflop &&
                   IsHeadsUpOnFlop == other.IsHeadsUpOnFlop &&
                   HitedDisplayFiltersIds.Count == other.HitedDisplayFiltersIds.Count &&
                   HitedDisplayFiltersIds.All(id => other.HitedDisplayFiltersIds.Contains(id)) &&
                   other.HitedDisplayFiltersIds.All(id => HitedDisplayFiltersIds.Contains(id)) &&
                   EffStackOnFirstActionInBB.IsAlmostEqual(other.EffStackOnFirstActionInBB) &&
                   EffStackOnFirstActionInM.IsAlmostEqual(other.EffStackOnFirstActionInM) &&
                   EffStackOnFirstActionAmongVpipedInBB.IsAlmostEqual(other.EffStackOnFirstActionAmongVpipedInBB) &&
                   EffStackOnFirstActionAmongVpipedInM.IsAlmostEqual(other.EffStackOnFirstActionAmongVpipedInM);
        }

        public void Log(InspectorViewerContext context) {
            context.StartGroup(Player.Nickname);

            // Reflecting over the public fields means a new field is logged with no change here.
            // The HashSet<int> field is skipped because it is written below by filter name.
            foreach(FieldInfo fi in typeof(PlayerDynamicDisplayData).GetFields()) {
                if (fi.FieldType != typeof(HashSet<int>)) {
                    context.AppendKeyValue(fi.Name, fi.GetValue(this));
                }
            }

            if (HitedDisplayFiltersIds.Count == 0) {
                context.AppendLine("HitedDisplayFiltersIds is empty");

                return;
            }
            context.StartGroup("HitedDisplayFiltersIds");
            // Each id is resolved to its Filter entity so that the log shows the filter's name
            // rather than the number.
            HitedDisplayFiltersIds.ForEach(i => context.AppendLine(i.FindEntity<Filter>().Name));
        }

    }
}
