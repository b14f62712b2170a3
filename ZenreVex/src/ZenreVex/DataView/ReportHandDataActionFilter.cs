/*
 * Decides whether a recorded poker hand passes a set of action-based criteria and compares such
 * criteria sets. Each criterion is optional: an empty list or null value places no limit. Hits
 * checks every set criterion in turn and rejects the hand on the first mismatch. HitsAllHands
 * tells whether nothing is set, and Equals compares two filters field by field, ignoring list
 * order. The class is a protobuf-net contract, so the member numbers fix the stored layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using dalbeRel;
using ZenreVex.Poker;
using Placeholders;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class ReportHandDataActionFilter: IEquatable<ReportHandDataActionFilter>
    {
        /// <summary>
        /// Within one list, a hand passes if any entry matches; across lists and fields, every set
        /// criterion must match.
        /// </summary>
        [ProtoMember(1)]
        public List<PreflopActionRows> PreflopActionRows = new List<PreflopActionRows>();
        [ProtoMember(2)]
        public List<PostflopActionRows> FlopActionRows = new List<PostflopActionRows>();
        [ProtoMember(3)]
        public List<PostflopActionRows> TurnActionRows = new List<PostflopActionRows>();
        [ProtoMember(4)]
        public List<PostflopActionRows> RiverActionRows = new List<PostflopActionRows>();
        [ProtoMember(5)]
        public List<PreflopActionFacing> PreflopActionFacing = new List<PreflopActionFacing>();
        /// <summary>
        /// Compared with the hand's ShowdownStreet, not with a separate all-in field.
        /// </summary>
        [ProtoMember(6)]
        public Streets? AllInStreet;
        [ProtoMember(9)]
        public Streets? LastStreet;
        [ProtoMember(10)]
        public PlayersCountOnFlop? PlayersCountOnFlop;
        /// <summary>
        /// protobuf-net leaves a false bool out of the output by default; IsRequired makes false
        /// get written, so reading it back does not leave the true set by the initializer.
        /// </summary>
        [ProtoMember(11, IsRequired = true)]
        public bool IsLastPlayersActionOnStreetPreflop = true;
        [ProtoMember(12, IsRequired = true)]
        public bool IsLastPlayersActionOnStreetFlop = true;
        [ProtoMember(13, IsRequired = true)]
        public bool IsLastPlayersActionOnStreetTurn = true;
        [ProtoMember(14, IsRequired = true)]
        public bool IsLastPlayersActionOnStreetRiver = true;

        /// <summary>
        /// Each check is skipped when its criterion is empty or null, so a new filter accepts every
        /// hand.
        /// </summary>
        public bool Hits(HandRecord data)
        {
            if (PreflopActionFacing.Count != 0 && !PreflopActionFacing.Any(h => h == data.PreflopFacing))
                return false;

            // With the flag true, the hand's preflop actions must equal a listed row; with it
            // false, it is enough that ActionRowsHelper.StartsWith accepts the hand's actions
            // against some row.
            if (PreflopActionRows.Count != 0
                && !(IsLastPlayersActionOnStreetPreflop
                    ? PreflopActionRows.Any(h => h == data.PreflopActions)
                    : PreflopActionRows.Any(h => ActionRowsHelper.StartsWith(data.PreflopActions, h))))
                return false;
            if (FlopActionRows.Count != 0
                && !(IsLastPlayersActionOnStreetFlop
                    ? FlopActionRows.Any(h => h == data.FlopActions)
                    : FlopActionRows.Any(h => ActionRowsHelper.StartsWith(data.FlopActions, h))))
                return false;
            if (TurnActionRows.Count != 0
                && !(IsLastPlayersActionOnStreetTurn
                    ? TurnActionRows.Any(h => h == data.TurnActions)
                    : TurnActionRows.Any(h => ActionRowsHelper.StartsWith(data.TurnActions, h))))
                return false;
            if (RiverActionRows.Count != 0
                && !(IsLastPlayersActionOnStreetRiver
                    ? RiverActionRows.Any(h => h == data.RiverActions)
                    : RiverActionRows.Any(h => ActionRowsHelper.StartsWith(data.RiverActions, h))))
                return false;

            // Nullable comparison: a set street only matches the same street, and a null
            // ShowdownStreet on the hand fails it.
            if (AllInStreet != null && AllInStreet != data.ShowdownStreet)
                return false;
            if (LastStreet != null && LastStreet != data.LastStreet)
                return false;

            if (PlayersCountOnFlop != null && PlayersCountOnFlop.Value != data.PlayersOnFlop)
                return false;

            return true;
        }

        /// <summary>
        /// The four IsLastPlayersActionOnStreet flags are not checked because they only change how
        /// non-empty row lists match.
        /// </summary>
        public bool HitsAllHands()
        {
            return PreflopActionRows.Count == 0
                && FlopActionRows.Count == 0
                && TurnActionRows.Count == 0
                && RiverActionRows.Count == 0
                && PreflopActionFacing.Count == 0
                && AllInStreet == null
                && LastStreet == null
                && PlayersCountOnFlop == null;
        }

        /// <summary>
        /// Lists are compared as sets of elements regardless of order, so filters built in a
        /// different order still count as equal.
        /// </summary>
        public bool Equals(ReportHandDataActionFilter other)
        {
            return PreflopActionFacing.ContainstSameElementsRegardlessOrder(other.PreflopActionFacing)
                   && PreflopActionRows.ContainstSameElementsRegardlessOrder(other.PreflopActionRows)
                   && FlopActionRows.ContainstSameElementsRegardlessOrder(other.FlopActionRows)
                   && TurnActionRows.ContainstSameElementsRegardlessOrder(other.TurnActionRows)
                   && RiverActionRows.ContainstSameElementsRegardlessOrder(other.RiverActionRows)
                   && Equals(AllInStreet, other.AllInStreet)
                   && Equals(LastStreet, other.LastStreet)
                   && Equals(PlayersCountOnFlop, other.PlayersCountOnFlop)
                   && IsLastPlayersActionOnStreetPreflop == other.IsLastPlayersActionOnStreetPreflop
                   && IsLastPlayersActionOnStreetFlop == other.IsLastPlayersActionOnStreetFlop
                   && IsLastPlayersActionOnStreetTurn == other.IsLastPlayersActionOnStreetTurn
                   && IsLastPlayersActionOnStreetRiver == other.IsLastPlayersActionOnStreetRiver;
        }
    }
}
