using System.Security.Principal;

namespace DorneZa.SimLauncherX.Utilities
{
    public static class SystemInfo
    {
        /// <summary>
        /// True when the program runs with administrator rights (needed to write below Program
        /// Files).
        /// </summary>
        public static bool IsAdministrator
        {
            get
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
        }
    }
}
