/*
 * Launches the external integration host and receives its messages over a named pipe. Start checks
 * that the exe exists, logs its file version and starts it in the integration folder, with the
 * quoted log folder as its argument. StartPipeServer blocks its caller forever, serving one
 * connection at a time. Each connection's bytes go to OnMessageBytesReceived, which decodes a
 * protobuf IntegrationMessage and routes it; decoding errors are logged and not rethrown.
 */
using Common;
using ZenreVex.Common;
using HandTitleParsers;
using ProtoBuf;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;

namespace ZenreVex.Integration
{
    public static class IntegrationHost
    {
        public static void Start()
        {
            if (!IsHostExeExists)
            {
                LogSessions.Main.LogError("Starting host process exe file not found: " + HostExePath);
                return;
            }

            var fileVersion = ZenreVex.Common.FileSystem.GetFileVersion(HostExePath);
            LogSessions.Main.LogMessage($"Starting host process {fileVersion}: \"{HostExePath}\"");
            var _ = Process.Start(new ProcessStartInfo(HostExePath)
            {
                WorkingDirectory =  Environment.CurrentDirectory + @"\integration",
                Arguments = "\""+Environment.CurrentDirectory + @"\logs\integration"+"\"",
            });
        }

        public static void StartPipeServer()
        {
            StartMessagePipeServer("hand2note3", OnMessageBytesReceived);
        }

        private static void StartMessagePipeServer(string pipeName, Action<byte[]> action)
        {
            // The server only reads; replies cannot be sent back over this pipe.
            NamedPipeServerStream server = new NamedPipeServerStream(pipeName, PipeDirection.In);
            LogSessions.Main.LogMessage("Pipe server " + pipeName.Quoted() + " started. Waiting for connections...");

            var bytesBuffer = new byte[1024 * 64];
            while (true)
            {
                server.WaitForConnection();
                // Each connection is read once, so a message must fit the 65536-byte buffer and
                // arrive in a single read; Take(read) copies only the bytes received.
                var read = server.Read(bytesBuffer, 0, bytesBuffer.Length);
                var messageBytes = bytesBuffer.Take(read).ToArray();
                action(messageBytes);
                // Disconnecting lets the same server instance wait for the next client.
                server.Disconnect();
            }
        }

        public static void OnMessageBytesReceived(byte[] bytes)
        {
            try
            {
                MemoryStream streamBody = new MemoryStream(bytes);
                var r = Serializer.Deserialize<IntegrationMessage>(streamBody);
                Workflow.Get<IntegratedMessageHandler>().RouteMessage(r, IntegratedMessageSources.IntegratedModule);
            }
            catch (Exception e)
            {
                LogSessions.Main.LogException("in OnMessageBytesReceived", e);
            }
        }

        public static bool IsHostExeExists => File.Exists(HostExePath);

        public static string HostExePath => 
            Environment.CurrentDirectory + @"\integration\h2nHost.exe";
    }
}
