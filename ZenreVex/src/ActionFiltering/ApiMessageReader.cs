/*
 * Pulls JSON messages from a shared-memory IPC channel on a background task and turns each into an
 * IntegratedMessage. Each message is tagged as coming from the CalsaLia API and handed to the
 * controller. Start opens the channel and launches the polling loop. Stop cancels the token, waits
 * up to a second for the loop to set _stopEvent, then closes the channel on another task. The
 * constructor subscribes to ApplicationClosing, which calls Stop and then Dispose. Failures to
 * open, read or handle a message are logged instead of thrown, so one bad message does not end the
 * loop.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Common.CompositeEvents;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Integration;
using Newtonsoft.Json;

namespace ActionFiltering
{
    public sealed class ApiMessageReader : IDisposable
    {
        /// <summary>
        /// The dll folder follows the process bitness.
        /// </summary>
        public string ipcDllPath = Environment.CurrentDirectory + "\\external\\" + (Environment.Is64BitProcess ? "x64" : "x86") + "\\ipc.dll";
        /// <summary>
        /// Channel name passed to IpcProxy; the other end must open the same name.
        /// </summary>
        private static readonly string IpcName = "H2NApiReciver";
        private readonly ControllerBase _apiMessageManager;
        private readonly Session _session;
        private IpcProxy _ipcProxy;
        /// <summary>
        /// Set by the loop only after it exits, so Stop can tell whether the loop has finished.
        /// </summary>
        private readonly ManualResetEvent _stopEvent = new ManualResetEvent(false);
        private readonly DateTime _startDate = DateTime.Now;
        private readonly ConcurrentQueue<object> _messagesToSend = new ConcurrentQueue<object>();
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isDisposed;

        public ApiMessageReader(ControllerBase apiMessageManager, Session session)
        {
            _apiMessageManager = apiMessageManager;
            _session = session;
            Workflow.EventAggregator.GetEvent<ApplicationClosing>().Subscribe(OnApplicationClosing);
        }

        public void Start()
        {
            try
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // Open throws when the library file is missing; the catch below logs it and the
                // loop is never started, though the token source already exists for Stop to
                // cancel.
                _ipcProxy = new IpcProxy(IpcName, ipcDllPath).Open();
                Task.Run(Run);
            }
            catch (Exception e)
            {
                _session?.LogException("Failed to start api message reader", e);
            }
        }

        private void Run()
        {
            Run(_cancellationTokenSource.Token);
        }

        private void Run(CancellationToken cancellationToken)
        {
            _session?.LogMessage("ApiMessageReader has been started");
            WaitHandle[] stopHandle = { cancellationToken.WaitHandle };

            // WaitAny returns WaitTimeout whenever the token stays uncancelled for 10 ms, so the
            // channel is polled about every 10 ms; once cancelled it returns 0 and the loop ends.
            while (WaitHandle.WaitAny(stopHandle, 10) == WaitHandle.WaitTimeout)
            {
                try
                {
                    string messageJson;
                    // Drains every waiting message before sleeping again, stopping on a null read
                    // or on cancellation.
                    while (!cancellationToken.IsCancellationRequested && (messageJson = _ipcProxy.Read()) != null)
                    {
                        try
                        {
                            IntegratedMessage message = JsonConvert.DeserializeObject<IntegratedMessage>(messageJson);
                            if (message != null)
                            {
                                message.Source = IntegratedMessageSources.CalsaLiaApi;
                                _apiMessageManager.HandleMessage(message);
                            }
                            else
                            {
                                _session?.LogMessage("Received NULL api message");
                            }
                        }
                        catch (Exception e)
                        {
                            LogSessions.Live.LogException("Failed to handle api message", e);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogSessions.Live.LogException("Failed to read or write api message", e);
                }
            }
            // Signals Stop, which may be blocked in WaitOne on this event.
            _stopEvent.Set();
        }

        public void Stop()
        {
            // After Dispose the event and token source are disposed, so Stop must not touch them.
            if (_isDisposed)
            {
                return;
            }

            _session?.LogMessage("Stopping api reader...");
            _cancellationTokenSource?.Cancel();
            // Waits at most 1000 ms; if the loop is still inside HandleMessage, Stop carries on
            // without it.
            _stopEvent?.WaitOne(1000);
            // Closing runs on the thread pool, so Stop returns without waiting for it.
            Task.Run(DisconnectSafe);
            _session?.LogMessage("Api reader has been stopped");
        }

        private void OnApplicationClosing(object obj)
        {
            Stop();
            // Stop has to come first because it returns immediately once _isDisposed is set.
            Dispose();
        }

        private void DisconnectSafe()
        {
            _ipcProxy?.Close();
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            // Set before releasing anything so a second call returns at once.
            _isDisposed = true;
            _ipcProxy?.Dispose();
            _cancellationTokenSource?.Dispose();
            _stopEvent.Dispose();
        }
    }
}
