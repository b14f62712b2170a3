using System;

namespace ZenreVex
{
    /// <summary>
    /// A failure of the stored data itself, after which importing further hands makes no sense.
    /// </summary>
    public class DataFatalException : Exception
    {
        public DataFatalException(string message, Exception innerException = null) : base(message, innerException) { }
    }
}
