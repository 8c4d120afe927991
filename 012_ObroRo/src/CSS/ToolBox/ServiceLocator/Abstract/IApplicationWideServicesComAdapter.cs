/*
 * There are seven getters, one for each service interface. They are typed so that COM callers need
 * no generic lookup such as ApplicationWideServices.Lookup<T>, which COM cannot call.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    /// <summary>
    /// Gives COM callers the services registered in ApplicationWideServices.
    /// </summary>
    [ComVisible(true)]
    public interface IApplicationWideServicesComAdapter
    {
        IApplicationNameService GetApplicationNameService();

        IEventLoggingService GetEventLoggingService();

        IProductInfoService GetProductInfoService();

        IConfigurationService GetConfigurationService();

        IUserInteractionService GetUserInteractionService();

        ITempFileService GetTempFileService();

        IApplicationLauncherService GetApplicationLauncherService();
    }
}
