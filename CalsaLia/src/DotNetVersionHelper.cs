using Microsoft.Win32;

namespace CalsaLia
{
    /// <summary>
    /// Reads the installed .NET Framework 4.x release number from the registry.
    /// </summary>
    public static class DotNetVersionHelper
    {
        /// <summary>
        /// The smallest "Release" value of .NET Framework 4.7.2.
        /// </summary>
        private const int Release472 = 461808;

        public static bool Is472OrHigher()
        {
            using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                .OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                return key?.GetValue("Release") is int release && release >= Release472;
            }
        }
    }
}
