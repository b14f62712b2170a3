using System;

namespace ZenreVex.ParseAndProcess.Helpers
{
    /// <summary>
    /// A hand whose data cannot be right (no players, sums that do not add up …).
    /// </summary>
    public class InvalidHandDataException : Exception
    {
        public InvalidHandDataException(string message, Exception innerException = null) : base(message, innerException) { }

        public long GameNumber;
        public string TableName;
    }
}
