using System;
using System.Collections.Generic;
using System.Linq;
using JalriVo;
using JalriVo.LiveActions;

namespace ActionFiltering
{
    /// <summary>
    /// Completes live actions that arrive without what the hand history needs: the all-in flag
    /// (the player has nothing left behind) and, for a raise, how much it adds over the highest bet
    /// before it. Values already set are kept, so a hand can be processed again as it grows.
    /// Amounts are as in the hand history: a raise gives the street total it raises to, a bet or
    /// call the chips it adds.
    /// </summary>
    public class LiveActionPostProcessor : ILiveActionPostProcessor
    {
        public LiveHandActions Process(LiveHandActions liveActions)
        {
            if (liveActions?.StartHandLive == null)
            {
                return liveActions;
            }

            StartHandLive start = liveActions.StartHandLive;
            var behind = new Dictionary<int, double>();
            var street = new Dictionary<int, double>();
            foreach (PlayerSeatInfoLive seat in start.Seats)
            {
                double posted = seat.PostedStraddle ? start.Straddle
                    : seat.PostedBigBlind || seat.PostedBigBlindOutOfQueue ? start.BBAmount
                    : seat.PostedSmallBlind || seat.PostedSmallBlindOutOfQueue ? start.SBAmount
                    : 0;
                posted = Math.Min(posted, Math.Max(0, seat.Stacksize - start.Ante));
                street[seat.SeatNmb] = posted;
                behind[seat.SeatNmb] = seat.Stacksize - start.Ante - posted;
            }

            foreach (ILiveAction action in liveActions.Actions)
            {
                if (action is DealLive)
                {
                    foreach (int seatNmb in street.Keys.ToList())
                    {
                        street[seatNmb] = 0;
                    }
                    continue;
                }

                if (!(action is ActionLive actionLive) || !street.ContainsKey(actionLive.SeatNmb))
                {
                    continue;
                }

                double max = street.Values.DefaultIfEmpty(0).Max();
                double before = street[actionLive.SeatNmb];
                double amount = actionLive.Amount ?? 0;
                switch (actionLive.Type)
                {
                    case ActionType.Raise:
                        if (actionLive.RaiseAmountDifference == null)
                        {
                            actionLive.RaiseAmountDifference = amount - max;
                        }
                        street[actionLive.SeatNmb] = amount;
                        behind[actionLive.SeatNmb] -= amount - before;
                        break;
                    case ActionType.Bet:
                    case ActionType.Call:
                        street[actionLive.SeatNmb] = before + amount;
                        behind[actionLive.SeatNmb] -= amount;
                        break;
                }

                if (actionLive.IsAllin == null)
                {
                    actionLive.IsAllin = actionLive.Type != ActionType.Fold && actionLive.Type != ActionType.Check && behind[actionLive.SeatNmb] <= 1e-6;
                }
            }

            return liveActions;
        }
    }
}
