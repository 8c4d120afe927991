using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.Abstract;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    /// <summary>
    /// Lets COM callers register the standard services for an application context.
    /// </summary>
    [ComVisible(true)]
    public interface IStandardServicesComRegistrator
    {
        void RegisterApplicationWideServices(string applicationName, string applicationDescription, ApplicationContext applicationContext);

        void RegisterApplicationWideServices(string applicationName, string applicationDescription, string applContext);
    }
}
