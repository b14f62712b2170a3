// Stand-in for the UpToYou updater's runner, uptoyou.client.Runner.exe (the vendor's own). The client's
// Runner.RunUpdater starts it with the queue folder, the application folder and the program's process id;
// it waits for that process to end, moves the queued files (the queue folder mirrors the application
// folder) into place, clears the queue and starts CalsaLia.exe again.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UpToYou.Runner
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string queueDirectory = Path.GetFullPath(args[0]);
            string applicationDirectory = args[1];

            try
            {
                // Polled: Mono's WaitForExit returns at once for a process it did not start.
                var program = Process.GetProcessById(int.Parse(args[2]));
                while (!program.HasExited)
                    Thread.Sleep(100);
            }
            catch (ArgumentException)
            {
                // The program has already ended.
            }

            foreach (string queued in Directory.GetFiles(queueDirectory, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(applicationDirectory, queued.Substring(queueDirectory.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(queued, target, true);
            }
            Directory.Delete(queueDirectory, true);

            Process.Start(new ProcessStartInfo(Path.Combine(applicationDirectory, "CalsaLia.exe"))
            {
                WorkingDirectory = applicationDirectory,
                UseShellExecute = false
            });
        }
    }
}
