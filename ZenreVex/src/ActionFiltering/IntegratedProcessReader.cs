/*
 * Starts an external helper process, waits for it to signal readiness through a named global
 * event, then opens an IPC channel to it and pumps its messages into the controller on a
 * background task. Depending on readRawBuffers, messages arrive either as raw byte buffers or as
 * JSON strings deserialized into IntegratedMessage. The reader loop ends when cancellation is
 * requested or the process exits, and reports UnexpectedTermination if the process exited first.
 * Stop cancels the loop, stops the process, waits briefly for the reader and then closes the
 * proxy, and the application-closing event triggers both Stop and Dispose.
 */
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Integration;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Common.CompositeEvents;

namespace ActionFiltering
{
    /// <summary>
    /// Start creates process, proxy and cancellation, while Stop and Dispose tear them down;
    /// nothing resets disposed, so an instance is not restarted after disposal.
    /// </summary>
    public sealed class IntegratedProcessReader : IDisposable
    {
        private readonly bool flag;

        private readonly ControllerBase controller;

        private readonly Gurock.SmartInspect.Session log;

        private readonly bool readRawBuffers;

        public string ProcessName;

        public const string ExternalFolder = "\\external";

        private Process process;

        private IpcProxy proxy;

        private CancellationTokenSource cancellation;

        private bool disposed;

        /// <summary>
        /// Picks x64 or x86 by the bitness of the current process, whereas ModulePath picks by the
        /// bitness of the operating system.
        /// </summary>
        public string IpcLibraryPath = System.Environment.CurrentDirectory + "\\external\\" + (System.Environment.Is64BitProcess ? "x64" : "x86") + "\\ipc.dll";

        /// <summary>
        /// Set when the reader loop finishes or when startup times out, so Stop has something to
        /// wait on in either case.
        /// </summary>
        private readonly ManualResetEvent readerStopped = new ManualResetEvent(initialState: false);

        private readonly DateTime createdAt = DateTime.Now;

        private readonly ConcurrentQueue<object> queue = new ConcurrentQueue<object>();

        public string ModulePath => System.Environment.CurrentDirectory + "\\external\\" + (System.Environment.Is64BitOperatingSystem ? "x64" : "x86") + "\\" + ProcessName;

        public IntegratedProcessReader(string processName, bool flag, ControllerBase controller, Gurock.SmartInspect.Session log, bool readRawBuffers)
        {
            ProcessName = processName.RemoveExeEnding();
            this.flag = flag;
            this.controller = controller;
            this.log = log;
            this.readRawBuffers = readRawBuffers;
            // Subscribed in the constructor, so closing the application stops and disposes the
            // reader even if Start never ran; cancellation is then null and Stop skips cancelling.
            EventAggregator.GetEvent<ApplicationClosing>().Subscribe(OnApplicationClosing);
        }

        /// <summary>
        /// Being async void, Start cannot be awaited, and any exception thrown inside it is caught
        /// and logged here rather than reaching the caller.
        /// </summary>
        public async void Start()
        {
            try
            {
                await IntegratedModuleUpdateHelper.UpdateProcessFiles(ProcessName);
                process = IntegratedProcessesHelper.Restart(ProcessName, false);
                string text = ProcessName.Remove(".exe");
                EventWaitHandle eventWaitHandle = new EventWaitHandle(initialState: false, EventResetMode.ManualReset, "Global\\H2NModuleRun_" + text);
                // Blocks for up to 10 seconds until the module sets this manual-reset event.
                bool started = eventWaitHandle.WaitOne(10000);
                // On timeout the process is stopped and readerStopped is set so a later Stop
                // returns at once; proxy and cancellation stay null.
                if (!started)
                {
                    log?.LogError("Failed to start " + ProcessName + " (waitModuleHandle returned false).");
                    IntegratedProcessesHelper.Stop(ProcessName);
                    readerStopped.Set();
                    return;
                }
                cancellation = new CancellationTokenSource();
                proxy = new IpcProxy(ProcessName.RemoveExeEnding(), IpcLibraryPath).Open();
                // The reader task is not awaited, so Start returns while messages are still being
                // pumped.
                Task.Run(delegate { RunReader(); });
                ((Gurock.SmartInspect.Session)LogSessions.Live).LogMessage("Integrated process " + ProcessName + " has been started");
            }
            catch (Exception ex)
            {
                log?.LogException("Failed to start integrated reader " + ProcessName, ex);
            }
        }

