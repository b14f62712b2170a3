/*
 * Classifies preflop situations for stats. One helper maps an action stamp string to a
 * PreflopActionFacing category, and another buckets a player count into PlayersCountOnFlop. Both
 * are static functions with no shared state beyond a precomputed list of facing values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    public static class PreflopActionFacingHelper
    {
        /// <summary>
        /// Built once at type initialisation and excludes Other, so callers that iterate get only
        /// the named categories.
        /// </summary>
        public static readonly List<PreflopActionFacing> AllPreflopActionFacingExceptOther =
            EnumHelper.GetValues<PreflopActionFacing>().NotEqual(PreflopActionFacing.Other).ToList();

        /// <summary>
        /// Turns preflop action stamp into actionFacing enum
        /// </summary>
        public static PreflopActionFacing ActionStampToPreflopActionFacing(string actionStamp)
        {
            // Null, blank or folds-only stamps mean nobody has acted yet; for example "FFF"
            // returns Unopened.
            if (string.IsNullOrWhiteSpace(actionStamp) || actionStamp.CountOf('F') == actionStamp.Length)
            {
                return PreflopActionFacing.Unopened;
            }

            // After folds are dropped, the order of the checks decides the category: "FXFX"
            // becomes "XX" and returns BlindPostersOutOfQueue before any limper check runs.
            actionStamp = actionStamp.Remove("F");

            if (actionStamp.CountOf('X') == actionStamp.Length)
            {
                return PreflopActionFacing.BlindPostersOutOfQueue;
            }

            if (actionStamp == "C")
            {
                return PreflopActionFacing.OneLimper;
            }

            // From here on, checks count as calls. "CX" becomes "CC" and is TwoOrMoreLimpers, and
            // "RX" later matches RaiseAndOneCall.
            actionStamp = actionStamp.Replace("X", "C");

            if (actionStamp.CountOf('C') == actionStamp.Length)
            {
                return PreflopActionFacing.TwoOrMoreLimpers;
            }

            if (actionStamp == "R")
            {
                return PreflopActionFacing.OneRaise;
            }

            if (actionStamp == "RC")
            {
                return PreflopActionFacing.RaiseAndOneCall;
            }

            // A lone "R" would also pass this test but was caught above. "RCC" and "RCCC" match
            // here, while "CR" and "RRC" fall through to Other.
            if (actionStamp.StartsWith("R") && actionStamp.CountOf('C') == actionStamp.Length - 1)
            {
                return PreflopActionFacing.RaiseAndTwoOrMoreCalls;
            }

            if (actionStamp == "RR")
            {
                return PreflopActionFacing.TwoRaises;
            }

            return PreflopActionFacing.Other;
        }
    }

    public static class PlayersCountOnFlopHelper
    {
        public static PlayersCountOnFlop ToPlayersCountOnFlop(int playersCount)
        {
            if (playersCount == 0)
            {
                return PlayersCountOnFlop.None;
            }

            // A single remaining player is bucketed with heads-up rather than getting its own
            // value.
            if (playersCount == 2 || playersCount == 1)
            {
                return PlayersCountOnFlop.Two;
            }

            if (playersCount == 3)
            {
                return PlayersCountOnFlop.Three;
            }

            if (playersCount > 3)
            {
                return PlayersCountOnFlop.FourOrMore;
            }

            // Only negative counts reach this throw.
            throw new InvalidOperationException($"playersCount on street can't be {playersCount}");
        }
    }
}
