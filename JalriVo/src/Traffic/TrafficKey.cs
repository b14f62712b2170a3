/*
 * Holds key bytes and the time they were last verified. SinceVerified returns TimeSpan.MaxValue
 * when the key was never verified, and ToString prints the bytes as Base64.
 */
using System;

namespace JalriVo.Traffic
{
    public class TrafficKey
    {
        public byte[] KeyBytes;
        public DateTime? LastVerifiedDate;

        public TimeSpan SinceVerified
        {
            get
            {
                if (!this.LastVerifiedDate.HasValue)
                {
                    return TimeSpan.MaxValue;
                }

                // This subtracts from local DateTime.Now, so LastVerifiedDate must also be in
                // local time for the result to be correct.
                return (DateTime.Now - this.LastVerifiedDate.Value);
            }
        }

        public override string ToString()
        {
            if (KeyBytes == null)
            {
                return "null bytes";
            }

            return Convert.ToBase64String(KeyBytes);
        }
    }
}
