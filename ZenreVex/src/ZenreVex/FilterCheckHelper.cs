/*
 * Runs one filter over many hands in parallel and reports the results to an observer. CheckHands
 * reports each hand first, then, for each entry CheckFilter returns, raises a case event, an
 * opportunity event, or both, keyed by the entry's name. CheckFilter builds a new HandAnalyzer per
 * hand with the given stat-range checker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Analyzing;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using System.Threading;
using HandModels;

namespace ZenreVex
{
    public class FilterCheckHelper
    {
        private static readonly FilterCheckProxyProvider FilterCheckProxyProvider = Workflow.Get<FilterCheckProxyProvider>();

        public static void CheckHands(
            FilterCheckProxy filter,
            IEnumerable<HandRecord> hands,
            IFilterCheckObserver observer,
            CancellationToken cancellationToken,
            IRegHelper iRegHelper, 
            IActionHitsStatRanges iActionHitsStatRanges)
        {
            // PLINQ calls the observer concurrently from several threads, so it must handle that;
            // cancelling the token ends the run with an OperationCanceledException.
            hands.CatchExceptions(null).AsParallel().WithCancellation(cancellationToken).ForAll(hand =>
            {
                try
                {
                    // Reported before checking, so a hand that then fails with a hand-processing
                    // or filter-check exception still counts as processed; those exceptions are
                    // swallowed for that hand only.
                    observer.OnHandProcessed(hand);
                    var foundHands = CheckFilter(filter, hand, iActionHitsStatRanges);

                    if (foundHands != null && foundHands.Count > 0)
                    {
                        foreach (var found in foundHands)
                        {
                            // Case and opportunity are tested separately because one entry can be
                            // both.
                            if (found.Value.Case)
                            {
                                observer.OnCaseFound(hand, found.Key);
                            }
                            if (found.Value.Opp)
                            {
                                observer.OnOpportunitiyFound(hand, found.Key);
                            }
                        }
                    }
                }
                catch (HandProcessingException) { }
                catch (CheckFilterException) { }
            });
        }

        public static Dictionary<string, HitCaseOpp> CheckFilter(FilterCheckProxy filter, HandRecord hand, IActionHitsStatRanges iActionHitsStatRanges)
        {
            if (filter == null) throw new ArgumentNullException(nameof(filter));
            if (hand == null) throw new ArgumentNullException(nameof(hand));

            var analyzer = new HandAnalyzer(hand, iActionHitsStatRanges);
            return analyzer.CheckFilter(filter, null);
        }
    }
}
