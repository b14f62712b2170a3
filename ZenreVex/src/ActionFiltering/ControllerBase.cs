using ZenreVex.Common;
using ZenreVex.Integration;

namespace ActionFiltering
{
    /// <summary>
    /// Receiver of what the integrated-module and API readers take off their ipc channels: parsed
    /// messages, raw buffers and module errors. The readers call the short A overloads.
    /// </summary>
    public abstract class ControllerBase
    {
        public abstract void HandleMessage(IntegratedMessage msg);

        public abstract void HandleRawMessage(byte[] buffer, int length, IntegratedMessageSources source);

        /// <summary>
        /// The error name is upper-cased in the log line.
        /// </summary>
        public virtual void OnProcessError(IntegratedProcessErrors error)
        {
            LogSessions.Live.LogError(error.ToString().ToUpper() + " in Integrated Module");
        }

        public void A(IntegratedMessage msg) => HandleMessage(msg);

        public void A(byte[] buffer, int length, IntegratedMessageSources source) => HandleRawMessage(buffer, length, source);

        public void A(IntegratedProcessErrors error) => OnProcessError(error);
    }
}
