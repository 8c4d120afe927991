/*
 * Maps each database access level to the localized role name shown to users.
 */
using System;
using ObroRo.CodeStatDataAccess.Resources;

namespace ObroRo.CodeStatDataAccess
{
    public static class DatabaseAccessLevelExtensions
    {
        #region Public methods

        public static string ToLocalizedString(this DatabaseAccessLevel accessLevel)
        {
            switch (accessLevel)
            {
                case DatabaseAccessLevel.Unknown:
                    return LocalizableStrings.UserRoleUnknown;

                case DatabaseAccessLevel.Administrator:
                    return LocalizableStrings.UserRoleAdministrator;

                // ReadWrite maps to the user role text and ReadOnly to the guest role text, not to
                // texts named after the enum members.
                case DatabaseAccessLevel.ReadWrite:
                    return LocalizableStrings.UserRoleUser;

                case DatabaseAccessLevel.ReadOnly:
                    return LocalizableStrings.UserRoleGuest;

                // Any value outside the four named members, such as an integer cast to the enum,
                // throws instead of falling back to a default text.
                default:
                    throw new ArgumentOutOfRangeException("accessLevel");
            }
        }

        #endregion

    }
}
