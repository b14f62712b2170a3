/*
 * Declares storage for range reports keyed by an int report id: saving results and headers,
 * reading data or headers, checking for data, deleting one report and clearing all report data.
 * GetReportData also takes a game type option id and an IReportLoadingObserver.
 */
using System.Collections.Generic;

namespace ZenreVex.RangeResearch
    {
        public interface IRangeResearchDbService
        {
            void SaveReport(RangeReportResult result);

            RangeReportResultData GetReportData(int reportId, int gameTypeOptionId, IReportLoadingObserver observer);

            bool HasData(int reportId);

            void DeleteReport(int reportId);

            RangeReportResultHeader GetReportHeader(int reportId);
            IEnumerable<RangeReportResultHeader> GetAllReportHeaders();
            void ClearReportsData();
            void SaveReportHeader(RangeReportResultHeader header);
        }

        /// <summary>
        /// Single-callback observer type passed to GetReportData above.
        /// </summary>
        public interface IReportLoadingObserver
        {
            void OnPlayerDataLoaded();
        }
    }
