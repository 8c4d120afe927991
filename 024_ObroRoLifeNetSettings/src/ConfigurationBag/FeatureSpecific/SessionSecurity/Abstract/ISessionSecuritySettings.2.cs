using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.SessionSecurity.Abstract
{
    /// <summary>
    /// A bag of session security settings that reflects the current user and user role information.
    /// </summary>
    [Guid("E5C1FF5B-8F16-483C-B3F6-13BDA547F72B")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISessionSecuritySettings
    {
        /// <summary>
        /// Gets the user name. When no user login is implemented this should be left blank by an inproc implementation.
        /// </summary>
        string UserName { get; }

        /// <summary>
        /// Gets the login user role.
        /// </summary>
        UserRolesEnum UserRole { get; }
    }
}
