using System;

namespace ZenreVex.Database
{
    /// <summary>
    /// Thrown when the players' base stats can't be read from the database.
    /// </summary>
    public class LoadingBaseStatsException : Exception
    {
        public LoadingBaseStatsException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
