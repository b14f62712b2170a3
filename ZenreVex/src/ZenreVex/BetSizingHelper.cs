/*
 * Decides whether one hand action satisfies a bet-sizing option. ActionHitCase needs the exact
 * action type and the action's actual size. ActionHitOpp accepts any type that IsAnalogueTo
 * matches, and for Bet or Raise options it asks whether any legal size overlaps the option's
 * range. The unit comes from the option's flags, read through GetAmount, GetStacksize and
 * GetPossibleAmountRange.
 */
using System;
using Common;
using HandModels;
using ZenreVex.Common;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Parsing;
using ZenreVex.Poker;

namespace ZenreVex {
    public static class BetSizingHelper {
        public static bool ActionHitCase(ActionInHand actionInHand, BetSizingOption bsOption, PlayerState playerInHand) {
            // Calls and checks are sized by the action they answer, so the amount, stack and
            // all-in tests read PreviousNonFoldAction; with no such action there is nothing to
            // match and the result is false.
            if (bsOption.ActionType == ActionTypes.Call || bsOption.ActionType == ActionTypes.Check) {
                if (actionInHand.PreviousNonFoldAction == null)
                    return false;

                // The stack ratio uses a tighter tolerance (1e-05) than the amount (0.001).
                // Example: an InBB option with AmountRange 2..3 on the flop matches a flop call of
                // a 2.5 BB bet.
                return
                    actionInHand.Type == bsOption.ActionType && actionInHand.Street.ToHandStage() == bsOption.HandStage &&
                    bsOption.AmountRange.Contains(GetAmount(actionInHand.PreviousNonFoldAction, bsOption), 0.001) &&
                    bsOption.StacksizeToXRange.Contains(GetStacksize(actionInHand.PreviousNonFoldAction, bsOption), 1e-05) &&
                    (bsOption.IsAllin ? actionInHand.PreviousNonFoldAction.IsAlmostAllin : true) &&
                    (bsOption.NotAllin ? !actionInHand.PreviousNonFoldAction.IsAlmostAllin : true);
            }

            // An unset IsAllin or NotAllin flag adds no condition; a set one requires
            // IsAlmostAllin to be true or false respectively.
            return
                    actionInHand.Type == bsOption.ActionType && actionInHand.Street.ToHandStage() == bsOption.HandStage &&
                    bsOption.AmountRange.Contains(GetAmount(actionInHand, bsOption), 0.001) &&
                    bsOption.StacksizeToXRange.Contains(GetStacksize(actionInHand, bsOption), 0.001) &&
                    (bsOption.IsAllin ? actionInHand.IsAlmostAllin : true) &&
                    (bsOption.NotAllin ? !actionInHand.IsAlmostAllin : true);
        }

        public static bool ActionHitOpp(ActionInHand actionInHand, BetSizingOption bsOption, PlayerState playerInHand,
            HandRecord hand) {
            if (bsOption.ActionType == ActionTypes.Call || bsOption.ActionType == ActionTypes.Check) {
                if (actionInHand.PreviousNonFoldAction == null)
                    return false;

                return
                    actionInHand.Type.IsAnalogueTo(bsOption.ActionType) && actionInHand.Street.ToHandStage() == bsOption.HandStage &&
                    bsOption.AmountRange.Contains(GetAmount(actionInHand.PreviousNonFoldAction, bsOption), 0.001) &&
                    bsOption.StacksizeToXRange.Contains(GetStacksize(actionInHand.PreviousNonFoldAction, bsOption), 1e-05) &&
                    (bsOption.IsAllin ? actionInHand.PreviousNonFoldAction.IsAlmostAllin : true) &&
                    (bsOption.NotAllin ? !actionInHand.PreviousNonFoldAction.IsAlmostAllin : true);
            }


            // All-in flags are not tested in this branch, and a Raise option also needs
            // IsRaisePossible. Example: legal raises 4..40 with BB 2 and an InBB option of 3..5
            // give a divided range of 2..20, which overlaps, so it matches.
            return
                    actionInHand.Type.IsAnalogueTo(bsOption.ActionType) && actionInHand.Street.ToHandStage() == bsOption.HandStage &&
                    GetPossibleAmountRange(actionInHand, bsOption, hand).Intersect(bsOption.AmountRange, 0.001) &&
                    bsOption.StacksizeToXRange.Contains(GetStacksize(actionInHand, bsOption), 0.001) &&
                    (bsOption.ActionType == ActionTypes.Raise ? actionInHand.IsRaisePossible : true);
        }

        /// <summary>
        /// The first set flag wins, in the order ToPot, InBB, InM, ToPrevAction; an option with
        /// none set throws ArgumentException.
        /// </summary>
        private static double GetStacksize(ActionInHand h, BetSizingOption k) {
            if (k.ToPot)
                return h.EffStacksize / h.EffPotBeforeAction;
            else if (k.InBB)
                return h.EffStacksizeInBB;
            else if (k.InM)
                return h.EffStacksizeInM;
            else if (k.ToPrevAction)
                return h.EffStacksizeToPrevAction;
            else
                throw new ArgumentException("wrong stacksize type");
        }

        private static double GetAmount(ActionInHand h, BetSizingOption k) {
            if (k.ToPot)
                return h.AmountToPot;
            else if (k.InBB)
                return h.AmountEffInBB;
            else if (k.InM)
                return h.AmountEffInM;
            else if (k.ToPrevAction)
                return h.AmountToPrevAction;
            else
                throw new ArgumentException("wrong amount type");
        }

        /// <summary>
        /// Call and Check give a one-point range at AmountToCall, and any other non-bet type
        /// throws. The flag order here is InBB, InM, ToPot, ToPrevAction, which differs from
        /// GetAmount.
        /// </summary>
        public static Range GetPossibleAmountRange(ActionInHand actionInHand, BetSizingOption bs, HandRecord hand) {
            Range r = null;
            if (bs.ActionType == ActionTypes.Bet) r = actionInHand.PossibleBetAmountRange.Clone();
            else if (bs.ActionType == ActionTypes.Call) r = new Range(actionInHand.AmountToCall, actionInHand.AmountToCall);
            else if (bs.ActionType == ActionTypes.Raise) r = actionInHand.PossibleRaiseAmountRange.Clone();
            else if (bs.ActionType == ActionTypes.Check) r = new Range(actionInHand.AmountToCall, actionInHand.AmountToCall);
            else throw new InvalidOperationException();

            if (bs.InBB) {
                return r.Divide(hand.Details.BB);
            }
            else if (bs.InM) {
                return r.Divide(hand.OrbitCost);
            }
            else if (bs.ToPot) {
                return r.Divide(actionInHand.EffPotBeforeAction);
            }
            else if (bs.ToPrevAction) {
                // With no previous non-fold action, or one with a zero amount, there is no
                // divisor, so a default Range goes back to the caller.
                if (actionInHand.PreviousNonFoldAction != null && actionInHand.PreviousNonFoldAction.Amount > 0)
                    return r.Divide(actionInHand.PreviousNonFoldAction.Amount);
                else
                    return new Range();
            }

            throw new NotImplementedException();
        }
    }
}
