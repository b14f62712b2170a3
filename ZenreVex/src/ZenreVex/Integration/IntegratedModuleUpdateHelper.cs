using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ActionFiltering;
using Common;
using ZenreVex.Common;
using ZenreVex.Updater;
using UpToYou.Client;
using UpToYou.Core;
using LogSessions = ZenreVex.Common.LogSessions;

namespace ZenreVex.Integration
{
    public class IntegratedModuleUpdateHelper
    {
        /// <summary>
        /// Fixed once at type initialisation from the current directory, so a later directory
        /// change has no effect.
        /// </summary>
        private static readonly string internalModulesPath =
            Environment.CurrentDirectory + "\\external\\" + (Environment.Is64BitOperatingSystem ? "x64" : "x86");

        private static readonly string moduleLoaderPath = Environment.CurrentDirectory + "\\external";

        public static void LogVersions()
        {
            LogModule("ipc.dll");

            foreach (IntegrationRoomInfo integrationRoomInfo in IntegrationProcessRegistry.IntegrationRooms)
            {
                LogModule(integrationRoomInfo.IntegratedProcessName);
                // Injected rooms also ship a DLL with the same base name as the executable.
                if (integrationRoomInfo.IsInjected)
                    LogModule(integrationRoomInfo.IntegratedProcessName.Replace(".exe", ".dll"));
            }

            LogModule(IntegrationProcessRegistry.PrimaryEmulatorEntry.ProcessName);
            LogModule(IntegrationProcessRegistry.EmulatorDllName);
        }

        private static void LogModule(string moduleName)
        {
            // A missing file is only warned about; its version is still logged, as null.
            if (!File.Exists(GetModuleFilePath(moduleName)))
                LogSessions.Main.LogWarning($@"{GetModuleFilePath(moduleName)} doesn't exists");

            LogSessions.Main.LogString($@"{moduleName} version", GetModuleVersion(moduleName));
        }

        public static async Task UpdateProcessFiles(string integratedProcessName)
        {
            // Uses the bitness of the running process, not of the OS, so a 32-bit process on a
            // 64-bit OS looks for the x86 package.
            var bitness = IntPtr.Size == 8 ? "x64" : "x86";
            integratedProcessName = $@"{bitness}\{integratedProcessName}";
            var integratedProcessFileName = FileSystem.AddExeExtensionIfAbsent(integratedProcessName);
            // Takes the first package for this file that is not yet installed; null means nothing
            // is pending and the method does nothing.
            var update = UpdateModule.ApplicationUpdateContext.AllUpdates
                .Where(m => m.PackageMetadata.VersionProviderFile.Path.Value.EndsWith(integratedProcessFileName))
                .FirstOrDefault(m => !ApplicationContextEx.IsInstalled(m, UpdateModule.ApplicationUpdateContext));

            if (update != null)
            {
                // Required updates and optional manual ones always install; only optional
                // automatic ones honour the user's per-package switch.
                if (!update.UpdatePolicy.IsRequired && update.UpdatePolicy.IsAuto)
                {
                    if (!ConfigUpdates.IsAutoUpdateEnabled(update.PackageMetadata.Name))
                    {
                        LogSessions.Update.LogWarning(
                            $@"There is an update for {integratedProcessName.Quoted()} but the auto update has been disabled by the user");
                        return;
                    }
                }

                LogSessions.Update.LogMessage($@"Updating {integratedProcessName} to package {update}...");
                var upToDateFileInstallationResult = await ApplicationContextEx
                    .DownloadAndInstallAsync(update, UpdateModule.ApplicationUpdateContext);
                // A result that is neither completed nor needing the runner is not logged.
                if (upToDateFileInstallationResult.IsCompleted)
                    LogSessions.Update.LogMessage($@"{integratedProcessName.Quoted()} module has been successfully updated");
                else if (upToDateFileInstallationResult.IsRunnerExecutionRequired)
                    LogSessions.Update.LogWarning("In order to complete the installation of " +
                                                  $"{integratedProcessName.Quoted()} an application restart is required. " +
                                                  "User has not been prompted because it is an unexpected behaviour.");
            }
        }

        private static bool IsModuleNameMatches(string moduleName, string packageName)
        {
            return packageName.Contains(@"\" + moduleName + ".") || packageName.StartsWith(moduleName + ".") ||
                   packageName.EndsWith(moduleName);
        }

        public static string GetModuleVersion(string moduleName)
        {
            var filePath = GetModuleFilePath(moduleName);

            // Null when the file is absent, rather than throwing.
            return !File.Exists(filePath) ? (string) null : FileVersionInfo.GetVersionInfo(filePath).FileVersion;
        }

        public static string GetModuleFilePath(string moduleName)
        {
            // A name already carrying a bitness folder resolves under "external", e.g. "x64\a.exe"
            // gives "external\x64\a.exe". Any other name goes under the OS-bitness folder.
            return moduleName.StartsWith("x64") || moduleName.StartsWith("x86")
                ? moduleLoaderPath + "\\" + moduleName
                : internalModulesPath + "\\" + moduleName;
        }
    }
}
