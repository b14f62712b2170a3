/*
 * Converts between the combined FilterActionTypes enum and the pair of a poker ActionTypes plus a
 * flag telling whether the player or the villain acts. GetType builds the combined value, and
 * GetActionType and IsPlayersAction split it back. So GetType(x.GetActionType(),
 * x.IsPlayersAction()) returns x for each of the ten listed values.
 */
using System;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
    public static class FilterActionTypesHelper
    {
        /// <summary>
        /// Example: (Raise, true) gives PlayerRaises and (Raise, false) gives VillainRaises. Any
        /// ActionTypes other than Bet, Call, Raise, Fold and Check falls through both switches and
        /// throws NotImplementedException.
        /// </summary>
        public static FilterActionTypes GetType(ActionTypes actionType, bool isPlayersAction)
        {
            if (isPlayersAction)
            {
                switch (actionType)
                {
                    case ActionTypes.Bet:
                        return FilterActionTypes.PlayerBets;
                    case ActionTypes.Call:
                        return FilterActionTypes.PlayerCalls;
                    case ActionTypes.Raise:
                        return FilterActionTypes.PlayerRaises;
                    case ActionTypes.Fold:
                        return FilterActionTypes.PlayerFolds;
                    case ActionTypes.Check:
                        return FilterActionTypes.PlayerChecks;
                }
            }
            else
            {
                switch (actionType)
                {
                    case ActionTypes.Bet:
                        return FilterActionTypes.VillainBets;
                    case ActionTypes.Call:
                        return FilterActionTypes.VillainCalls;
                    case ActionTypes.Raise:
                        return FilterActionTypes.VillainRaises;
                    case ActionTypes.Fold:
                        return FilterActionTypes.VillainFolds;
                    case ActionTypes.Check:
                        return FilterActionTypes.VillainChecks;
                }
            }

            throw new NotImplementedException();
        }

        public static ActionTypes GetActionType(this FilterActionTypes filterActionType)
        {
            // The player and villain variants share a case, which drops who acts; IsPlayersAction
            // recovers that half.
            switch (filterActionType)
            {
                case FilterActionTypes.PlayerBets:
                case FilterActionTypes.VillainBets:
                    return ActionTypes.Bet;
                case FilterActionTypes.PlayerCalls:
                case FilterActionTypes.VillainCalls:
                    return ActionTypes.Call;
                case FilterActionTypes.PlayerChecks:
                case FilterActionTypes.VillainChecks:
                    return ActionTypes.Check;
                case FilterActionTypes.PlayerRaises:
                case FilterActionTypes.VillainRaises:
                    return ActionTypes.Raise;
                case FilterActionTypes.PlayerFolds:
                case FilterActionTypes.VillainFolds:
                    return ActionTypes.Fold;
            }

            throw new NotImplementedException();
        }

        public static bool IsPlayersAction(this FilterActionTypes filterActionType)
        {
            // Only the five Player values return true; every other value returns false, villain or
            // not.
            return filterActionType == FilterActionTypes.PlayerBets ||
                    filterActionType == FilterActionTypes.PlayerCalls ||
                    filterActionType == FilterActionTypes.PlayerFolds ||
                    filterActionType == FilterActionTypes.PlayerRaises ||
                    filterActionType == FilterActionTypes.PlayerChecks;
        }
    }
}
