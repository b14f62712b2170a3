using System;

namespace ZenreVex.ParseAndProcess.Helpers
{
    /// <summary>
    /// Live table data (frames, screened seats) that cannot be turned into a consistent hand.
    /// </summary>
    public class InvalidHandLiveDataException : Exception
    {
        public InvalidHandLiveDataException(string message) : base(message) { }
    }
}
