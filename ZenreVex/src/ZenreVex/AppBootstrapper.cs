using System.Threading;
using ActionFiltering;
using Common;
using HandTitleParsers;
using ZenreVex.Common;
using ZenreVex.Integration;

namespace ZenreVex
{
    /// <summary>
    /// Last step of the start (Loader.LoadAsync): opens the channels through which live hands
    /// arrive. The API reader takes JSON messages from the ipc channel, the integration host
    /// process is started and its messages are taken from the named pipe on a background thread.
    /// All of them hand the messages to the IntegratedMessageHandler.
    /// </summary>
    public class AppBootstrapper
    {
        public void Run()
        {
            var messageHandler = Workflow.Get<IntegratedMessageHandler>();

            new ApiMessageReader(messageHandler, LogSessions.Live).Start();

            IntegrationHost.Start();
            new Thread(IntegrationHost.StartPipeServer) { IsBackground = true, Name = "Integration pipe server" }.Start();
        }
    }
}
