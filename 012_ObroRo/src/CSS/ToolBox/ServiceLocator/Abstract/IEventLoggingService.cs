/*
 * A service that gives the application event logger.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    [ComVisible(true)]
    public interface IEventLoggingService : IService
    {
        IAppEventLogger EventLogger { get; }
    }
}
