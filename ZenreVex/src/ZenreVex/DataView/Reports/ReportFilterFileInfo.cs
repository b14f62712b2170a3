/*
 * Pairs a report filter with an optional file name and gives the pair value equality: instances
 * with equal filters and the same file name compare equal and hash alike. The constructor rejects
 * a null filter but allows a null name, which ToString shows as a placeholder.
 */
using System;

namespace ZenreVex.DataView.Reports
{
    public class ReportFilterFileInfo : IEquatable<ReportFilterFileInfo>
    {
        private string fileName;

        public ReportFilter Filter { get; set; }

        public string FileName { get { return fileName; } set { fileName = value; } }

        public ReportFilterFileInfo(ReportFilter filter, string fileName)
        {
            if (filter == null) throw new ArgumentNullException("filter");
            Filter = filter;
            FileName = fileName;
        }

        public override string ToString()
        {
            return FileName ?? "no file name";
        }

        public bool Equals(ReportFilterFileInfo other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Equals(Filter, other.Filter) && string.Equals(FileName, other.FileName);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            // An exact type match means a derived instance never equals a base one, which keeps
            // Equals symmetric.
            if (obj.GetType() != this.GetType()) return false;

            return Equals((ReportFilterFileInfo)obj);
        }

        public override int GetHashCode()
        {
            // A null part hashes as 0, and multiplying the filter hash by 397 before the XOR keeps
            // both parts from mixing symmetrically.
            return ((Filter != null ? Filter.GetHashCode() : 0) * 397) ^ (FileName != null ? FileName.GetHashCode() : 0);
        }
    }
}
