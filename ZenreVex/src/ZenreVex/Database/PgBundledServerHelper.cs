using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// Drives the PostgreSQL server the program runs itself, through pg_ctl and initdb: those in
    /// pgsql\bin beside the program, or else the machine's own installation.
    /// </summary>
    public static class PgBundledServerHelper
    {
        public static string BinDirectory
        {
            get
            {
                string bundled = Path.Combine(Environment.CurrentDirectory, "pgsql", "bin");
                if (Directory.Exists(bundled) || !Directory.Exists("/usr/lib/postgresql"))
                    return bundled;
                return Directory.GetDirectories("/usr/lib/postgresql").Select(h => Path.Combine(h, "bin")).OrderBy(h => h).LastOrDefault() ?? bundled;
            }
        }

        public static bool IsServerActive(string dataDirectory, Session session)
        {
            // pg_ctl status exits with 0 only while a server runs on this data directory.
            bool isActive = Run("pg_ctl", $"status -D \"{dataDirectory}\"") == 0;
            session?.LogMessage($"Bundled server at \"{dataDirectory}\" is active: {isActive}");
            return isActive;
        }

        /// <summary>
        /// Starts the server and waits until it accepts connections.
        /// </summary>
        public static void StartServer(string dataDirectory, int port)
        {
            int exitCode = Run("pg_ctl", $"start -w -D \"{dataDirectory}\" -o \"-p {port}\" -l \"{Path.Combine(dataDirectory, "server.log")}\"");
            if (exitCode != 0)
                throw new InvalidOperationException($"Failed to start the database server at \"{dataDirectory}\" (pg_ctl exit code {exitCode}).");
        }

        /// <summary>
        /// Creates a new database cluster in dataDirectory whose superuser and password are those
        /// of the connection.
        /// </summary>
        public static void InitCluster(string dataDirectory, ServerConnection sc)
        {
            string pwFile = Path.GetTempFileName();
            try
            {
                File.WriteAllText(pwFile, sc.Password);
                int exitCode = Run("initdb", $"-D \"{dataDirectory}\" -U \"{sc.User}\" -E UTF8 -A md5 --pwfile=\"{pwFile}\"");
                if (exitCode != 0)
                    throw new InvalidOperationException($"Failed to initialize the database cluster at \"{dataDirectory}\" (initdb exit code {exitCode}).");
            }
            finally
            {
                File.Delete(pwFile);
            }
        }

        private static int Run(string tool, string arguments)
        {
            string exe = Path.Combine(BinDirectory, tool);
            if (!File.Exists(exe) && File.Exists(exe + ".exe"))
                exe += ".exe";

            // The output is not redirected: the started server would inherit and hold the pipe.
            using (var process = Process.Start(new ProcessStartInfo(exe, arguments) { UseShellExecute = false, CreateNoWindow = true }))
            {
                process.WaitForExit();
                LogSessions.Database.LogMessage($"{tool} {arguments}: exit code {process.ExitCode}");
                return process.ExitCode;
            }
        }
    }
}
