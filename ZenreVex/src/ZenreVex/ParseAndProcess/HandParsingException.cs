using System;

namespace ZenreVex
{
    /// <summary>
    /// A hand history text that no parser could read; Hh holds the text.
    /// </summary>
    public class HandParsingException : Exception
    {
        public string Hh { get; }

        public HandParsingException(string message, string handHistory, Exception innerException = null) : base(message, innerException)
        {
            Hh = handHistory;
        }

        public HandParsingException(string handHistory, Exception innerException) : this("Failed to parse the hand", handHistory, innerException) { }
    }
}
