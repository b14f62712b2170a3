using System.Security.Principal;

namespace ZenreVex.Common
{
    /// <summary>
    /// Whether the process runs with administrator rights, which the program needs to reach the
    /// poker clients' windows and traffic.
    /// </summary>
    public static class WindowsRolesHelper
    {
        public static bool IsAdministrator()
        {
            using (var identity = WindowsIdentity.GetCurrent())
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
