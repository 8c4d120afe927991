/*
 * The logging entry points for COM and .NET callers, at info, trace, warning and error level.
 * Seven of the methods take a category that defaults to Application, and LogMessage needs both the
 * level and the category.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    /// <summary>
    /// Writes to the application event log under the name of the application.
    /// </summary>
    [ComVisible(true)]
    public interface IAppEventLogger : IDisposable
    {
        void LogInfo(string message, LogCategory category = LogCategory.Application);

        void LogTrace(string message);

        void DebugLogTrace(string message);

        void LogWarning(string message, LogCategory category = LogCategory.Application);

        void LogWarning(string message, Exception error, LogCategory category = LogCategory.Application);

        void LogWarning(Exception error, LogCategory category = LogCategory.Application);

        void LogError(string message, LogCategory category = LogCategory.Application);

        /// <summary>
        /// A call with only a message binds to this overload, not to the one with the defaulted
        /// category. C# prefers the candidate that needs no default arguments.
        /// </summary>
        void LogError(string message);

        void LogError(Exception error, LogCategory category = LogCategory.Application);

        void LogError(string message, Exception error, LogCategory category = LogCategory.Application);

        void LogMessage(AppEventLoggerTypes logType, LogCategory category, string message);
    }
}
