/*
 * Collapses groups of similar filters onto the first filter in each group. FindSimilarFilters
 * yields, for each HUD profile, the SimilarFilters list of every filter used by more than 5000
 * containers in that profile's popup. ReplaceSimilarFilters redirects references from the rest of
 * each group to its first filter through ReplaceFilter, deletes those filters from the repository
 * and returns how many it deleted. A set of deleted ids keeps a filter from being handled twice
 * when groups overlap.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using Placeholders;

namespace ZenreVex.Model.Helpers
{
    public partial class SimilarStatsHelper
    {
        public static int ReplaceSimilarFilters()
        {
            var totalRemoved = 0;
            var removed = new HashSet<int>();
            // ToList runs the whole lazy search before any deletion, so the deletions cannot
            // change the groups being enumerated.
            foreach (var filters in FindSimilarFilters().ToList())
            {
                var most = filters[0];
                // A group whose kept filter was already deleted as part of an earlier group is
                // skipped entirely.
                if (removed.Contains(most.Id)) continue;
                // For a group of 4 this takes items 1 to 3, leaving out the kept filter and any already deleted.
                var other = filters.GetRange(1, filters.Count - 1).Where(f => removed.Add(f.Id)).ToList();
                var otherId = new HashSet<int>(other.Select(f => f.Id));
                ReplaceFilter(most.Id, otherId);
                var filterRepo = Workflow.Get<EntityRepository<Filter>>();
                other.ForEach(f => filterRepo.Delete(f));
                totalRemoved += other.Count;
            }

            return totalRemoved;
        }

        private static void Merge(Filter most, List<Filter> similar)
        {
            foreach (var filter in similar)
            {
                if (most.Name == filter.Name)
                {
                    if (most.Alternative(filter)) continue;
                }
                else
                {
                    most.Alternative(filter);
                }
            }
        }

        public static IEnumerable<List<Filter>> FindSimilarFilters()
        {
            foreach (var hudProfile in HudProfile.GetAll())
            {
                var filtersCounter = hudProfile.Popup.GetAllFilterContainers().GroupBy(f => f.FilterId)
                    .Select(g => new {Id = g.Key, Count = g.Count()}).ToList();

                var targetFilters = filtersCounter.Where(f => f.Count > 5000).Select(g => g.Id).ToList();

                foreach (var target in targetFilters)
                {
                    var targetFilter = Filter.GetById(target);
                    var similarFilters = targetFilter.SimilarFilters();
                    // Groups of one are not yielded, because they have nothing to merge.
                    if (similarFilters.Count > 1)
                        yield return similarFilters;
                }
            }
        }
    }
}
