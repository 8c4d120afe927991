/*
 * Location and version of the master database as two read-write strings. CLSCompliant(false)
 * excludes the interface from CLS compliance checks.
 */
#region

using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database.Abstract
{
    [ComVisible(true)]
    [CLSCompliant(false)]
    [Guid("10D7D1F7-6649-4894-8917-D88862324F58")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDatabaseSettings : ISettingsBag
    {
        string MasterDatabaseFileFullName { get; set; }
        string MasterDatabaseVersion { get; set; }
    }
}
