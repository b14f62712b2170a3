/*
 * Wraps an IReportFilterSaveLoad so callers can read a filter file by path or write a filter to a
 * path. Get passes straight through to the loader and adds nothing to FileInfos. Save builds the
 * ReportFilterFileInfo, persists it through the same loader, and hands it back so the caller can
 * keep using it.
 */
using System.Collections.Generic;

namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// Stores loaded and saved filter files, singleton
    /// </summary>
    public class ReportFilterFileInfoRepository
    {
        public Dictionary<string, ReportFilterFileInfo> FileInfos = new Dictionary<string, ReportFilterFileInfo>();
        private object _lockObject = new object();

        private readonly IReportFilterSaveLoad _filterSaveLoad;

        public ReportFilterFileInfoRepository(IReportFilterSaveLoad iFilterSaveLoad)
        {
            _filterSaveLoad = iFilterSaveLoad;
        }

        /// <summary>
        /// Return config without saving filter into repository
        /// </summary>
        public ReportFilterFileInfo Get(string path)
        {
            return _filterSaveLoad.Load(path);
        }

        /// <summary>
        /// Pairs the filter with its destination path, saves it, and returns the same object that
        /// was saved.
        /// </summary>
        public ReportFilterFileInfo Save(string path, ReportFilter filter)
        {
            var filterInfo = new ReportFilterFileInfo(filter, path);
            _filterSaveLoad.Save(filterInfo);
            return filterInfo;
        }
    }
}