        private void ReadMessages(CancellationToken token)
        {
            Gurock.SmartInspect.Session session = log;
            session?.LogMessage("IntegrationMessageReader has been started");
            // Each pass drains every pending message, then waits up to 10 ms to see whether the
            // process has exited before reading again.
            while (!token.IsCancellationRequested && !process.WaitForExit(10))
            {
                try
                {
                    if (readRawBuffers)
                    {
                        byte[] buffer;
                        int num;
                        // A count of zero or less ends the drain. The buffer is passed together
                        // with its valid length.
                        while (!token.IsCancellationRequested && (num = proxy.ReadBuffer(out buffer)) > 0)
                        {
                            controller.A(buffer, num, IntegratedMessageSources.IntegratedModule);
                        }
                    }
                    else
                    {
                        string json;
                        // A null result means nothing is pending.
                        while (!token.IsCancellationRequested && (json = proxy.Read()) != null)
                        {
                            // A bad message is logged and skipped without abandoning the rest,
                            // while a failure in the proxy itself falls to the outer catch and the
                            // loop retries.
                            try
                            {
                                IntegratedMessage integratedMessage = JsonConvert.DeserializeObject<IntegratedMessage>(json);
                                if (integratedMessage != null)
                                {
                                    integratedMessage.Source = IntegratedMessageSources.IntegratedModule;
                                    controller.A(integratedMessage);
                                }
                                else
                                {
                                    log?.LogMessage("Received NULL integrated message");
                                }
                            }
                            catch (Exception ex)
                            {
                                ((Gurock.SmartInspect.Session)LogSessions.Live).LogException("Failed to handle message", ex);
                            }
                        }
                    }
                }
                catch (Exception ex2)
                {
                    ((Gurock.SmartInspect.Session)LogSessions.Live).LogException("Failed to read or write integrated message", ex2);
                }
            }
            // Reaching here without cancellation means the process exited on its own.
            if (!token.IsCancellationRequested)
            {
                controller.A(IntegratedProcessErrors.UnexpectedTermination);
            }
            readerStopped.Set();
        }

        public void Stop()
        {
            if (!disposed)
            {
                log?.LogMessage("Stopping " + ProcessName + "...");
                cancellation?.Cancel();
                IntegratedProcessesHelper.Stop(ProcessName);
                // Waits at most one second for the reader; if it has not finished, Stop proceeds
                // anyway.
                readerStopped?.WaitOne(1000);
                // The proxy is closed on a separate task so that Stop does not block on Close.
                Task.Run(CloseProxy);
                log?.LogMessage(ProcessName + "  has been stopped");
            }
        }

        /// <summary>
        /// Dispose only releases handles and does not cancel or stop the process, which is why
        /// OnApplicationClosing calls Stop first.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                if (process != null)
                {
                    process.Dispose();
                }
                if (proxy != null)
                {
                    proxy.Dispose();
                }
                if (cancellation != null)
                {
                    cancellation.Dispose();
                }
                if (readerStopped != null)
                {
                    readerStopped.Dispose();
                }
            }
        }

        private void OnApplicationClosing(object payload)
        {
            Stop();
            Dispose();
        }

        private void RunReader()
        {
            // Relies on Start having created cancellation before launching this task.
            ReadMessages(cancellation.Token);
        }

        private void CloseProxy()
        {
            proxy?.Close();
        }
    }
}
