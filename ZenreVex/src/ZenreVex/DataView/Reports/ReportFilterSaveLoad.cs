/*
 * Persists a report filter to the file named in its ReportFilterFileInfo and reads one back
 * through SaveLoadObjectProto. Save needs a non-blank file name and creates the target directory
 * first. Load returns null when the file is missing or nothing could be read, and otherwise wraps
 * the filter with its path.
 */
using System;
using System.Xml.Serialization;
using ZenreVex.DataView;
using ZenreVex.DataView.LogicalTree;
using Common;

namespace ZenreVex.DataView.Reports
{
    public class ReportFilterSaveLoad : IReportFilterSaveLoad
    {
        public void Save(ReportFilterFileInfo filter)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));
            if (string.IsNullOrWhiteSpace(filter.FileName))
                throw new ArgumentException($"{nameof(ReportFilterFileInfo)} should have FileName until it can be saved");
            // The directory is created before writing so that a path into a folder that does not
            // exist yet can still be written.
            DirectoryHelper.CreateIfNotExists(DirectoryHelper.GetDirectoryAbsolutePath(filter.FileName));
            new SaveLoadObjectProto().TrySaveObject(filter.FileName, filter.Filter);
        }
        public ReportFilterFileInfo Load(string path)
        {
            if (path == null)
                throw new ArgumentNullException(nameof(path));
            if (!System.IO.File.Exists(path))
                return null;
            var filter = new SaveLoadObjectProto().TryLoadObject<ReportFilter>(path);
            if (filter == null)
                return null;
            return new ReportFilterFileInfo(filter, path);
        }
    }
}
