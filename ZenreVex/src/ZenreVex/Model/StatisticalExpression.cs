using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Common;
using Placeholders;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// An NCalc formula whose functions take a filter id, e.g. "value(12) > 30"; FiltersIds lists
    /// the ids it uses.
    /// </summary>
    [ProtoContract]
    public class StatisticalExpression
    {
        private static readonly Regex FunctionArgument = new Regex(@"(?<name>\w+)\s*\(\s*(?<arg>[^(),]+?)\s*\)");

        [ProtoMember(1)]
        public string Value;

        [ProtoMember(2)]
        public List<int> FiltersIds = new List<int>();

        public StatisticalExpression()
        {
        }

        public StatisticalExpression(string value, params int[] filtersIds)
        {
            Value = value;
            FiltersIds = filtersIds.ToList();
        }

        /// <summary>
        /// Replaces filter names written as function arguments (e.g. "value(My filter)") by the
        /// filters' ids and collects the ids used.
        /// </summary>
        public static StatisticalExpression ParseNames(string text)
        {
            var ids = new List<int>();
            var value = FunctionArgument.Replace(text ?? string.Empty, match =>
            {
                var arg = match.Groups["arg"].Value;
                if (!int.TryParse(arg, out var id))
                {
                    var filter = Workflow.Get<EntityRepository<Filter>>()?.FindByName(arg);
                    if (filter == null)
                    {
                        return match.Value;
                    }

                    id = filter.Id;
                }

                if (!ids.Contains(id))
                {
                    ids.Add(id);
                }

                return $"{match.Groups["name"].Value}({id})";
            });

            return new StatisticalExpression(value, ids.ToArray());
        }
    }
}
