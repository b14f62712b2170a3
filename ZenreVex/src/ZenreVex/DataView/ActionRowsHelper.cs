using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The action rows of the report filter: one letter per action of the player on a street
    /// (B bet, R raise, C call, X check, F fold).
    /// </summary>
    public static class ActionRowsHelper
    {
        public static IEnumerable<PreflopActionRows> AvailablePreflopRowsExceptNone =>
            Enum.GetValues(typeof(PreflopActionRows)).Cast<PreflopActionRows>().Where(h => h != PreflopActionRows.None);

        public static IEnumerable<PostflopActionRows> AvailablePostflopRowsExceptNone =>
            Enum.GetValues(typeof(PostflopActionRows)).Cast<PostflopActionRows>().Where(h => h != PostflopActionRows.None);

        /// <summary>True when the player's line on the street begins with the row, e.g. RC begins with R.</summary>
        public static bool StartsWith(PreflopActionRows line, PreflopActionRows row) =>
            line != PreflopActionRows.None && line.ToString().StartsWith(row.ToString(), StringComparison.Ordinal);

        public static bool StartsWith(PostflopActionRows line, PostflopActionRows row) =>
            line != PostflopActionRows.None && line.ToString().StartsWith(row.ToString(), StringComparison.Ordinal);

        public static IEnumerable<ActionTypes> ActionStampToActionTypes(string stamp) =>
            stamp.Select(ToActionType);

        /// <summary>"RC" gives "Raise Call".</summary>
        public static string ActionStampToFullActionsString(string stamp) =>
            string.Join(" ", ActionStampToActionTypes(stamp).Select(h => h.ToString()));

        private static ActionTypes ToActionType(char letter)
        {
            switch (letter)
            {
                case 'B': return ActionTypes.Bet;
                case 'R': return ActionTypes.Raise;
                case 'C': return ActionTypes.Call;
                case 'X': return ActionTypes.Check;
                case 'F': return ActionTypes.Fold;
                default: throw new ArgumentOutOfRangeException(nameof(letter), letter, null);
            }
        }
    }
}
