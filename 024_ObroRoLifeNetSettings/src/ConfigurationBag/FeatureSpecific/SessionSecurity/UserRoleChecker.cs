/*
 * Answers two questions about the Windows account that runs the process, each time getting and
 * disposing a fresh WindowsIdentity instead of caching one.
 */
using System.Security.Principal;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.SessionSecurity
{
    /// <summary>
    /// Role and name of the account the process runs under.
    /// </summary>
    internal static class UserRoleChecker
    {
        public static bool IsUserAdmin()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                // Checks the token's own groups, so under UAC an unelevated administrator gets
                // false.
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public static string CurrentUserName
        {
            get
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    return identity.Name;
                }
            }
        }
    }
}
