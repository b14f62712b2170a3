/*
 * Forwards IPC payloads for one window to an IHandler as RawMessage objects. OnMessage drops
 * packets whose WindowHandle differs from the handle given at construction, and those with no
 * payload. PublishBytes does the wrapping and can be called directly, which skips that filter.
 * Both take the same lock, which C# monitors let one thread re-enter, so handler calls never
 * overlap for one receiver.
 */
using System;
using ActionFiltering;

namespace Placeholders
{
	public class MessageReceiver
	{
        private readonly IHandler _observer;
        private nint _hWnd;
        private readonly object _lockMe = new();

		public MessageReceiver(IHandler observer, nint hWnd)
		{
			_observer = observer ?? throw new ArgumentNullException(nameof(observer));
            _hWnd = hWnd;
		}

		public void OnMessage(IpcPacketWithRoom msg, DateTime receivedTime)
		{
			if (msg == null) throw new ArgumentNullException(nameof(msg));

			if (msg.WindowHandle == _hWnd)
			{
                lock (_lockMe)
                {
                    var buffer = msg.Payload;
                    if (buffer != null)
                    {
						this.PublishBytes(buffer, receivedTime);
                    }
                }
			}
		}

        public void PublishBytes(byte[] buffer, DateTime receivedTime)
        {
            lock (_lockMe)
            {
                _observer?.Handle(new RawMessage()
                {
                    Payload = buffer,
                    ReceivedAt = receivedTime,
                });
            }
        }
    }
}
