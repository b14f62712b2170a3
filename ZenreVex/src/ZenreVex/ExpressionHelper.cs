/*
 * Evaluates NCalc stat expressions against per-filter statistics. Each custom function call such
 * as value(12) goes to a handler that takes its first argument as a filter id, looks up that
 * filter's stat data and returns the field the function names. TryEvaluate turns any failure into
 * null. TestEvaluate runs the same path on mocked data where every valid filter reports 1, so an
 * expression can be checked without real statistics.
 */
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Model;
using Moq;
using NCalc;
using NCalc.Handlers;
using System;
using ZenreVex.Common;

using static Common.StringExtensions;

namespace ZenreVex
{
    public static class ExpressionHelper
    {
        public static object TryEvaluate(StatisticalExpression statisticalExpression, PsdStatMap psdStatMap)
        {
            // Wraps the map's data in a fresh GameTypeStatData so both overloads share one
            // evaluation path.
            return TryEvaluate(statisticalExpression, new GameTypeStatData { FiltersData = psdStatMap.Data });
        }

        public static object TryEvaluate(StatisticalExpression statExpression, GameTypeStatData gameTypeStatData)
        {
            try
            {
                return Evaluate(statExpression, gameTypeStatData);
            }
            catch (Exception)
            {
                // Parse errors and the unknown-filter exception from the handler both end here, so
                // callers must read null as "could not evaluate".
                return null;
            }
        }

        public static object Evaluate(StatisticalExpression statExpression, GameTypeStatData gameTypeStatData)
        {
            // NoCache makes every call parse the text again; the ignore-case option covers
            // built-in functions only, so the handler lowercases custom names itself.
            var expression = new NCalc.Expression(statExpression.Value, ExpressionOptions.IgnoreCaseAtBuiltInFunctions | ExpressionOptions.NoCache);
            // The handler closes over this call's stat data, tying each Expression to one data
            // source.
            expression.EvaluateFunction += (name, args) => EvaluateFunctionHandler(name, args, gameTypeStatData);
            return expression.Evaluate();
        }

        public static object TestEvaluate(StatisticalExpression statisticalExpression)
        {
            var mock = new Mock<GameTypeStatData>();
            // Any valid filter id yields counts of 1 and any other id yields null, which makes the
            // handler throw for unknown filters.
            mock.Setup(x => x.GetStatData(It.IsAny<int>()))
                .Returns((int filterId) =>
                {
                    if (filterId.IsValidEntityId<Filter>())
                    {
                        return new StatData
                        {
                            Opportunities = 1,
                            Cases = 1,
                            VsHeroCases = 1,
                            VsHeroOpps = 1,
                            WentToSdCases = 1,
                            WonHandCases = 1,
                            WonHandAtSdCases = 1
                        };
                    }
                    return null;
                });

            return TryEvaluate(statisticalExpression, mock.Object);
        }

        private static void EvaluateFunctionHandler(string name, FunctionEventArgs args, GameTypeStatData gameTypeStatData)
        {
            // Returning without a result leaves if() and argument-less calls to NCalc; the
            // condition of if() is not a filter id.
            if (args.Parameters.Count == 0 || name.ToLower() == "if")
            {
                return;
            }

            name = name.ToLower();

            // The first argument is the filter id, a literal such as value(12).
            var filterId = args.Parameters.Evaluate(0).ToString().ToInt();

            // With a null data source the lookup gives null and falls into the branch below.
            var statData = gameTypeStatData?.GetStatData(filterId);

            if (statData == null)
            {
                // A known filter without data evaluates to 0; an invalid id throws, which
                // TryEvaluate turns into null.
                if (filterId.IsValidEntityId<Filter>())
                {
                    args.Result = 0;
                    return;
                }
                throw new InvalidOperationException($"Filter with id = {filterId} doesn't exists");
            }

            // value, cases and opps read StatValue, the rest read StatData fields directly; an
            // unmatched name leaves args.Result unset.
            switch (name)
            {
                case "value":
                    {
                        args.Result = statData.StatValue.Value;
                        break;
                    }

                case "cases":
                    {
                        args.Result = statData.StatValue.Cases;
                        break;
                    }

                case "opps":
                    {
                        args.Result = statData.StatValue.Opps;
                        break;
                    }

                case "vsherocases":
                    {
                        args.Result = statData.VsHeroCases;
                        break;
                    }

                case "vsheroopps":
                    {
                        args.Result = statData.VsHeroOpps;
                        break;
                    }

                case "wonhandcases":
                    {
                        args.Result = statData.WonHandCases;
                        break;
                    }

                case "wenttosdcases":
                    {
                        args.Result = statData.WentToSdCases;
                        break;
                    }

                case "wonhandatsdcases":
                    {
                        args.Result = statData.WonHandAtSdCases;
                        break;
                    }

                case "amountwon":
                    {
                        args.Result = statData.AmountWon;
                        break;
                    }

                case "actionprofit":
                    {
                        args.Result = statData.ActionProfit;
                        break;
                    }
            }
        }
    }
}
