/*
 * Tracks the changing state of a live hand on top of its fixed StartHandLive: per-nickname seat
 * states for the current street, the folded players for the whole hand, and the seat that acted
 * last. Callers report street changes through HandleStreetChanged and actions through
 * HandlePlayersActionChanged, and they compare incoming data with IsStreetChanged and
 * IsLastActionChanged. NextPlayersToAct gives the turn order, sorting seats relative to the
 * straddle, big blind or dealer seat.
 */
using JalriVo.Common;
using dalbeRel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalriVo
{
    public class LiveDynamicHandState
    {
        public Dictionary<string, LiveDynamicSeatState> SeatStates = new Dictionary<string, LiveDynamicSeatState>();
        /// <summary>
        /// Folds are also kept here because HandleStreetChanged clears each seat's
        /// LastActionOnStreet, which would otherwise lose the fold.
        /// </summary>
        public HashSet<string> FoldedPlayers = new HashSet<string>();

        public Streets Street;
        public int? LastActedSeatNmbOnStreet;
        public StartHandLive InitialState { get; }

        public bool HasAnyAction
        {
            get
            {
                // On preflop this is true only once some seat has a recorded action; on any later
                // street it is always true.
                if (this.Street == Streets.Preflop)
                {
                    return this.SeatStates.Values.Any(x => x.LastActionOnStreet != null);
                }

                return true;
            }
        }

        public LiveDynamicHandState(StartHandLive initialState)
        {
            this.InitialState = initialState;
            foreach (var player in initialState.Seats)
            {
                // Dictionary.Add throws on a duplicate nickname among the initial seats.
                this.SeatStates.Add(player.Nickname, new LiveDynamicSeatState { Nickname = player.Nickname, SeatNmb = player.SeatNmb });
            }
        }

        public bool IsStreetChanged(Streets currentStreet)
        {
            return this.Street != currentStreet;
        }

        public bool IsLastActionChanged(string nickname, ActionType currentAction, double betAmount)
        {
            if (this.SeatStates.TryGetValue(nickname, out var state))
            {
                // Bet amounts are compared within 0.0001, and an unknown nickname counts as
                // changed.
                return currentAction != state.LastActionOnStreet || !betAmount.IsEqual(state.BetAmount, 0.0001);
            }

            return true;
        }

        public bool IsPlayerFolded(string nickname)
        {
            return this.FoldedPlayers.Contains(nickname);
        }

        public int GetSeatNmb(string nickname)
        {
            return (this.InitialState.Seats.FirstOrDefault(x => x.Nickname == nickname) ?? throw new InvalidOperationException("Player with nickname \"" + nickname + "\" not found.")).SeatNmb;
        }

        public IEnumerable<string> NextPlayersToAct()
        {
            var seatStates = this.SeatStates.Values.Where(x =>
            {
                // Folded players are dropped, except the last actor, who is kept so its position
                // can still serve as the starting point below.
                if (this.IsPlayerFolded(x.Nickname))
                {
                    return x.SeatNmb == this.LastActedSeatNmbOnStreet;
                }
                else
                {
                    return true;
                }
            }).ToList();

            // InitialState needs a dealer and a big blind poster, plus a straddle poster when a
            // straddle is set; otherwise the lookups throw InvalidOperationException.
            return NextPlayersToAct(this.LastActedSeatNmbOnStreet, seatStates, this.Street, this.InitialState.GetDealerSeatNmb(), this.InitialState.GetBigBlindSeatNmb(), this.InitialState.TableSize, hasStraddle: this.InitialState.HasStraddle, straddleSeatNmb: this.InitialState.HasStraddle ? this.InitialState.GetStraddlePoster().SeatNmb : 0);
        }

        public static IEnumerable<string> NextPlayersToAct(int? lastActedSeatNmb, List<LiveDynamicSeatState> seatStates, Streets street, int dealerSeatNmb, int bbSeatNmb, int tableSize, bool hasStraddle, int straddleSeatNmb)
        {
            // On preflop the order is counted from the straddle poster or the big blind; on later
            // streets it is counted from the dealer.
            seatStates.Sort(new DynamicSeatSorterByDistance(street == Streets.Preflop ? (hasStraddle ? straddleSeatNmb : bbSeatNmb) : dealerSeatNmb, tableSize));

            // The start index is that of the last actor on the street, or -1 when nobody has acted
            // yet.
            foreach (var seatState in seatStates.RoundEnumerateNext(lastActedSeatNmb.HasValue ? seatStates.IndexOf(x => x.SeatNmb == lastActedSeatNmb.Value) : -1))
            {
                yield return seatState.Nickname;
            }
        }

        public void HandlePlayersFold(string nickname)
        {
            this.FoldedPlayers.Add(nickname);
        }

        public void HandleStreetChanged(Streets newStreet)
        {
            this.Street = newStreet;

            foreach (var playerState in this.SeatStates.Values)
            {
                // Bets and last actions belong to one street, so both are cleared here while
                // FoldedPlayers is kept.
                playerState.BetAmount = 0;
                playerState.LastActionOnStreet = null;
            }
            this.LastActedSeatNmbOnStreet = null;
        }

        public void HandlePlayersActionChanged(string nickname, ActionType action, double betAmount, int seatNmb)
        {
            if (!this.SeatStates.TryGetValue(nickname, out var state))
            {
                throw new InvalidOperationException($"LiveDynamicSeatState #{seatNmb} not found in LiveDynamicHandState");
            }

            state.LastActionOnStreet = action;
            state.BetAmount = betAmount;
            // Seat number and nickname are overwritten from the arguments, so the caller's values
            // replace those set by the constructor.
            state.SeatNmb = seatNmb;
            state.Nickname = nickname;

            this.LastActedSeatNmbOnStreet = seatNmb;

            if (action == ActionType.Fold)
            {
                this.HandlePlayersFold(nickname);
            }
        }

        public void UpdateHero(int herosSeatNmb, string herosCards)
        {
            // Marks the hero on InitialState's own seat entry; GetPlayer throws when no seat has
            // that number.
            var player = this.InitialState.GetPlayer(herosSeatNmb);
            player.IsHero = true;
            player.PocketCards = herosCards;
        }
    }
}
