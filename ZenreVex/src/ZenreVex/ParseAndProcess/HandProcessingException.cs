using System;

namespace ZenreVex
{
    /// <summary>
    /// A parsed hand that could not be turned into a processed hand record.
    /// </summary>
    public class HandProcessingException : Exception
    {
        public HandProcessingException(string message, Exception innerException = null) : base(message, innerException) { }
    }
}
