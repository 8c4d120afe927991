/*
 * Session security settings: a logoff mode and a maximum login attempt count, both plain
 * read-write ints.
 */
#region

using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.SessionSecurity.Abstract
{
    [ComVisible(true)]
    [Guid("5CD351C0-C882-41a9-BEC1-BF51E329B973")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISessionSecuritySettings : ISettingsBag
    {
        int LogoffMode { get; set; }
        int MaxLoginAttemptCount { get; set; }
    }
}
