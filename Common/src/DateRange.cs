/*
 * A pair of start and end DateTimes with inclusive containment and overlap tests.
 */
using System;

namespace Common
{
    public class DateRange
    {
        public DateTime StartDate;
        public DateTime EndDate;
        public TimeSpan TimeSpan => EndDate - StartDate;

        public DateRange()
        {
        }

        public DateRange(DateTime dateStart, DateTime dateEnd)
        {
            StartDate = dateStart;
            EndDate = dateEnd;
        }

        public bool Contains(DateTime date)
        {
            // Both ends are inclusive, so a date equal to StartDate or EndDate counts as
            // contained.
            return StartDate <= date && date <= EndDate;
        }

        public bool Intersects(DateRange other)
        {
            // Each range's endpoints are checked against the other range, so a range lying wholly
            // inside the other is caught too. Ranges that share only one endpoint also intersect.
            return other.Contains(StartDate) || other.Contains(EndDate) || Contains(other.StartDate) || Contains(other.EndDate);
        }

        public bool Intersects(DateTime dateStart, DateTime dateEnd)
        {
            return Intersects(new DateRange(dateStart, dateEnd));
        }
    }
}
