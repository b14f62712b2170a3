using System;

namespace ZenreVex.Common {
    /// <summary>
    /// Thrown by the Compare/Verify methods when two states differ; the message names the field
    /// and, where given, both values.
    /// </summary>
    public class ComparisonException : Exception {
        public ComparisonException(string message) : base(message) {}

        public ComparisonException(string field, object expected, object actual)
            : base(string.Format("{0}: {1} != {2}", field, expected, actual)) {}
    }
}
