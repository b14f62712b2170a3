/*
 * Links packets for one table window to an IListener. HandleStateChanged drops packets addressed
 * to other windows, and HandleDumpReceived wraps the bytes in a DumpData stamped with the receive
 * time and calls Notify while holding a lock.
 */
using System;
using ActionFiltering;

namespace Placeholders
{
    public class DumpObserver
    {
        public DumpObserver(IListener observer, IntPtr windowHandle)
        {
            if (observer == null)
            {
                throw new ArgumentNullException("observer");
            }
            this.listener = observer;
            this.windowHandle = windowHandle;
        }

        public void HandleStateChanged(IpcPacket packet, DateTime receivedAt)
        {
            // The packet's Sequence becomes the dump's Checksum, which DumpHandler compares first
            // when deciding whether a dump changed.
            if ((IntPtr)packet.WindowHandle == this.windowHandle)
            {
                object obj = this.syncRoot;
                // HandleDumpReceived takes the same lock again, and a .NET monitor lock is
                // re-entrant for the owning thread.
                lock (obj)
                {
                    this.HandleDumpReceived(packet.Payload, packet.Sequence, receivedAt);
                }
            }
        }

        public void HandleDumpReceived(byte[] bytes, long checksum, DateTime receivedAt)
        {
            object obj = this.syncRoot;
            lock (obj)
            {
                this.listener.Notify(new DumpData(bytes, checksum)
                {
                    Timestamp = receivedAt
                });
            }
        }

        private readonly IListener listener;

        private IntPtr windowHandle;

        private readonly object syncRoot = new object();
    }
}
