/*
 * Reads the file version of CalsaLia.exe from the working directory once, in the static
 * constructor, and caches it together with its string form.
 */
using System;
using Common;
using ZenreVex.Common;

namespace ZenreVex
{
    public static class VersionHelper
    {
        static VersionHelper()
        {
            _currentVersion = GetCalsaLiaVersion();
            // Must come after the line above, because CurrentVersion returns _currentVersion.
            _currentVersionString = CurrentVersion.ToString();
        }
        public static Version CurrentVersion => _currentVersion;

        public static string CurrentVersionString => _currentVersionString;

        /// <summary>
        /// Reads the file again on every call, unlike the cached CurrentVersion.
        /// </summary>
        public static Version GetCalsaLiaVersion()
        {
            var path = FileSystem.ToAbsolutePath("CalsaLia.exe", Environment.CurrentDirectory);
            return FileSystem.GetFileVersion(path);
        }

        private static readonly Version _currentVersion;
        private static readonly string _currentVersionString;
    }
}
