using System;
using Common;
using Xunit;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.Tests
{
    /// <summary>
    /// The statistics step itself (filter checks through FilterCheckProxyConverter) reads
    /// ConfigPostflopDiagram, whose settings hold WPF brushes, so it does not run under Mono; these
    /// tests take a player's statistics as the step leaves them (StatData per filter short id).
    /// </summary>
    public class StatsTests
    {
        [Fact]
        public void ExpressionStatEvaluatesOverPlayersStatistics()
        {
            DatabaseImportTests.CreateDatabaseFromNothing();
            var filterIds = new FilterIdRepository().Load() as FilterIdRepository;
            Workflow.RegisterInstance(filterIds);
            const int raisesPreflop = 1101, callsPreflop = 1102;
            var stats = new GameTypeStatData();
            stats.AddStatData(raisesPreflop, new StatData { Cases = 2, Opportunities = 3 });
            stats.AddStatData(callsPreflop, new StatData { Cases = 1, Opportunities = 4, WentToSdCases = 1 });

            var expression = new StatisticalExpression($"cases({raisesPreflop}) + cases({callsPreflop}) + wenttosdcases({callsPreflop})", raisesPreflop, callsPreflop);

            Assert.Equal(4, Convert.ToInt32(ExpressionHelper.Evaluate(expression, stats)));
            Assert.Equal(66.67, Convert.ToDouble(ExpressionHelper.Evaluate(new StatisticalExpression($"value({raisesPreflop})", raisesPreflop), stats)), 2);
        }
    }
}
