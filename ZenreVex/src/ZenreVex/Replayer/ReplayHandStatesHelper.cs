/*
 * Turns a parsed hand into the ordered list of snapshots the replayer steps through. The list
 * holds an opening state, one state per action, a board-dealing state between streets and a
 * closing state with winnings. Each new state clones the previous state's seats and changes only
 * the acting seat, so values carry forward. Equity is filled in at the end of every street before
 * the river. Afterwards, runs of preflop states are merged, states are numbered, and seat numbers
 * may be rotated so the chosen player sits at a configured seat.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using dalbeRel;
using dalbeRel.Evaluation;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess;
using ZenreVex.Parsing;
using ZenreVex.Poker;
using HandModels;

namespace ZenreVex.Replayer
{
    public partial class ReplayHandStatesHelper
    {
        /// <summary>
        /// A null nicknameOnPrefSeat skips the final seat rotation; a non-null one also picks which
        /// cards follow the hero show setting. Money values are kept both raw and divided by the
        /// big blind, e.g. a pot of 30 with a big blind of 2 gives 15.
        /// </summary>
        public static List<ReplayerHandState> GetStates(HandRecord hand, string nicknameOnPrefSeat)
        {
            var states = new List<ReplayerHandState>();
            ReplayerHandState firstState = new ReplayerHandState
            {
                InitialPot = hand.InitialPot,
                Pot = hand.Pot,
                PotInBB = hand.Pot / hand.PlayerPool.BigBlindAmount,
                Street = Streets.Preflop,
                IsFirstState = true,
                PotOdds = hand.HeroPlayerAction != null
                    ? new PotOdds(hand.HeroPlayerAction.AmountToCall, hand.HeroPlayerAction.EffPotBeforeAction)
                    : null
            };
            // Seats are built with a reference to firstState, so the state object must exist
            // before its seat list.
            firstState.Seats = hand.Seats
                .Select(h => GetInitialSeatState(h, hand, firstState, nicknameOnPrefSeat)).ToList();
            bool isPreferedPlayerInHand = false;
            // If any seat number lies outside 0 to TableSize - 1, every seat is renumbered by its
            // index in hand.Seats and the flag is set, which later skips the preferred-seat
            // rotation.
            if (firstState.Seats.Any(h => h.SeatNmb < 0 || h.SeatNmb >= hand.PlayerPool.TableSize))
            {
                isPreferedPlayerInHand = true;
                foreach (var seatState in firstState.Seats)
                {
                    seatState.SeatNmb = hand.Seats.IndexOf(seatState.Player);
                }
            }
            firstState.InitialPotInBB = firstState.InitialPot / hand.PlayerPool.BigBlindAmount;
            states.Add(firstState);
            // previousState is the state the next one clones from; action keeps the latest action
            // so board-dealing states can carry it.
            ReplayerHandState previousState = firstState;
            ActionInHand action = null;
            // Becomes true once the board state for the run-it-twice street is built; after that,
            // the end of a street produces the final state instead.
            bool runItTwice = false;
            for (int streetIndex = 0; streetIndex < hand.StreetList.Count; streetIndex++)
            {
                var currentStreetProps = hand.StreetList[streetIndex];
                for (int i = 0; i < currentStreetProps.Actions.Count; i++)
                {
                    action = currentStreetProps.Actions[i];
                    ActionInHand nextAction = currentStreetProps.Actions.Count > i + 1
                        ? currentStreetProps.Actions[i + 1]
                        : null;
                    ReplayerHandState nextState = new ReplayerHandState
                    {
                        BoardCards = hand.GetBoardCardsForStreet(currentStreetProps.Street),
                        InitialPot = currentStreetProps.Street == Streets.Preflop
                            ? hand.InitialPot
                            : currentStreetProps.Pot,
                        Street = currentStreetProps.Street,
                        LastActionInHand = action
                    };
                    // Cloned seats start inactive except the seat due to act next, and with
                    // DidActionLast cleared; the acting seat overrides these flags below.
                    nextState.Seats = previousState.Seats.Select(h => h.Clone()
                        .SetIsActive(nextAction != null && nextAction.Nickname == h.Nickname).SetDidActionLast(false)
                        .SetParenHandState(nextState)).ToList();
                    nextState.InitialPotInBB = nextState.InitialPot / hand.PlayerPool.BigBlindAmount;
                    ReplayerSeatState seatState = nextState.GetSeatState(action.Nickname);
                    seatState.LastAction = action;
                    // A raise amount is taken as the seat's street total: it is subtracted from
                    // the street's starting stack and replaces BetAmount, while other actions add
                    // to both running values. E.g. starting stack 100, call 10, then raise 30:
                    // stack 90 then 70, bet 10 then 30.
                    seatState.Stacksize = action.Type == ActionTypes.Raise
                        ? seatState.InitialStacksizeOnStreet - action.AmountEff
                        : seatState.Stacksize - action.AmountEff;
                    seatState.StacksizeInBB = seatState.Stacksize / hand.PlayerPool.BigBlindAmount;
                    seatState.IsFolded = action.Type == ActionTypes.Fold;
                    PlayerState player = hand.GetPlayer(action.Nickname);
                    // Cards show only for a seat that has not folded and has known pocket cards,
                    // and only if the hero or opponent setting allows it; IsCardsHidden marks the
                    // other unfolded seats.
                    seatState.IsCardsVisible = !seatState.IsFolded && player.PocketCards != null &&
                                               (player.Nickname == nicknameOnPrefSeat
                                                   ? ConfigReplayer.I.ShowHerosCards
                                                   : ConfigReplayer.I.ShowOpponentsCards);
                    seatState.IsCardsHidden = !seatState.IsCardsVisible && !seatState.IsFolded;
                    seatState.LastActionType = action.Type;
                    seatState.BetAmount = action.Type == ActionTypes.Raise
                        ? action.AmountEff
                        : seatState.BetAmount + action.AmountEff;
                    seatState.BetAmountInBB = seatState.BetAmount / hand.PlayerPool.BigBlindAmount;
                    seatState.DidActionLast = true;
                    seatState.IsActive = false;
                    states.Add(nextState);
                    previousState = nextState;
                    // Preflop, blinds and straddles are taken off the street pot, and each seat's
                    // bet is added minus its out-of-queue big blind and straddle. E.g. street pot
                    // 3, blinds 1 and 2, bets 1 and 6 give 3 - 2 - 1 + 7 = 7. Later streets add
                    // all current bets to the street pot.
                    nextState.Pot = currentStreetProps.Street == Streets.Preflop
                        ? currentStreetProps.Pot - hand.BigBlindAmount - hand.SmallBlindAmount -
                          (hand.Straddle?.StraddlesSum ?? 0) +
                          nextState.Seats.Sum(state => state.BetAmount -
                                                       hand.GetPlayer(state.Nickname).GetBigBlindOutOfQueueAmount() -
                                                       hand.GetPlayer(state.Nickname).GetStraddleAmount())
                        : currentStreetProps.Pot + nextState.Seats.Sum(h => h.BetAmount);
                    nextState.PotInBB = nextState.Pot / hand.PlayerPool.BigBlindAmount;
                    // Pot odds are set only when the next actor faces an amount to call.
                    if (nextAction != null && !nextAction.AmountToCall.IsAlmostZero())
                    {
                        nextState.PotOdds = new PotOdds(nextAction.AmountToCall, nextAction.EffPotBeforeAction);
                    }
                }
                // Equity is computed for every state of the finished street, river excepted, when
                // at least two live seats have visible, known cards.
                if (currentStreetProps.Street != Streets.River)
                {
                    foreach (ReplayerHandState nextState in states.Where(h => h.Street == currentStreetProps.Street))
                    {
                        List<ReplayerSeatState> playerInfos = nextState.Seats.Where(h => !h.IsFolded && h.IsCardsVisible && h.PocketCards != null).ToList();
                        if (playerInfos.Count >= 2)
                        {
                            // If run-it-twice began on an earlier street, each final board gives
                            // an equity and the seat gets the mean, e.g. 60 and 40 give 50.
                            // Results are matched to seats by position in playerInfos.
                            if (hand.IsRunItTwice && hand.RunItTwice.RunItTwiceStreet < currentStreetProps.Street)
                            {
                                CalcEquityResult begCardsEquity1 = CalcEquity(hand, playerInfos,
                                    hand.RunItTwice.FinalBoard1.Cards);
                                CalcEquityResult begCardsEquity2 = CalcEquity(hand, playerInfos,
                                    hand.RunItTwice.FinalBoard2.Cards);
                                //на этой улице новая карта, поэтому берем и ту и другую борду и берем среднее
                                for (int i = 0; i < begCardsEquity1.ResultsCount; i++)
                                {
                                    playerInfos[i].EquityPercents = (begCardsEquity1.PlayersResults[i].EquityInPercents +
                                                                     begCardsEquity2.PlayersResults[i].EquityInPercents) /
                                                                    2;
                                }
                            }
                            else
                            {
                                CalcEquityResult begCardsEquity = CalcEquity(hand, playerInfos,
                                    hand.GetBoardCardsForStreet(currentStreetProps.Street));
                                for (int i = 0; i < begCardsEquity.ResultsCount; i++)
                                {
                                    playerInfos[i].EquityPercents = begCardsEquity.PlayersResults[i].EquityInPercents;
                                }
                            }
                        }
                    }
                }
                // A board-dealing state follows each street that has a next street until
                // run-it-twice has been shown; otherwise the final state is built.
                var nextStreetProps = hand.StreetList.NextTo(currentStreetProps);
                if (nextStreetProps != null && !runItTwice)
                {
                    //строя стейт с доской
                    bool showRunIts = hand.IsRunItTwice &&
                                      hand.RunItTwice.RunItTwiceStreet == currentStreetProps.Street;
                    // On the run-it-twice street, the board state shows the base board plus both
                    // runs and is labelled river.
                    ReplayerHandState boardState = new ReplayerHandState
                    {
                        BoardCards = showRunIts
                            ? hand.RunItTwice.BaseBoard?.Cards
                            : hand.GetBoardCardsForStreet(nextStreetProps.Street),
                        Pot = nextStreetProps.Pot,
                        PotInBB = nextStreetProps.Pot / hand.PlayerPool.BigBlindAmount,
                        InitialPot = nextStreetProps.Pot,
                        InitialPotInBB = nextStreetProps.Pot / hand.PlayerPool.BigBlindAmount,
                        IsBoardDealingState = true,
                        Street = showRunIts ? Streets.River : nextStreetProps.Street,
                        LastActionInHand = action,
                        RunItTwiceBoardState = showRunIts 
                            ? new ReplayerRunItTwiceBoardState 
                                { 
                                    FirstRunCards = hand.RunItTwice.RunnedCards1,
                                    SecondRunCards = hand.RunItTwice.RunnedCards2
                                } 
                            : null
                    };
                    states.Add(boardState);
                    // Seats on the new street start with no bet and with the next street's first
                    // actor highlighted. InitialStacksizeOnStreet is reset to the current stack,
                    // which the raise handling above relies on.
                    boardState.Seats = previousState.Seats.Select(h => h.Clone().SetParenHandState(boardState)).ToList();
                    foreach (var seatState in boardState.Seats)
                    {
                        seatState.BetAmount = 0;
                        seatState.BetAmountInBB = 0;
                        seatState.IsActive = nextStreetProps.Actions.FirstOrDefault() != null &&
                                             nextStreetProps.Actions.First().Nickname == seatState.Nickname;
                        seatState.DidActionLast = false;
                        seatState.InitialStacksizeOnStreet = seatState.Stacksize;
                    }
                    previousState = boardState;
                    if (showRunIts)
                    {
                        runItTwice = true;
                    }
                }
                else
                {
                    // The final state keeps the last street and any run-it-twice cards. It shows
                    // showdown winnings in the bet slot, reveals all known cards regardless of
                    // settings and adds returned bets back to stacks.
                    ReplayerHandState finalState = new ReplayerHandState
                    {
                        BoardCards = hand.IsRunItTwice
                            ? hand.RunItTwice.BaseBoard?.Cards
                            : hand.Board?.Cards,
                        RunItTwiceBoardState = previousState.RunItTwiceBoardState,
                        InitialPot = hand.Pot,
                        InitialPotInBB = hand.Pot / hand.PlayerPool.BigBlindAmount,
                        IsFinalState = true,
                        Street = previousState.Street
                    };
                    states.Add(finalState);
                    foreach (var seatState in previousState.Seats.Select(h => h.Clone().SetParenHandState(finalState).SetDidActionLast(false)))
                    {
                        seatState.IsActive = false;
                        seatState.BetAmount = seatState.Player.PotWonAtShowdown;
                        seatState.BetAmountInBB = seatState.Player.PotWonAtShowdown /
                                                  hand.PlayerPool.BigBlindAmount;
                        seatState.IsCardsVisible = seatState.PocketCards != null;
                        seatState.IsChipsReturnedAtEnd = seatState.Player.ReturnedBet > 0;
                        seatState.AmountInWonPot = seatState.Player.PotWonAtShowdown;
                        seatState.Stacksize += seatState.Player.ReturnedBet;
                        seatState.StacksizeInBB = seatState.Stacksize / hand.PlayerPool.BigBlindAmount;
                        finalState.Seats.Add(seatState);
                    }
                    // Leaving the loop here means no states are built for later streets.
                    break;
                }
            }
            // Consecutive preflop states whose acting seat has an Undefined action type and whose
            // player's IsTurn is false collapse into the first state of the run. Each later acting
            // seat is copied into that first state at the same seat index, and the later state is
            // removed. E.g. three such states in a row leave only the first, holding all three
            // updates. The loop iterates a ToList copy, so removing from states is allowed.
            int foldedSeatsInRow = 0;
            ReplayerHandState rowStartState = null;
            foreach (var state in states.Where(h => !h.IsFirstState && !h.IsFinalState && h.Street == Streets.Preflop).ToList())
            {
                ReplayerSeatState replayerSeatState = state.Seats.First(h => h.DidActionLast);
                if (replayerSeatState.LastActionType == ActionTypes.Undefined && !replayerSeatState.Player.IsTurn)
                {
                    if (foldedSeatsInRow == 0)
                    {
                        rowStartState = state;
                    }
                    else
                    {
                        rowStartState.Seats[state.Seats.IndexOf(seatState => seatState.Nickname == replayerSeatState.Nickname)] = replayerSeatState;
                        states.Remove(state);
                    }
                    foldedSeatsInRow++;
                }
                else
                {
                    foldedSeatsInRow = 0;
                }
            }
            // Indexes are assigned after the merge so they match positions in the final list.
            for (int i = 0; i < states.Count; i++)
            {
                states[i].StateIndex = i;
            }
            //taking care so the preffered seat will be shifted
            if (nicknameOnPrefSeat != null && isPreferedPlayerInHand == false)
            {
                // Reached only with a preferred nickname and when no renumbering happened above.
                PlayerState preferedPlayer = hand.GetPlayer(nicknameOnPrefSeat);
                int tmp = ConfigRooms.Instance.GetPreferedSeatInReplayer(hand.PlayerPool.TableSize, hand.Room);
                // A configured seat of 0 leaves seats unchanged. Otherwise each seat moves by the
                // difference and wraps once. E.g. with 6 seats, configured seat 4 and the player
                // on seat 1, the shift is 3 and seat 5 becomes 8 - 6 = 2; with a shift of -3, seat
                // 1 becomes 6 - 2 = 4.
                if (tmp != 0)
                {
                    int shift = tmp - preferedPlayer.SeatNumber;
                    if (shift != 0)
                    {
                        foreach (var state in states)
                        {
                            for (int seatNumIndex = 0; seatNumIndex < state.Seats.Count; seatNumIndex++)
                            {
                                ReplayerSeatState seatState = state.Seats[seatNumIndex];
                                seatState.SeatNmb += shift;
                                if (seatState.SeatNmb >= hand.PlayerPool.TableSize)
                                {
                                    seatState.SeatNmb -= hand.PlayerPool.TableSize;
                                }
                                else if (seatState.SeatNmb < 0)
                                {
                                    seatState.SeatNmb = hand.PlayerPool.TableSize + seatState.SeatNmb;
                                }
                            }
                            // The seat list goes through Shift with the same amount as the seat
                            // numbers.
                            state.Seats.Shift(shift);
                        }
                    }
                }
            }
            return states;
        }

        /// <summary>
        /// Builds the equity request from the hand's game, the given board, 20000 trials and each
        /// seat's nickname and pocket cards in list order.
        /// </summary>
        public static CalcEquityResult CalcEquity(HandRecord hand, IEnumerable<ReplayerSeatState> seatStates, List<Card> boardCards) => CalcEquityHelper.CalcEquity(new CalcEquityPars
        {
            PokerGame = hand.PokerGame,
            BoardCards = boardCards,
            Trials = 20000,
            PlayerPars = seatStates.ToList(h => new CalcEquityPlayerPars
            {
                Nickname = h.Nickname,
                Pockets = h.PocketCards.Cards
            })
        });
    }
}
