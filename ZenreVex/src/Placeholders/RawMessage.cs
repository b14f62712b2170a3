/*
 * Carries one payload with the time it arrived, as built by MessageReceiver.PublishBytes.
 */
using System;

namespace Placeholders
{
	public class RawMessage
	{
        public byte[] Payload;
        public DateTime ReceivedAt;
    }
}
