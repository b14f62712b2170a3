/*
 * Supplies the local current time through IDateTimeNowProvider.
 */
using System;

namespace ZenreVex.PokerMaster
{
    public class DefaultDateTimeNowProvider : IDateTimeNowProvider
    {
        public DateTime DateTimeNow => DateTime.Now;
    }
}
