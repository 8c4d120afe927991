/*
 * Exposes one application's settings as an ISettingsDictionary from the interop definitions,
 * rather than as the typed properties the feature-specific groups use.
 */
#region

using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.ApplicationSpecific.Abstract
{
    [Guid("B725A742-BA9D-46F2-9A1F-A19D6391F4D1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IApplicationSpecificSettings
    {
        ISettingsDictionary ApplicationSettings { get; }
    }
}
