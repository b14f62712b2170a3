/*
 * Runs an IUpdateStartupHandler's migration only once per version, using ConfigUpdates to record
 * which versions have already run.
 */
using System;
using Common;
using Gurock.SmartInspect;
using ZenreVex;
using ZenreVex.Common;

namespace ZenreVex
{
    public class UpdateFirstRunner
    {
        public static void Run(IUpdateStartupHandler updateStartupHandler)
        {
            if (!ConfigUpdates.Instance.IsRunned(updateStartupHandler.Version))
            {
                var situation = $"On {updateStartupHandler.Version} first startup";
                LogSessions.Main.EnterMethod(situation);


                // If the handler throws, OnRunned and LeaveMethod are skipped, so the version
                // stays unmarked and the migration runs again on the next startup.
                updateStartupHandler.OnUpdatedFirstRun();

                ConfigUpdates.Instance.OnRunned(updateStartupHandler.Version);
                
                LogSessions.Main.LeaveMethod(situation);
            }
        }
    }
}
