/*
 * Extension methods that convert poker actions between the ActionTypes enum, several text forms
 * and the ActionType enum, and that sort actions into groups. The grouping code treats Bet with
 * Check as one group and Fold with Call and Raise as the other. Most switches cover only the five
 * members Fold, Check, Bet, Raise and Call, and throw ArgumentException or NotImplementedException
 * for any other value. The text parser ToActionType instead returns null for input it does not
 * recognise.
 */
using System;
using System.Collections.Generic;
using JalriVo;

namespace ZenreVex.Poker
{
    public static class ActionTypesExtensions
    {
        /// <summary>
        /// Returns the other members of the action's group, leaving out the action itself; for
        /// example, Call gives [Fold, Raise] and Bet gives [Check]. A new list is built on every
        /// call, so callers can change it freely. Values outside the five members throw an
        /// ArgumentException with no message.
        /// </summary>
        public static List<ActionTypes> GetAnalogActionTypes(this ActionTypes action)
        {
            switch (action)
            {
                case ActionTypes.Bet:
                    return new List<ActionTypes>() { ActionTypes.Check };
                case ActionTypes.Check:
                    return new List<ActionTypes>() { ActionTypes.Bet };
                case ActionTypes.Call:
                    return new List<ActionTypes>() { ActionTypes.Fold, ActionTypes.Raise };
                case ActionTypes.Fold:
                    return new List<ActionTypes>() { ActionTypes.Call, ActionTypes.Raise };
                case ActionTypes.Raise:
                    return new List<ActionTypes>() { ActionTypes.Fold, ActionTypes.Call };
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// True when both actions are in the same group, and also when they are equal, which
        /// differs from GetAnalogActionTypes. For example, Raise against Call is true and Raise
        /// against Check is false. Only the first argument is checked: if it is not one of the five
        /// members, ArgumentException "wrong action" is thrown, while the second argument is only
        /// compared.
        /// </summary>
        public static bool IsAnalogueTo(this ActionTypes action, ActionTypes action1)
        {
            switch (action)
            {
                case ActionTypes.Bet:
                    return action1 == ActionTypes.Bet || action1 == ActionTypes.Check;
                case ActionTypes.Check:
                    return action1 == ActionTypes.Bet || action1 == ActionTypes.Check;
                case ActionTypes.Call:
                    return action1 == ActionTypes.Fold || action1 == ActionTypes.Call || action1 == ActionTypes.Raise;
                case ActionTypes.Fold:
                    return action1 == ActionTypes.Fold || action1 == ActionTypes.Call || action1 == ActionTypes.Raise;
                case ActionTypes.Raise:
                    return action1 == ActionTypes.Fold || action1 == ActionTypes.Call || action1 == ActionTypes.Raise;
            }

            throw new ArgumentException("wrong action");
        }

        /// <summary>
        /// Appends "s" to the capitalized name, so Raise gives "Raises". It throws in the same
        /// cases as ToLongAbbr.
        /// </summary>
        public static string ToLongAbbrWithS(this ActionTypes type)
        {
            return ToLongAbbr(type) + "s";
        }

        /// <summary>
        /// Capitalized name with the same spelling as the enum member. ToShorActionAbbr accepts
        /// exactly these strings.
        /// </summary>
        public static string ToLongAbbr(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return "Fold";
                case ActionTypes.Check:
                    return "Check";
                case ActionTypes.Bet:
                    return "Bet";
                case ActionTypes.Raise:
                    return "Raise";
                case ActionTypes.Call:
                    return "Call";
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Lowercase third-person forms such as "folds" and "raises". ToActionType parses all of
        /// them back.
        /// </summary>
        public static string ToLongAbbrLowCaseS(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return "folds";
                case ActionTypes.Check:
                    return "checks";
                case ActionTypes.Bet:
                    return "bets";
                case ActionTypes.Raise:
                    return "raises";
                case ActionTypes.Call:
                    return "calls";
            }

            throw new ArgumentException();
        }
        public static string ToLongAbbrLowCase(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return "fold";
                case ActionTypes.Check:
                    return "check";
                case ActionTypes.Bet:
                    return "bet";
                case ActionTypes.Raise:
                    return "raise";
                case ActionTypes.Call:
                    return "call";
            }

            throw new ArgumentException();
        }
        /// <summary>
        /// One-letter codes. Check uses "X" because "C" is already taken by Call.
        /// </summary>
        public static string ToShortAbr(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return "F";
                case ActionTypes.Check:
                    return "X";
                case ActionTypes.Bet:
                    return "B";
                case ActionTypes.Raise:
                    return "R";
                case ActionTypes.Call:
                    return "C";
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Gives the same letters as ToShortAbr, but starts from the capitalized name. Only exact
        /// capitalized names match, so "call" or "CALL" throws an ArgumentException that carries
        /// the input.
        /// </summary>
        public static string ToShorActionAbbr(this string actionStr)
        {
            switch (actionStr)
            {
                case "Call":
                    return "C";
                case "Raise":
                    return "R";
                case "Check":
                    return "X";
                case "Bet":
                    return "B";
                case "Fold":
                    return "F";
                default:
                    throw new ArgumentException(actionStr);
            }
        }

        /// <summary>
        /// Accepts the singular or plural name, in lower case or capitalized. Any other spelling,
        /// such as "CALL", and null both return null instead of throwing.
        /// </summary>
        public static ActionTypes? ToActionType(this string actionStr)
        {
            switch (actionStr)
            {
                case "call":
                case "calls":
                case "Call":
                case "Calls":
                    return ActionTypes.Call;
                case "raise":
                case "raises":
                case "Raise":
                case "Raises":
                    return ActionTypes.Raise;
                case "check":
                case "checks":
                case "Check":
                case "Checks":
                // A trailing carriage return is accepted only for check and fold; "calls\r",
                // "bets\r" and "raises\r" return null.
                case "check\r":
                case "checks\r":
                case "Check\r":
                case "Checks\r":
                    return ActionTypes.Check;
                case "bet":
                case "bets":
                case "Bet":
                case "Bets":
                    return ActionTypes.Bet;
                case "fold":
                case "folds":
                case "Fold":
                case "Folds":
                case "fold\r":
                case "folds\r":
                case "Fold\r":
                case "Folds\r":
                    return ActionTypes.Fold;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps onto the ActionType enum: a preflop raise is a raise and leaving the table a fold; any
        /// other member throws NotImplementedException.
        /// </summary>
        public static ActionTypes ToActionTypes(this ActionType type)
        {
            switch (type)
            {
                case ActionType.Fold:
                    return ActionTypes.Fold;
                case ActionType.Call:
                    return ActionTypes.Call;
                case ActionType.Bet:
                    return ActionTypes.Bet;
                case ActionType.Check:
                    return ActionTypes.Check;
                case ActionType.Raise:
                case ActionType.PreFlopRaise:
                    return ActionTypes.Raise;
                case ActionType.LeftTable:
                    return ActionTypes.Fold;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Reverse of ToActionTypes. Raise always maps to ActionType.Raise and Fold to
        /// ActionType.Fold, so a round trip turns PreflopRaise into Raise and LeftTable into Fold.
        /// </summary>
        public static ActionType ToActionType(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return ActionType.Fold;
                case ActionTypes.Call:
                    return ActionType.Call;
                case ActionTypes.Bet:
                    return ActionType.Bet;
                case ActionTypes.Check:
                    return ActionType.Check;
                case ActionTypes.Raise:
                    return ActionType.Raise;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// True for the Fold/Call/Raise group that IsAnalogueTo also uses, and false for Bet, Check
        /// and any other value. Unlike IsAnalogueTo, it never throws.
        /// </summary>
        public static bool IsRaiseGroup(this ActionTypes type) 
        {
            switch (type)
            {
                case ActionTypes.Fold:
                case ActionTypes.Call:
                case ActionTypes.Raise:
                    return true;
                default:
                    return false;
            }
        }
        
        public static bool IsFoldOrCheck(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                case ActionTypes.Check:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only for Check and Call; Bet, Raise and Fold give false.
        /// </summary>
        public static bool CanBeLastWinningActionInHand(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Check:
                case ActionTypes.Call:
                    return true;
                default:
                    return false;
            }
        }
        
    }
}
