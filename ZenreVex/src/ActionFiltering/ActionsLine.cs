/*
 * Narrows a list of candidate live actions for one seat against the frame observed for that seat,
 * drops candidates whose type or amounts cannot fit, and pins the rest to a single amount; a sole
 * surviving candidate then becomes an ActionLive. AdjustActions and AdjustFirstAction both look up
 * the player's PlayerFrame in the HandFrame and compute the same amount as Stack minus that
 * frame's A(). IsActionPossible both tests and edits a candidate, clamping its range bounds in
 * place. BuildActionLive needs IsSingleAlmostPoint to hold first. LiveHandConverter replays a
 * LiveHandActions stream into a HandRecord street by street and then runs Process on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using JalriVo;
using JalriVo.LiveActions;
using HandHistoryExport;
using HandModels;
using Streets = dalbeRel.Streets;
using m = ActionFiltering.ActionPossible;

namespace ActionFiltering
{
    /// <summary>
    /// Every method here works on the shared Actions list, filtering and editing its entries in
    /// place.
    /// </summary>
    public class ActionResolver
    {
        public List<m> Actions = new List<m>();

        public void RemoveAction(m action)
        {
            Actions.Remove(action);
        }

        public void RemoveAction(Func<m, bool> predicate)
        {
            Actions.RemoveAll(predicate);
        }

        /// <summary>
        /// True only when exactly one candidate remains and both of its ranges are almost a point;
        /// BuildActionLive refuses to run otherwise.
        /// </summary>
        public bool IsSingleAlmostPoint()
        {
            return Actions.Count == 1 && Actions[0].AmountPossibleRange.IsAlmostPoint && Actions[0].AmountOfBetPossibleRange.IsAlmostPoint;
        }

        public bool IsEmpty()
        {
            return Actions.Count == 0;
        }

        /// <summary>
        /// Runs every candidate through IsActionPossible and pins each survivor's amounts, so
        /// several candidates can remain; throws InvalidHandLiveDataException when the HandFrame
        /// has no frame for the player's seat.
        /// </summary>
        public void AdjustActions(HandPlayer player, HandFrame frame, Streets street, HandState state)
        {
            PlayerFrame nextFrame = frame.A(player.GetSeatNmb());
            if (nextFrame == null)
            {
                throw new InvalidHandLiveDataException("Can't find next player frame");
            }

            {
                // The same value IsActionPossible and FindMatchingAction compute, e.g. Stack 100
                // and A() 94 give 6.
                double potAfterCall = player.Stack - nextFrame.A(); // put in potAfterCall money

                // Loops over a ToList copy because candidates are removed from Actions inside the
                // loop; removing from the list being enumerated would throw
                // InvalidOperationException.
                foreach (m action in Actions.ToList())
                {
                    if (!IsActionPossible(player, action, nextFrame, state, frame))
                    {
                        Actions.Remove(action);
                    }
                    else
                    {
                        //check if action without amount
                        if (!action.AmountPossibleRange.IsAlmostPoint || !action.AmountOfBetPossibleRange.IsAlmostPoint)
                        {
                            // If either range is still a span, both are overwritten: the amount
                            // becomes that value rounded to 2 places and the bet total adds
                            // StreetAmount, e.g. StreetAmount 2 and 6 give ranges 6 and 8.
                            action.AmountPossibleRange = Range.FromPoint((potAfterCall).Rounded(2));
                            action.AmountOfBetPossibleRange = Range.FromPoint((player.StreetAmount + potAfterCall).Rounded(2));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks one candidate through FindMatchingAction instead of filtering with
        /// IsActionPossible, then pins its amounts as AdjustActions does; an empty list yields null
        /// and nothing changes.
        /// </summary>
        public void AdjustFirstAction(HandPlayer player, HandFrame frame, Streets street, HandState state)
        {
            PlayerFrame nextFrame = frame.A(player.GetSeatNmb());
            if (nextFrame == null)
            {
                throw new InvalidHandLiveDataException("Can't find next player frame");
            }

            {
                m lineLiveAction = FindMatchingAction(player, Actions, nextFrame, state, frame);

                if (lineLiveAction != null)
                {
                    Actions.Remove(m => m != lineLiveAction);

                    double amount = player.Stack - nextFrame.A();

                    //check if action without amount
                    if (!lineLiveAction.AmountPossibleRange.IsAlmostPoint || !lineLiveAction.AmountOfBetPossibleRange.IsAlmostPoint)
                    {
                        lineLiveAction.AmountPossibleRange = Range.FromPoint(amount.Rounded(2));
                        lineLiveAction.AmountOfBetPossibleRange = Range.FromPoint((player.StreetAmount + amount).Rounded(2));
                    }
                }
            }
        }

        /// <summary>
        /// Matching runs in three tiers: first a candidate whose type equals playerFrame.a() and
        /// whose amount range contains the amount, then one meeting either test, then simply the
        /// first; null only when the list is empty.
        /// </summary>
        public m FindMatchingAction(HandPlayer player, List<m> actions, PlayerFrame playerFrame, HandState state, HandFrame frame)
        {
            double amount = player.Stack - playerFrame.A(); // put in amount money

            foreach (m action in actions)
            {
                if (action.ActionType == playerFrame.a() && action.AmountPossibleRange.Contains(amount))
                {
                    return action;
                }
            }

            return actions.FirstOrDefault(m => m.ActionType == playerFrame.a() || m.AmountPossibleRange.Contains(amount)) ?? actions.FirstOrDefault();
        }

        /// <summary>
        /// Tests one candidate and, as it goes, narrows AmountPossibleRange (and sometimes
        /// AmountOfBetPossibleRange) in place, even when it later returns false. The same-street
        /// branch applies when state.CurrentStreet equals frame.State.hpl; otherwise the candidate
        /// is checked against what is left after playerFrame.InvestedAmount.
        /// </summary>
        private bool IsActionPossible(HandPlayer player, m action, PlayerFrame playerFrame, HandState state, HandFrame frame)
        {
            double amount = player.Stack - playerFrame.A(); // put in amount money

            // A lower bound above the amount cannot fit at all.
            if (action.AmountPossibleRange.Left.IsGreater(amount)) // if less range from action is invalid
            {
                return false;
            }

            // Caps the upper bound at the amount, e.g. range 2..10 with amount 6 becomes 2..6.
            action.AmountPossibleRange.Right = Math.Min(action.AmountPossibleRange.Right, amount);

            // A Fold candidate survives only when playerFrame.a() is Fold as well.
            if (action.ActionType == ActionTypes.Fold && playerFrame.a() != ActionTypes.Fold)
            {
                return false;
            }

            //if street wasn't changed
            if (state.CurrentStreet == frame.State.hpl)
            {
                // Once the player has a ResultActionType, a frame whose B() is Check or Bet rules
                // out every candidate.
                if (player.ResultActionType != null && (playerFrame.B() == ActionTypes.Check || playerFrame.B() == ActionTypes.Bet))
                {
                    return false;
                }

                // The checks in this block apply only when the candidate's type differs from
                // playerFrame.a(); a matching type goes straight to the final true.
                if (action.ActionType != playerFrame.a())
                {
                    if (amount.IsAlmostZero()) return false;

                    if (playerFrame.a() == ActionTypes.Bet || playerFrame.a() == ActionTypes.Check)
                    {
                        return false;
                    }

                    // Rejected while any frame in frame.A() has b() false and no B() value.
                    if (frame.A().Any(otherFrame => !otherFrame.b() && otherFrame.B() == null))
                    {
                        return false;
                    }

                    // A mismatched candidate may take at most half the amount: with amount 6 the
                    // cap is 3, so a range starting at 4 is dropped and 1..5 becomes 1..3.
                    if (action.AmountPossibleRange.Left.IsGreater(amount / 2.0))
                    {
                        return false;
                    }

                    action.AmountPossibleRange.Right = Math.Min(action.AmountPossibleRange.Right, amount / 2.0);

                    // A mismatched Call after preflop is rejected when state.HandMemory.A() equals
                    // 2.
                    if (action.ActionType == ActionTypes.Call
                        && state.CurrentStreet != Streets.Preflop
                        && state.HandMemory.A() == 2)
                    {
                        return false;
                    }

                    if (action.ActionType == ActionTypes.Call && playerFrame.a() == ActionTypes.Raise)
                    {
                        //bet 2.5 raise 4.5 then we can't call
                        double maxCallAmount = (playerFrame.InvestedAmount - player.StreetAmount) / 3.0;
                        // The Call ceiling is a third of the gap between the frame's
                        // InvestedAmount and the player's StreetAmount: 9 and 3 give 2, so 1..5
                        // becomes 1..2 and a range starting at 2.5 is dropped.
                        if (action.AmountPossibleRange.Left.IsGreater(maxCallAmount))
                        {
                            return false;
                        }

                        action.AmountPossibleRange.Right = Math.Min(action.AmountPossibleRange.Right, maxCallAmount);
                    }

                    // The remaining checks compare against the nearest earlier seat whose frame is
                    // not folded; with none found the candidate is rejected.
                    PlayerFrame previousFrame = FindPreviousActiveFrame(player.LiveSeat, state, frame);
                    if (previousFrame == null)
                    {
                        return false;
                    }

                    HandPlayer playerStreetInfo = state.HandMemory.A(previousFrame.Info.GetSeatNmb());

                    if (action.ActionType == ActionTypes.Check && (previousFrame.a() == ActionTypes.Raise || previousFrame.a() == ActionTypes.Call))
                    {
                        return false;
                    }

                    if (action.ActionType == ActionTypes.Check && previousFrame.a() == playerStreetInfo.ActionType)
                    {
                        return false;
                    }

                    if (action.ActionType == ActionTypes.Bet || action.ActionType == ActionTypes.Call || action.ActionType == ActionTypes.Raise)
                    {
                        // Bet, Call or Raise is rejected when that seat's recorded StreetAmount
                        // already equals its frame's InvestedAmount within 1e-06.
                        if (state.HandMemory.A(previousFrame.Info.GetSeatNmb()).StreetAmount.IsAlmostEqual(previousFrame.InvestedAmount, 1e-06))
                        {
                            return false;
                        }
                    }

                    if (previousFrame.a() == ActionTypes.Call)
                    {
                        // After an earlier Call the lower bound becomes the call gap, capped by
                        // Stack: InvestedAmount 4, StreetAmount 1 and Stack 10 give 3; an upper
                        // bound below 3 rejects, and the bet range starts at 4.
                        double minCallRange = Math.Min(player.Stack, previousFrame.InvestedAmount - player.StreetAmount);

                        if (action.AmountPossibleRange.Right.IsLess(minCallRange))
                        {
                            return false;
                        }

                        action.AmountPossibleRange.Left = minCallRange;
                        action.AmountOfBetPossibleRange.Left = previousFrame.InvestedAmount;
                    }

                    // After an earlier Raise, rejects when the bet-range lower bound exceeds that
                    // raise's InvestedAmount minus this candidate's amount lower bound.
                    if (previousFrame.a() == ActionTypes.Raise && action.AmountOfBetPossibleRange.Left.IsGreater(previousFrame.InvestedAmount - action.AmountPossibleRange.Left))
                    {
                        return false;
                    }
                }
            }
            else
            {
                // On a changed street the room left is the amount minus the frame's
                // InvestedAmount: amount 6 and InvestedAmount 2 leave 4, so ranges starting above
                // 4 are dropped and others are capped at 4.
                double stakeLeft = amount - playerFrame.InvestedAmount;
                if (action.AmountPossibleRange.Left.IsGreater(stakeLeft))
                {
                    return false;
                }

                action.AmountPossibleRange.Right = Math.Min(action.AmountPossibleRange.Right, stakeLeft);

                // When the frame is exactly one street past CurrentStreet, a candidate whose type
                // differs from a Check or Bet in playerFrame.a() is rejected, provided
                // LiveActionType.B is false and B() is null.
                if (frame.State.hpl == dalbeRel.StreetExtensions.NextStreet(state.CurrentStreet)
                    && action.ActionType != playerFrame.a()
                    && !playerFrame.LiveActionType.B
                    && playerFrame.B() == null
                    && (playerFrame.a() == ActionTypes.Check || playerFrame.a() == ActionTypes.Bet))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Walks the seats state.HandMemory.b yields for playerInfo and returns the first frame
        /// whose a() is not Fold, which can be the player's own; a folded frame for the player's
        /// own seat ends the walk with null, as does an empty sequence.
        /// </summary>
        private PlayerFrame FindPreviousActiveFrame(PlayerInfo playerInfo, HandState state, HandFrame frame)
        {
            foreach (HandPlayer statePlayer in state.HandMemory.b(playerInfo))
            {
                PlayerFrame playerFrame = frame.a(statePlayer.GetSeatNmb());
                if (playerFrame.a() != ActionTypes.Fold)
                {
                    return playerFrame;
                }

                if (playerFrame.Info.A(playerInfo))
                {
                    break;
                }
            }

            return null;
        }

        /// <summary>
        /// Throws InvalidOperationException unless IsSingleAlmostPoint holds. A Raise reports the
        /// lower bound of AmountOfBetPossibleRange, the street total; every other type reports the
        /// lower bound of AmountPossibleRange.
        /// </summary>
        public ActionLive BuildActionLive()
        {
            if (!IsSingleAlmostPoint())
            {
                throw new InvalidOperationException("Action is not defined");
            }

            m bestLine = Actions[0];

            return new ActionLive
            {
                Type = bestLine.ActionType.ToActionType(),
                SeatNmb = bestLine.Player.GetSeatNmb(),
                Amount = bestLine.ActionType == ActionTypes.Raise ? bestLine.AmountOfBetPossibleRange.Left : bestLine.AmountPossibleRange.Left
            };
        }

        public m AddAction(m action)
        {
            Actions.Add(action);
            return action;
        }
    }
}

namespace HandHistoryExport
{
    /// <summary>
    /// Records are replayed in stream order: each DealLive opens a new StreetSnapshot, each
    /// ActionLive goes into the latest one, and ShowedCardsLive and SummaryLive fill in cards and
    /// winnings by seat.
    /// </summary>
    public class LiveHandConverter : ActionFiltering.LiveActionHhBuilderBase, IConverter<LiveHandActions, HandRecord>
    {
        public override HandRecord Convert(LiveHandActions liveHandActions)
        {
            if (liveHandActions == null)
            {
                throw new ArgumentNullException("liveHandActions");
            }

            liveHandActions.Verify();

            StreetSnapshot level = null;
            StartHandLive startHandLive = null;
            HandRecord hh = HandRecord.A(startHandLive = liveHandActions.StartHandLive);

            // A preflop snapshot exists from the start, so any ActionLive that comes before the
            // first DealLive has a street to land in.
            level = new StreetSnapshot
            {
                Street = Streets.Preflop
            };
            hh.StreetList = new List<StreetSnapshot>
            {
                level
            };
            foreach (ILiveAction action in liveHandActions.Actions)
            {
                if (action is DealLive)
                {
                    DealLive dealAction = (DealLive) action;
                    level = new StreetSnapshot
                    {
                        Street = dealAction.Street,
                        BoardCards = dealAction.StreetCards,
                        Board = dealAction.Board,
                        BoardStreetCard = dealAction.StreetCards.LastOrDefault(),
                    };
                    hh.StreetList.Add(level);
                }
                else if (action is ActionLive)
                {
                    ActionLive actionLive = (ActionLive) action;

                    // A null Type aborts the whole conversion; a null Amount is recorded as 0.
                    if (actionLive.Type == null)
                    {
                        throw new InvalidOperationException("Action should have type defined");
                    }
                    level.Actions.Add(new ZenreVex.ParseAndProcess.ActionInHand()
                    {
                        Type = actionLive.Type.Value.ToActionTypes(),
                        Amount = actionLive.Amount ?? 0,
                        Nickname = startHandLive.GetNickname(actionLive.SeatNmb),
                        Street = (level).Street
                    });
                }
                else if (action is ShowedCardsLive)
                {
                    ShowedCardsLive showedCardsLive = (ShowedCardsLive) action;

                    hh.GetPlayerBySeat(showedCardsLive.SeatNmb).PocketCards = showedCardsLive.PoketCards.TryParsePocketCards();
                }
                else if (action is SummaryLive)
                {
                    SummaryLive summaryLive = (SummaryLive) action;
                    foreach (SummaryPlayerInfoLive summaryPlayerInfo in summaryLive.SummaryPlayerInfos)
                    {
                        PlayerState player = hh.GetPlayerBySeat(summaryPlayerInfo.SeatNmb);
                        // A missing PotWon is stored as 0, and cards are overwritten only when the
                        // summary carries ShownCards, so otherwise cards set by an earlier
                        // ShowedCardsLive stay.
                        player.PotWonAtShowdown = summaryPlayerInfo.PotWon ?? 0;
                        if (summaryPlayerInfo.ShownCards != null)
                        {
                            player.PocketCards = summaryPlayerInfo.ShownCards.TryParsePocketCards();
                        }
                    }
                }
            }

            // Falls back to RegHelper_EveryoneFish when Workflow.Get returns null for IRegHelper.
            hh.Process(Workflow.Get<ZenreVex.Database.IRegHelper>() ?? new ZenreVex.DataView.RegHelper_EveryoneFish());
            return hh;
        }
    }
}
