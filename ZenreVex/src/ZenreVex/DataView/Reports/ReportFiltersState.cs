/*
 * Holds the report's current filter choice: either a custom filter or one loaded from a file, plus
 * a list of recent filter files. ActiveFilter prefers CustomFilter and falls back to the file's
 * filter, so a custom filter always overrides an active file. Load rebuilds this state from the
 * serialized ReportFiltersStateInfo by resolving each stored path through the repository taken
 * from Workflow.
 */
using System.Collections.Generic;
using System.Linq;
using Common;

namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// Report filtes - two possible states
    /// </summary>
    public class ReportFiltersState
    {
        public ReportFilter CustomFilter;
        /// <summary>
        /// Example: with CustomFilter null and a file whose Filter is F, this yields F. With both
        /// null, it yields null.
        /// </summary>
        public ReportFilter ActiveFilter => CustomFilter ?? ActiveFileFilter?.Filter;

        /// <summary>
        /// File filter
        /// </summary>
        public ReportFilterFileInfo ActiveFileFilter;
        public bool IsCustomFilterSelected => CustomFilter != null;


        public bool IsEmpty => CustomFilter == null && ActiveFileFilter?.Filter == null;

        public List<ReportFilterFileInfo> LastFilters = new List<ReportFilterFileInfo>();

        /// <summary>
        /// A null info gives a fresh, empty state. Paths are read through the repository's Get, so
        /// nothing is cached.
        /// </summary>
        public static ReportFiltersState Load(ReportFiltersStateInfo filtersStateInfo)
        {
            if (filtersStateInfo == null)
            {
                return new ReportFiltersState();
            }

            var fileFilterRepository = Workflow.GetOrThrow<ReportFilterFileInfoRepository>();

            var state = new ReportFiltersState
            {
                CustomFilter = filtersStateInfo.CustomFilter,
                ActiveFileFilter = filtersStateInfo.ActiveFilterFile != null ? fileFilterRepository.Get(filtersStateInfo.ActiveFilterFile) : null,
                LastFilters = filtersStateInfo.LastFiltersFiles.NotNull().Select(h => fileFilterRepository.Get(h)).NotNull().ToList()
            };

            // A file that loads without a Filter is dropped, so the active file never reports a
            // filter it lacks.
            if (state.ActiveFileFilter != null && state.ActiveFileFilter.Filter == null)
            {
                state.ActiveFileFilter = null;
            }
            return state;
        }
    }
}
