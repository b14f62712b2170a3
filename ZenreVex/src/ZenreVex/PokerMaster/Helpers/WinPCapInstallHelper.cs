using Common;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace ZenreVex.PokerMaster.Helpers
{
    public class WinPCapInstallHelper
    {

        /// <summary>
        /// Installation is judged only by wpcap.dll being present in the system directory.
        /// </summary>
        public static bool IsWinPCapInstalled() => File.Exists(Environment.SystemDirectory + "\\wpcap.dll");


        /// <summary>
        /// Runs the bundled installer silently with /S, then blocks for a fixed 5 seconds.
        /// Completion is not confirmed.
        /// </summary>
        public static void Install()
        {
            ExternalExeHelper.StartProcess(Environment.CurrentDirectory + "\\winpcap\\winpcap.exe", "/S", null);
            Task.Delay(5000).Wait();
        }
    }
}
