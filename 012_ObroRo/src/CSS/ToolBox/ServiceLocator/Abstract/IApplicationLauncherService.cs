/*
 * A service that runs an application by its id and tells whether that application can be run.
 */
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    [ComVisible(true)]
    public interface IApplicationLauncherService : IService
    {
        void RunApplication(ApplicationId appId);

        bool CanRunApplication(ApplicationId appId);
    }
}
