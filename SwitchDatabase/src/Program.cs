/*
 * Waits, polling every 100 ms, until no "CalsaLia" process runs, then saves the database server
 * config passed as the first argument and relaunches "CalsaLia.exe".
 */
using System;
using System.Diagnostics;
using System.Threading;
using Common;
using DTO = ZenreVex.Database;

namespace SwitchDatabase
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            Console.WriteLine("Switching database and restarting CalsaLia");

            // The new settings are written only after no "CalsaLia" process remains, so the
            // closing application cannot overwrite the saved server config.
            if (IsH2NProcessRunning())
            {
                Console.WriteLine("Waiting for the process \"CalsaLia.exe\" ends... Please, do NOT KILL the process bacause some statistics data from the previous database will be lost");
                while (IsH2NProcessRunning())
                {
                    Thread.Sleep(100);
                }
            }

            // Throws if no argument was given, after the wait has already finished, so nothing is
            // saved and nothing is started.
            var config = ProtoHelper.Deserialize<DTO.ConfigDbServer>(args[0]);
            // The config carries its own destination path.
            new SaveLoadObjectProto().SaveObject(config.Path, config);

            RunH2N();
        }

        private static bool IsH2NProcessRunning()
        {
            // Matches the process name without the ".exe" extension.
            return Process.GetProcessesByName("CalsaLia").Length > 0;
        }

        private static void RunH2N()
        {
            Process.Start("CalsaLia.exe");
        }
    }
}
