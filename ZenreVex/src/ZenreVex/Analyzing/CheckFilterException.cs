using System;
using HandModels;
using ZenreVex.Model;

namespace ZenreVex.Analyzing
{
    /// <summary>
    /// A filter check that failed on a hand; carries both so the failure can be traced.
    /// </summary>
    public class CheckFilterException : Exception
    {
        public Filter Filter { get; }
        public HandRecord Hand { get; }

        public CheckFilterException(string message, Filter filter, HandRecord hand, Exception innerException)
            : base($"{message}: filter {filter?.Name}, hand {hand}", innerException)
        {
            Filter = filter;
            Hand = hand;
        }
    }
}
