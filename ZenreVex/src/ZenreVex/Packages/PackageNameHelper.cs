/*
 * Reads and rewrites stat names of the form "Name [p1; p2]", where the text between the first "["
 * and the next "]" holds parameters separated by semicolons. Most setters take one path:
 * GetParameters splits the list, the old parameter of the same kind is removed, the new one is
 * added, and ReplaceParameters rebuilds the bracket through SetParameters, which sorts with
 * StatParameterPriorityComparer. Other helpers edit the name part in front of the bracket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Packages
{
    public class PackageNameHelper
    {
        /// <summary>
        /// Compared against the given flags so that a side covering all positions can be left out
        /// of the name.
        /// </summary>
        private const Positions AllPositions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 |
                                               Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO |
                                               Positions.BTN | Positions.SB | Positions.BB;

        public static string SetPositions(Positions playerPositions, string statName)
        {
            var pars = GetParameters(statName);
            pars.Remove(IsPositionParameter);
            // Inserting at the front does not fix the final place, because SetParameters sorts
            // again and the comparer puts position parameters after all others.
            pars.Insert(0, playerPositions.ToStringRepresentation());
            return ReplaceParameters(statName, pars);
        }

        public static string SetPositionsVsPositions(Positions playerPositions, Positions villainPositions,
            string statName)
        {
            // With one side at all positions only the other side is written, so BTN against all
            // villains goes through SetPositions alone. All positions on both sides has no form
            // and throws.
            if (villainPositions == AllPositions && playerPositions == AllPositions)
                throw new InvalidOperationException("Can't build stat name for all vs all positions");

            if (villainPositions == AllPositions)
                return SetPositions(playerPositions, statName);

            if (playerPositions == AllPositions)
                return SetVsPositions(villainPositions, statName);

            var pars = GetParameters(statName);
            pars.Remove(IsPositionParameter);
            pars.Insert(0, playerPositions.ToStringRepresentation() + " vs " + villainPositions.ToStringRepresentation());
            return ReplaceParameters(statName, pars);
        }

        public static string SetVsPositions(Positions villainPositions, string statName)
        {
            var pars = GetParameters(statName);
            pars.Remove(IsPositionParameter);
            pars.Insert(0, "vs " + villainPositions.ToStringRepresentation());
            return ReplaceParameters(statName, pars);
        }

        public static string SetBetSizingInBB(double left, double right, string statName)
        {
            var pars = GetParameters(statName);
            pars.Remove(IsBetSizingParameter);
            // Left 2 with right infinite gives "2bb+", and left 2 with right 5 gives "2-5bb".
            // IsBetSizingParameter later finds the parameter by its bb text.
            var parameter = $"{left}";
            if (double.IsPositiveInfinity(right))
                parameter += "bb+";
            else
                parameter = parameter + "-" + right + "bb";
            pars.Add(parameter);

            return ReplaceParameters(statName, pars);
        }

        public static bool ContainsParameters(string statName)
        {
            return statName.Contains("[");
        }

        public static bool ContainsPosition(string statName)
        {
            return GetParameters(statName).Any(IsPositionParameter);
        }

        public static bool IsPositionParameter(string parameter)
        {
            // Matches by substring on every enum name, so combined texts such as "BTN vs CO" also
            // count. Contains is case-sensitive, so the lower-case "bb" in bet sizes does not
            // match BB.
            return EnumHelper.GetValues<Positions>().Any(h => parameter.Contains(h.ToString()));
        }

        public static bool IsBetSizingParameter(string parameter)
        {
            return parameter.Contains("bb");
        }

        public static List<string> GetParameters(string statName)
        {
            string parametersString = GetParametersString(statName);
            // When GetParametersString returns null the result is an empty list rather than null,
            // so callers can add to it directly.
            return parametersString?.Split(';').Select(h => h.Trim()).ToList() ?? new List<string>();
        }

        public static string GetParametersString(string statName)
        {
            return statName.BetweenFirstAndNext("[", "]")?.Trim();
        }

        public static string RemoveParameters(string statName)
        {
            if (!ContainsParameters(statName))
                return statName;

            int from = statName.IndexOf('[');
            int to = statName.IndexOf(']');
            // Cuts from the first "[" through the first "]", so "VPIP [BTN; IP]" becomes "VPIP".
            return statName.Remove(from, to - from + 1).Trim();
        }

        public static string SetParameters(string statName, IEnumerable<string> parameters)
        {
            var pars = parameters.ToList();

            // An empty list returns the name as given, so no empty brackets are written.
            if (!pars.Any())
                return statName;

            // A parameter the comparer does not know makes this sort throw.
            pars.Sort(new StatParameterPriorityComparer());

            return statName + " [" + pars.AggregateToStr("; ").Trim() + "]";
        }

        public static string ReplaceParameters(string statName, IEnumerable<string> parameters)
        {
            return SetParameters(RemoveParameters(statName), parameters);
        }

        public static string ReplaceParameters(string statName, string parameters)
        {
            // Unlike the list overload this neither sorts nor skips empty input, so an empty
            // string still yields " []".
            return RemoveParameters(statName).Trim() + " [" + parameters + "]";
        }

        public static string AddParameter(string statName, string parameter)
        {
            var pars = GetParameters(statName);
            pars.Add(parameter);
            statName = RemoveParameters(statName);
            return SetParameters(statName, pars);
        }

        public static string AddSuffix(string statName, string suffix)
        {
            if (statName == null)
                return suffix;

            // The suffix goes before the bracket, so "VPIP [BTN]" with "X" becomes "VPIPX [BTN]".
            // A null name returns the suffix alone.
            int parametersIndex = statName.IndexOf(" [", StringComparison.Ordinal);
            if (parametersIndex != -1)
                return statName.Insert(parametersIndex, suffix);

            return statName + suffix;
        }

        public static string AddAction(string statName, ActionTypes action)
        {
            var suffixes = EnumHelper.GetValues<ActionTypes>().Select(h => h.ToString()).Union(new List<string>() { "Limp", "Donk", "CBet" });

            // When the name part already ends with an action name, or with Limp, Donk or CBet, a
            // hyphen separates the new action. For example, "Flop CBet" becomes "Flop CBet-"
            // followed by the action name.
            if (statName != null && suffixes.Any(h => RemoveParameters(statName).Trim().EndsWith(h.ToString())))
                return AddSuffix(statName, "-" + action.ToString());

            return AddSuffix(statName, action.ToString());
        }

        public static string AddStreet(string statName)
        {
            // A name part that already ends in a separator only gets a space. Otherwise "VPIP"
            // becomes "VPIP: " and "Flop: Bet" becomes "Flop: Bet | ". The colon test reads the
            // whole name, parameters included.
            if (RemoveParameters(statName).Trim().EndsWith("|") ||
                RemoveParameters(statName).Trim().EndsWith(":"))
                return AddSuffix(statName, " ");

            return AddSuffix(statName, statName.Contains(":") ? " | " : ": ");
        }

        public static string RemoveDuplicatePars(string statName)
        {
            return ReplaceParameters(statName, GetParameters(statName).Distinct());
        }

        public static string SortParameters(string statName)
        {
            if (string.IsNullOrEmpty(statName))
                throw new ArgumentException($"Value cannot be null or empty.", nameof(statName));

            // The descending order is not kept, because ReplaceParameters sorts again in
            // SetParameters and the result ends up in the comparer's ascending order.
            var pars = GetParameters(statName)?.OrderByDescending(h => h, new StatParameterPriorityComparer())
                .ToList();
            if (pars != null && pars.Count > 0)
                return ReplaceParameters(statName, pars);

            return statName;
        }

        public static string AddSpaceAfter(string str, string statName)
        {
            // Collapsing double spaces stops text that already had a space from gaining a second
            // one, so ":" in both "A:B" and "A: B" gives "A: B".
            return statName.Replace(str, str + " ").Replace("  ", " ");
        }
    }
}
