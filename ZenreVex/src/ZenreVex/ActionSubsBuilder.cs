using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.ParseAndProcess;
using HandModels;
using dalbeRel;
using ActionTypeFull = ZenreVex.Poker.ActionTypes;

// ReSharper disable once CheckNamespace
namespace ZenreVex
{
    /// <summary>
    /// Splits each street's actions into subsections keyed by the string of their short action
    /// abbreviations.
    /// </summary>
    public class ActionSubsBuilder
    {
        public static Dictionary<Streets, Dictionary<string, List<List<ActionInHand>>>> BuildSubs(List<StreetSnapshot> streetDatas)
        {
            // ключ - улица, значение - словарь, где ключем является строка, составляющая паттерн экшенов, а значением - список всех подсекций на этой улицe, которые вписываются в данный паттерн
            var result = new Dictionary<Streets, Dictionary<string, List<List<ActionInHand>>>>();

            foreach (var streetData in streetDatas)
            {
                var street = streetData.Street;
                var actions = streetData.Actions;
                var subs = new Dictionary<string, List<List<ActionInHand>>>();
                // Add throws if two snapshots share a street, so each street must appear once.
                result.Add(street, subs);

                // Only non-fold actions form the regular subsections; folds are added around them
                // below.
                var actionsOnStreet = actions.Where(aih => aih.Type != ActionTypeFull.Fold).Select(aih => aih.IndexOnStreet).ToList();

                // тривиальное разделение сабсекций (когда мы фолданули свое действие и считаем что ты больше ничего не знаешь об этом регулярном)
                foreach (var action in actions.Where(action => action.Type == ActionTypeFull.Fold))
                {
                    // Each fold is also stored alone under "F", even when it belongs to longer
                    // subsections.
                    subs.AddOrAddToList("F", new List<ActionInHand>() { action });
                }

                // Every ordered run of non-fold indices becomes one base subsection.
                var startEndIndeces = actionsOnStreet.GetAllSubsOrdered();
                foreach (var indeces in startEndIndeces)
                {
                    var heroActions = new List<int>(); // промежуточные действия
                    foreach (var action in actions)
                    {
                        // Takes folds from just before the run's first index onward; it stops at
                        // the first non-fold action after the run.
                        if (action.Type == ActionTypeFull.Fold && indeces.First() - 1 <= action.IndexOnStreet)
                        {
                            heroActions.Add(action.IndexOnStreet);
                        }
                        else if (action.Type != ActionTypeFull.Fold && action.IndexOnStreet > indeces.Last())
                        {
                            break;
                        }
                    }

                    AddSubSection(heroActions, indeces, actions, subs);

                    // The base subsection with no folds added, keyed only by its own actions.
                    subs.AddOrAddToList(GetActionString(new List<int>(), indeces, actions), GetActions(indeces, actions));
                }
            }

            return result;
        }

        /// <summary>
        /// Adds each candidate fold to the run on its own, then every combination given by
        /// GetSubs2.
        /// </summary>
        private static void AddSubSection(List<int> heroActions, List<int> indeces, List<ActionInHand> actions, Dictionary<string, List<List<ActionInHand>>> subs)
        {
            // свое действие + случайное лишнее свое действие, только предшествующее или только после регулярного (но по отдельности, поэтому фолд не тривиальный)
            foreach (int heroIndex in heroActions)
            {
                var tmp = indeces.ToList();
                tmp.Add(heroIndex);

                subs.AddOrAddToList(GetActionString(new List<int>() { heroIndex }, indeces, actions), GetActions(tmp, actions));
            }

            // свое действие (или наше с нашим) еще до регулярного + свое действие (или наше с нашим) после регулярного одновременно
            var subIndexes = heroActions.GetSubs2();
            foreach (var subIndex in subIndexes)
            {
                // Union drops duplicate indices, so a fold already inside the run is not added
                // twice.
                var res = indeces.Union(subIndex).ToList();
                subs.AddOrAddToList(GetActionString(subIndex, indeces, actions), GetActions(res, actions));
            }
        }

        private static string GetActionString(List<int> indexesBefore, List<int> indexesRegular, List<ActionInHand> actions)
        {
            // Starts as null, so with no matching actions the key is null and not an empty string.
            string actionsString = null;
            foreach (var action in actions)
            {
                // Goes in street order, so the key follows the order of play whatever order the
                // index lists are in.
                if (indexesRegular.Contains(action.IndexOnStreet) || indexesBefore.Contains(action.IndexOnStreet))
                {
                    actionsString += action.ShortAbbr;
                }
            }
            return actionsString;
        }

        private static List<ActionInHand> GetActions(List<int> indeces, List<ActionInHand> actionInHands)
        {
            // Indices are used as positions in the list, so IndexOnStreet must equal each action's
            // position.
            var result = indeces.SortBy(i => i).Select(i => actionInHands[i]).ToList();
            return result;
        }
    }
}
