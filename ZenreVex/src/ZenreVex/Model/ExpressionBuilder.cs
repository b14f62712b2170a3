/*
 * Builds the text of a statistic formula, such as Cases(5) / Opps(5), by appending function calls
 * and operators to one string while recording every filter id it writes. Each appending method
 * returns the same instance, so calls chain and lambdas given to Parenthesize keep writing into
 * the same text. Filter names are turned into ids through the filter repository held by Workflow.
 * Build packs the text and the ids into a StatisticalExpression, and BuildStat adds a name and an
 * id. Raise1stTo3Bet and CallRaiseToCall3Bet rewrite a formula already built by cloning each used
 * filter and swapping its id in the text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Packages;
using ZenreVex.Poker;
using Placeholders;

namespace ZenreVex.Model
{
    public class ExpressionBuilder
    {
        /// <summary>
        /// Formula text; it starts null, and C# string concatenation treats null as empty, so the
        /// first append yields just the appended text.
        /// </summary>
        private string value;
        private string valueName;
        /// <summary>
        /// Holds one entry per function call, duplicates included: Cases(5).Divide.Opps(5) stores 5
        /// twice.
        /// </summary>
        private List<int> usedFiltersIds = new List<int>();

        /// <summary>
        /// Builds from a copy of stat made by the ExpressionStat factory instead of from stat
        /// itself.
        /// </summary>
        public static ExpressionBuilder Clone(ExpressionStat stat)
        {
            if (stat == null)
                throw new ArgumentNullException(nameof(stat));

            return new ExpressionBuilder(Workflow.GetOrThrow<Factory<ExpressionStat>>().CloneObject(stat));
        }

        public ExpressionBuilder()
        {

        }
        public ExpressionBuilder(ExpressionStat stat)
        {
            if (stat == null)
                throw new ArgumentNullException(nameof(stat));

            this.valueName = stat.Name;
            value = stat.Expression.Value;
            // Falls back to an empty list when the stat has no filter ids, so later appends have a
            // list to add to.
            this.usedFiltersIds = stat.Expression.FiltersIds ?? new List<int>();
        }

        public ExpressionBuilder And => AppendOperator("&&");
        public ExpressionBuilder Or => AppendOperator("||");
        public ExpressionBuilder Times => AppendOperator("*");

        public ExpressionBuilder Name(string name)
        {
            this.valueName = name;
            return this;
        }

        /// <summary>
        /// Passes the current name, which may be null, to func and stores whatever it returns.
        /// </summary>
        public ExpressionBuilder ChangeName(Func<string, string> func)
        {
            return Name(func.Invoke(this.valueName));
        }

        /// <summary>
        /// These overloads call Build on the StatBuilder first and then use the id of the resulting
        /// filter.
        /// </summary>
        public ExpressionBuilder Cases(StatBuilder builder) => Cases(builder.Build().Id);
        public ExpressionBuilder WonHandCases(StatBuilder builder) => WonHandCases(builder.Build().Id);
        public ExpressionBuilder WentToSDCases(StatBuilder builder) => WentToSDCases(builder.Build().Id);
        public ExpressionBuilder WonHandAtSDCases(StatBuilder builder) => WonHandAtSDCases(builder.Build().Id);

        public ExpressionBuilder Value(int filterId) => AppendFunction(nameof(Value), filterId);
        public ExpressionBuilder Cases(int filterId) => AppendFunction(nameof(Cases), filterId);
        public ExpressionBuilder Opps(int filterId) => AppendFunction(nameof(Opps), filterId);
        public ExpressionBuilder WonHandCases(int filterId) => AppendFunction(nameof(WonHandCases), filterId);
        public ExpressionBuilder WentToSDCases(int filterId) => AppendFunction(nameof(WentToSDCases), filterId);
        public ExpressionBuilder WonHandAtSDCases(int filterId) => AppendFunction(nameof(WonHandAtSDCases), filterId);

        public ExpressionBuilder Value(string filterName) => AddFunction(nameof(Value), filterName);
        public ExpressionBuilder Cases(string filterName) => AddFunction(nameof(Cases), filterName);
        public ExpressionBuilder Opps(string filterName) => AddFunction(nameof(Opps), filterName);
        public ExpressionBuilder WonHandCases(string filterName) => AddFunction(nameof(WonHandCases), filterName);
        public ExpressionBuilder WentToSDCases(string filterName) => AddFunction(nameof(WentToSDCases), filterName);
        public ExpressionBuilder WonHandAtSDCases(string filterName) => AddFunction(nameof(WonHandAtSDCases), filterName);

        /// <summary>
        /// Writes the operator and then the number: DivideBy(2) appends " / " and then " 2", which
        /// leaves two spaces before the digit.
        /// </summary>
        public ExpressionBuilder DivideBy(double value) => AppendOperator("/").AppendNumber(value);
        public ExpressionBuilder MultiplyBy(double value) => AppendOperator("*").AppendNumber(value);
        public ExpressionBuilder MultiplyBy100 => MultiplyBy(100);
        public ExpressionBuilder Plus => AppendOperator("+");
        public ExpressionBuilder Divide => AppendOperator("/");

        /// <summary>
        /// The value func returns is ignored; func must append to the builder it is handed, which
        /// is this, so its calls land between the brackets.
        /// </summary>
        public ExpressionBuilder Parenthesize(Func<ExpressionBuilder, ExpressionBuilder> func)
        {
            this.value += "(";
            func(this);
            this.value += ")";

            return this;
        }

        /// <summary>
        /// Resolves the filter by name and then behaves like the id overloads: Cases("X") appends
        /// Cases(id of X) and records that id.
        /// </summary>
        public ExpressionBuilder AddFunction(string functionName, string filterName) => AppendFunction(functionName, Workflow.GetOrThrow<EntityRepository<Filter>>().GetByName(filterName).Id);

        private ExpressionBuilder AppendFunction(string functionName, int filterId)
        {
            // Recording the id here keeps the id list in step with every function call written
            // into the text.
            this.usedFiltersIds.Add(filterId);
            this.value += $"{functionName}({filterId})";
            return this;
        }
        private ExpressionBuilder AppendOperator(string operatorOrWhatever)
        {
            this.value += " " + operatorOrWhatever + " ";

            return this;
        }

        private ExpressionBuilder AppendNumber(double doubleValue)
        {
            // Uses the invariant culture, so a value like 0.5 is always written with a dot.
            this.value += " " + doubleValue.ToString(CultureInfo.InvariantCulture);

            return this;
        }

        /// <summary>
        /// Every id recorded so far is passed on, duplicates included, and the builder stays usable
        /// after the call.
        /// </summary>
        public StatisticalExpression Build()
        {
            return new StatisticalExpression(this.value, this.usedFiltersIds.ToArray());
        }

        /// <summary>
        /// An explicit name wins over the one set through Name, and with neither the method throws.
        /// A new id comes from IdHelper on each call, so two calls give two stats with different
        /// ids.
        /// </summary>
        public ExpressionStat BuildStat(string name = null)
        {
            var stat = new ExpressionStat(Build()) { Name = name ?? this.valueName };

            if (stat.Name == null)
            {
                throw new InvalidOperationException("Name is not defined");
            }

            stat.Id = global::Common.IdHelper.GenerateUniqueId();

            return stat;
        }

        public ExpressionBuilder WonPercent(string filterName)
        {
            return this.WonPercent(Workflow.GetOrThrow<EntityRepository<Filter>>().GetByName(filterName));
        }

        /// <summary>
        /// Produces WonHandCases(a) / Cases(a) * 100 and names it after the filter with " &amp;
        /// Won" added. When the last player's action in the filter is a call, a is the filter
        /// itself. Otherwise a is a clone named with " &amp; Faced Action", whose last street also
        /// accepts a faced call or raise.
        /// </summary>
        public ExpressionBuilder WonPercent(Filter filter)
        {
            // The first action row is copied before Call is added to it. The new second row
            // therefore holds the original actions plus Raise only, while the first row holds them
            // plus Call.
            void modifyForFacedActionWontToSD(Filter filter)
            {
                var streetFO = filter.StreetsSorted().Last();
                var foldRow = streetFO.ActionRows[0].CloneByProto(); ;
                foldRow.Actions.Add(new ActionInFilter(ActionTypes.Raise));
                streetFO.ActionRows[0].Actions.Add(new ActionInFilter(ActionTypes.Call));
                streetFO.ActionRows.Add(foldRow);
            }

            // The Cases side looks up the " & Faced Action" filter by name, so it relies on Build
            // having made that clone findable in the filter repository.
            // IsLastPlayersActionCall().Value throws if the result has no value.
            return
                this.Name(PackageNameHelper.AddSuffix(filter.Name, " & Won"))
                .WonHandCases(filter.IsLastPlayersActionCall().Value ? filter.Id : Filter.Clone(filter.Name).To(PackageNameHelper.AddSuffix(filter.Name, " & Faced Action"), false)
                .Change(modifyForFacedActionWontToSD).Build().Id)
                .Divide
                .Cases(filter.IsLastPlayersActionCall().Value ? filter.Name : PackageNameHelper.AddSuffix(filter.Name, " & Faced Action"))
                .MultiplyBy100;
        }

        /// <summary>
        /// With ids 3 and 4 the text becomes (Cases(3) + Cases(4)) / (Opps(3) + Opps(4)) * 100, so
        /// the cases of both filters are pooled before dividing.
        /// </summary>
        public ExpressionBuilder CasesDividedByOpps(Filter filter1, Filter filter2)
        {
            return this
                .Parenthesize(h => h.Cases(filter1.Id).Plus.Cases(filter2.Id))
                .Divide
                .Parenthesize(h => h.Opps(filter1.Id).Plus.Opps(filter2.Id))
                .MultiplyBy100;
        }
        /// <summary>
        /// Each name is resolved separately through the filter repository, and the three-filter
        /// overload then builds the formula.
        /// </summary>
        public ExpressionBuilder CasesDividedByOpps(string filter1, string filter2, string filter3)
        {
            return CasesDividedByOpps(Workflow.GetOrThrow<EntityRepository<Filter>>().GetByName(filter1), Workflow.GetOrThrow<EntityRepository<Filter>>().GetByName(filter2), Workflow.GetOrThrow<EntityRepository<Filter>>().GetByName(filter3));
        }

        public ExpressionBuilder CasesDividedByOpps(StatBuilder filter1, StatBuilder filter2, StatBuilder filter3)
        {
           return CasesDividedByOpps(filter1.Build(), filter2.Build(), filter3.Build());
        }

        public ExpressionBuilder CasesDividedByOpps(Filter filter1, Filter filter2, Filter filter3)
        {
            return this
                .Parenthesize(h => h.Cases(filter1.Id).Plus.Cases(filter2.Id).Plus.Cases(filter3.Id))
                .Divide
                .Parenthesize(h => h.Opps(filter1.Id).Plus.Opps(filter2.Id).Plus.Opps(filter3.Id))
                .MultiplyBy100;
        }
        /// <summary>
        /// Each distinct filter id is cloned into a 3-bet version and the text is rewritten to
        /// match. Afterwards the id list holds only converted ids, one per distinct original. The
        /// name has "Raised 1st" changed to "Did 3Bet" unless it is null.
        /// </summary>
        public ExpressionBuilder Raise1stTo3Bet()
        {
            var ids = new List<int>();
            foreach (var usedFiltersId in this.usedFiltersIds.Distinct())
            {
                var filter = usedFiltersId.GetEntityOrThrow<Filter>();
                var converted = Filter.Clone(filter).Raised1stTo3Bet().Build();
                ids.Add(converted.Id);
                // Only the bracketed Id of a function call is rewritten.
                this.value = this.value.Replace($"({filter.Id})", $"({converted.Id})");
            }

            this.usedFiltersIds = ids;

            return this.ChangeName(name => name?.Replace("Raised 1st", "Did 3Bet"));
        }

        /// <summary>
        /// Works like Raise1stTo3Bet, but converts each filter with CallRaiseToCall3Bet and changes
        /// "Called Raise" to "Called 3Bet" in the name.
        /// </summary>
        public ExpressionBuilder CallRaiseToCall3Bet()
        {
            var ids = new List<int>();
            foreach (var usedFiltersId in this.usedFiltersIds.Distinct())
            {
                var filter = usedFiltersId.GetEntityOrThrow<Filter>();
                var converted = Filter.Clone(filter).CallRaiseToCall3Bet().Build();
                ids.Add(converted.Id);
                // Same text replacement as above.
                this.value = this.value.Replace($"({filter.Id})", $"({converted.Id})");
            }

            this.usedFiltersIds = ids;

            return this.ChangeName(name => name?.Replace("Called Raise", "Called 3Bet"));
        }
    }
}
