using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;


namespace ObroRo.CSS.ToolBox
{
    /// <summary>
    /// Helper class that helps access in easy way to IEventLogger implementation.
    /// Use this instead of IEventLogger auto resolving when calling Logger.Warn(),
    /// Logger.Error() etc.
    /// </summary>
    public static class LogHelper
    {
        public static IAppEventLogger Logger
        {
            // Looked up on every access rather than cached, so it always reflects the service
            // registered at that moment.
            get { return ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger; }
        }
    }
}
