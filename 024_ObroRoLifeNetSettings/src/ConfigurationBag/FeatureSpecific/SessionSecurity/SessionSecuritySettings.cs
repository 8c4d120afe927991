/*
 * Reports the current user's role and name straight from UserRoleChecker on every read, with
 * nothing stored or cached. A user for whom IsUserAdmin returns true maps to USER_ADMIN_MODE, and
 * anyone else maps to USER_SESSION_MODE.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.SessionSecurity.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.SessionSecurity
{
    internal class SessionSecuritySettings : ISessionSecuritySettings
    {
        #region ISessionSecuritySettings

        public UserRolesEnum UserRole
        {
            get
            {
                if (UserRoleChecker.IsUserAdmin())
                {
                    return UserRolesEnum.USER_ADMIN_MODE;
                }

                return UserRolesEnum.USER_SESSION_MODE;
            }
        }

        public string UserName
        {
            get { return UserRoleChecker.CurrentUserName; }
        }

        #endregion
    }
}
