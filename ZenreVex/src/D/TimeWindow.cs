/*
 * Represents a protobuf-serialized window as an enabled flag, a StartTime and a Duration.
 * CreateFor builds an enabled window whose StartTime is the end of the given span, and DaysUntil
 * counts the fractional days left until that moment.
 */
using System;
using Newtonsoft.Json;

namespace D
{
    [ProtoBuf.ProtoContract]
    public class TimeWindow
    {
        public TimeWindow(bool isSubscribedPatron, DateTime patronEnd, TimeSpan expiresIn)
        {
            this.Enabled = isSubscribedPatron;
            this.StartTime = patronEnd;
            this.Duration = expiresIn;
        }

        /// <summary>
        /// Returns 0 once StartTime is reached or passed, so the result is never negative; a
        /// StartTime 36 hours ahead gives 1.5.
        /// </summary>
        public double DaysUntil(DateTime currentTime)
        {
            if (this.StartTime <= currentTime)
                return 0;
            return (this.StartTime - currentTime).TotalDays;
        }

        protected TimeWindow()
        {
        }

        [ProtoBuf.ProtoMember(1)]
        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        [ProtoBuf.ProtoMember(2)]
        public DateTime StartTime
        {
            get { return this.startTime; }
            set { this.startTime = value; }
        }

        [ProtoBuf.ProtoMember(3)]
        public TimeSpan Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }

        private bool enabled;
        private DateTime startTime;
        private TimeSpan duration;

        [Placeholders.Tag(1)]
        public static TimeWindow CreateFor(TimeSpan ts, DateTime d)
        {
            // With ts of 30 days, StartTime lands 30 days after d, so DaysUntil(d) returns 30
            // while Duration keeps the 30 days.
            var d2 = d + ts;

            return new TimeWindow(true, d2, ts);
        }
    }
}
