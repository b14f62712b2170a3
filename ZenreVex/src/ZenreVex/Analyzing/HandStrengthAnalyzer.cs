/*
 * Evaluates each player's pocket cards against the board once, then tests filter expressions
 * against those results. A HandStrengthProxy holds expression text plus named cells, and each cell
 * carries per-street hand-value masks and board masks, where a zero mask leaves that street
 * unconstrained. HitCase rewrites every cell name in the text to True or False and passes the text
 * to HandStrengthExpressionHelper. Compare does this twice, giving Case, a strict match, and Opp,
 * a looser match that also holds whenever Case does.
 */
using ZenreVex.Model;
using ZenreVex.Parsing;
using h2ncoreNet;
using dalbeRel;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Analyzing
{
    public class HandStrengthAnalyzer
    {
        /// <summary>
        /// Keyed by nickname and left empty when there is no board, so lookups then miss; a
        /// repeated nickname makes Add throw.
        /// </summary>
        readonly Dictionary<string, RelevantHandStrength> players;

        public HandStrengthAnalyzer(List<PlayerState> players, IList<Card> boardCards, PokerGames pokerGame)
        {
            this.players = new Dictionary<string, RelevantHandStrength>();

            // A null or empty board skips evaluation, because the null-conditional comparison is
            // then false.
            if (boardCards?.Count > 0)
            {
                foreach (var player_ in players)
                    this.players.Add(player_.Nickname, RelevantHandHelper.EvaluateRelevantHandStrength((IList<Card>)player_.PocketCards?.Cards, boardCards, pokerGame));
            }
        }

        public CaseOpp CheckHandForFilter(HandStrengthProxy hsProxy, string nickname)
        {
            // The indexer throws KeyNotFoundException for an unevaluated nickname, whereas
            // HitsCase treats that case as a match.
            return Compare(hsProxy, players[nickname]);
        }

        public bool HitsCase(HandStrengthProxy hsProxy, string nickname)
        {
            // A player with no evaluated hand passes the filter, whether or not its expression
            // is empty.
            if (!this.players.TryGetValue(nickname, out var players))
                return true;

            return HitCase(hsProxy, players);
        }

        public static CaseOpp Compare(HandStrengthProxy hsProxy, RelevantHandStrength relevantHandMask)
        {
            var evaluatedCaseCondition = hsProxy.Exression;
            var evaluatedOppCondition = hsProxy.Exression;

            foreach (var cell in hsProxy.Cells)
            {
                var res = Compare(cell.Value, relevantHandMask);

                evaluatedCaseCondition = evaluatedCaseCondition.Replace(cell.Key, res.Case.ToString());

                // When a cell needs a board hit, appears negated in the text and has a true Opp,
                // the whole "!key" becomes False; every other cell just has its name replaced.
                if (cell.Value.RequiresBoardHit && evaluatedOppCondition.Contains($"!{cell.Key}") && res.Opp)
                {
                    evaluatedOppCondition = evaluatedOppCondition.Replace($"!{cell.Key}", bool.FalseString);
                }
                else
                {
                    evaluatedOppCondition = evaluatedOppCondition.Replace(cell.Key, res.Opp.ToString());
                }
            }

            // A negated cell that became True is read as True, not False: "A && !B" with both Opp
            // true becomes "True && !True", then "True && True".
            evaluatedOppCondition = evaluatedOppCondition.Replace("!True", bool.TrueString);

            var caseRes = HandStrengthExpressionHelper.Evaluate(evaluatedCaseCondition);

            // Opp is true whenever Case is, and the second text is then not evaluated.
            var oppRes = caseRes || HandStrengthExpressionHelper.Evaluate(evaluatedOppCondition);

            return new CaseOpp(){ Case = caseRes, Opp = oppRes };
        }

        public static bool HitCase(HandStrengthProxy hsProxy, RelevantHandStrength relevantHandMask)
        {
            var evaluatedCondition = hsProxy.Exression;

            // A null or empty expression matches every hand, and a single-cell expression is
            // answered directly without rewriting any text.
            if (string.IsNullOrEmpty(evaluatedCondition))
                return true;
            if (hsProxy.IsSingleCellExpression)
                return HitCase(hsProxy.Cells.First().Value, relevantHandMask);

            foreach (var cell in hsProxy.Cells)
                evaluatedCondition = evaluatedCondition.Replace(cell.Key, HitCase(cell.Value, relevantHandMask).ToString());

            return HandStrengthExpressionHelper.Evaluate(evaluatedCondition);
        }

        public static bool HitCase(HandStrengthCardCell filterCellMask, RelevantHandStrength relevantHandMask)
        {
            // A street passes if its mask is zero or shares a bit with the hand value: mask 0b0110
            // passes with value 0b0100 and fails with 0b1000. All three streets must pass before
            // the board check.
            if (filterCellMask.FlopRelevantHandValueMask == 0 || (relevantHandMask.FlopHandValue & filterCellMask.FlopRelevantHandValueMask) != 0)
                if (filterCellMask.TurnRelevantHandValueMask == 0 || (relevantHandMask.TurnHandValue & filterCellMask.TurnRelevantHandValueMask) != 0)
                    if (filterCellMask.RiverRelevantHandValueMask == 0 || (relevantHandMask.RiverHandValue & filterCellMask.RiverRelevantHandValueMask) != 0)
                        return CompareBoard(filterCellMask, relevantHandMask);

            return false;
        }

        public static CaseOpp Compare(HandStrengthCardCell filterCellMask, RelevantHandStrength relevantHandMask)
        {
            var case1 = (filterCellMask.FlopRelevantHandValueMask == 0 || (relevantHandMask.FlopHandValue & filterCellMask.FlopRelevantHandValueMask) != 0);
            case1 = case1 && (filterCellMask.TurnRelevantHandValueMask == 0 || (relevantHandMask.TurnHandValue & filterCellMask.TurnRelevantHandValueMask) != 0);
            case1 = case1 && (filterCellMask.RiverRelevantHandValueMask == 0 || (relevantHandMask.RiverHandValue & filterCellMask.RiverRelevantHandValueMask) != 0);
            case1 = case1 && CompareBoard(filterCellMask, relevantHandMask);

            // The loose match ignores the hand masks when none is set or when the player has any
            // flop hand value, which leaves only the board masks to decide.
            var case2 = ((filterCellMask.FlopRelevantHandValueMask == 0 && filterCellMask.TurnRelevantHandValueMask == 0 && filterCellMask.RiverRelevantHandValueMask == 0) || relevantHandMask.FlopHandValue != 0);
            case2 = case2 && CompareBoard(filterCellMask, relevantHandMask);

            return new CaseOpp(){ Case = case1, Opp = case1 || case2 };
        }

        public static bool CompareBoard(HandStrengthCardCell filterCellMask, RelevantHandStrength relevantHandMask)
        {
            // A zero board mask accepts any board; otherwise the board value must share a bit with
            // the mask, on each of the three streets.
            if ((relevantHandMask.FlopBoard & filterCellMask.FlopBoardMask) != 0 || filterCellMask.FlopBoardMask == 0)
                if ((relevantHandMask.TurnBoard  & filterCellMask.TurnBoardMask) != 0 || filterCellMask.TurnBoardMask == 0)
                    if ((relevantHandMask.RiverBoard & filterCellMask.RiverBoardMask) != 0 || filterCellMask.RiverBoardMask == 0)
                        return true;
            return false;
        }
    }
}
