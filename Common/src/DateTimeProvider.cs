/*
 * Supplies local system time through IDateTimeProvider, so another clock can be substituted.
 */
using System;

namespace Common
{
    public class DateTimeProvider: IDateTimeProvider
    {
        public DateTime Now { get { return DateTime.Now; } }
    }
}
