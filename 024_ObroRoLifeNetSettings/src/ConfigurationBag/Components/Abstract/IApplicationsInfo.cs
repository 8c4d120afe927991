/*
 * Resolves a companion application's component path in try style: a bool result plus the path in
 * the out parameter. Because the interface is IUnknown-only, it cannot be reached through
 * IDispatch late binding.
 */
#region

using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract
{   
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("4B449852-560C-4F1B-8A81-95B8DB888637")]
    public interface IApplicationsInfo : ISettingsBag
    {
        bool GetComponentPath(ApplicationId applicationId, out string componentPath);
    }
}
