using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Linq;

using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox
{
    /// <summary>
    /// Represents default implementation of application event logger.
    /// </summary>
    [ProgId("RS10v1ToolBox.AppEventLogger")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IAppEventLogger))]
    [Guid("2A351C4B-46D0-4754-8160-535F5124B1DE")]
    [ComVisible(true)]
    public class AppEventLogger
        : IAppEventLogger
    {
        private readonly ILNAppEventLogger _logger;

        private bool _isDisposed;
        private readonly object _loggerLock = new object();

        /// <summary>
        /// Creates new instance of <see cref="AppEventLogger"/> class.
        /// </summary>
        /// <param name="applicationName">Contains the name of application
        /// to be written to application event log.</param>
        public AppEventLogger(string applicationName)
        {
            // The COM object is created and the report source opened in the constructor, so a
            // failure in either throws from here.
            _logger = new ObroRo.Interop.EventLogger.LNAppEventLoggerClass();
            ApplicationName = applicationName ?? string.Empty;
            _logger.OpenReportSource(ApplicationName);
        }

        #region IDisposable Members

        /// <summary>
        /// Releases all resources acquired by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implements standard Disposable pattern.
        /// </summary>
        /// <param name="disposing">True if calls comes from Dispose() function,
        /// false when calls comes from the finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing. The COM object is released only on
            // the disposing path.
            if(!_isDisposed)
            {
                if(disposing)
                {
                    _logger.CloseReportSource();
                    // Any call made after this reaches a released COM object. LogMessage catches
                    // that failure and writes to Trace instead. A managed logger (a stand-in for
                    // the COM class) has no wrapper to release.
                    if(Marshal.IsComObject(_logger))
                    {
                        Marshal.ReleaseComObject(_logger);
                    }
                }

                _isDisposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Obtains short but localized essential information about the exception.
        /// in a string format suitable to writing to application log or to display to
        /// user.
        /// </summary>
        /// <param name="error">Contains exception instance to obtain message for.</param>
        /// <returns>Returns string containing short information about the exception.</returns>
        public static string GetShortExceptionMessage(Exception error)
        {
            return GetShortExceptionMessage(error, false);
        }

        /// <summary>
        /// Obtains short but localized essential information about the exception.
        /// in a string format suitable to writing to application log or to display to
        /// user.
        /// </summary>
        /// <param name="error">Contains exception instance to obtain message for.</param>
        /// <param name="isExpectedError">Indicates that exception is expected.</param>
        /// <returns>Returns string containing short information about the exception.</returns>
        public static string GetShortExceptionMessage(Exception error, bool isExpectedError)
        {
            // Unless the error is expected or a ResuscitationSuiteException, the text is wrapped
            // in the localized pointer to the event log.
            if(!isExpectedError && !(error is ResuscitationSuiteException))
            {
                return string.Format(LocalizableStrings.UnexpectedErrorSeeEventLogFormatString, InternalGetMessageWithInner(error));
            }

            return InternalGetMessageWithInner(error);
        }

        private static string InternalGetMessageWithInner(Exception error)
        {
            // HideInner limits the text to the top-level message, whether or not it is wrapped.
            if(error is ResuscitationSuiteException && ((ResuscitationSuiteException)error).HideInner)
            {
                return error.Message;
            }

            // The error must not be null. Outer "A" with inner "B" and innermost "C" gives A, two
            // newlines, B, three newlines, C and a trailing newline.
            StringBuilder messageBuilder = new StringBuilder(error.Message);
            for(Exception innerError = error.InnerException; innerError != null; innerError = innerError.InnerException)
            {
                messageBuilder.AppendLine();
                messageBuilder.AppendLine();
                messageBuilder.AppendLine(innerError.Message);
            }

            return messageBuilder.ToString();
        }

        /// <summary>
        /// Gets full information about the exception for deep
        /// analyzedable error logging.
        /// </summary>
        /// <param name="error">Contains exception instance to obtain message for.</param>
        /// <returns>Returns string containing full information about the exception.</returns>
        public static string GetExceptionMessageWithTrace(Exception error)
        {
            // ToString includes the type, message, inner exceptions and stack traces. A null error
            // throws.
            return error.ToString();
        }

        /// <summary>
        /// Gets the application name which is written into the database with all events.
        /// </summary>
        public string ApplicationName { get; private set; }

        #region Logging methods over LifenetInterfaceDefs based library
        #region ILNAppEventLogger Members

        /// <summary>
        /// Writes information to application event log.
        /// </summary>
        /// <param name="message">Contains info message text.</param>
        /// <param name="category">Log category for this item.</param>
        public void LogInfo(string message, LogCategory category = LogCategory.Application)
        {
            LogMessage(AppEventLoggerTypes.ET_INFORMATION, category, message);
        }

        /// <summary>
        /// Writes trace message to application event log.
        /// </summary>
        /// <param name="message">Contains diagnostic information message.</param>
        public void LogTrace(string message)
        {
            LogMessage(AppEventLoggerTypes.ET_DIAGNOSTIC, LogCategory.Diagnostic, message);
        }

        /// <summary>
        /// Writes trace information only in debug builds.
        /// </summary>
        /// <param name="message">Contains diagnostic information message.</param>
        public void DebugLogTrace(string message)
        {
            DebugLogTraceInternal(message);
        }

        /// <summary>
        /// The call to this method is removed when this assembly is built without DEBUG.
        /// DebugLogTrace then does nothing, but it remains public.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugLogTraceInternal(string message)
        {
            LogTrace(message);
            Trace.TraceInformation(message);
        }

        /// <summary>
        /// Logs warning.
        /// </summary>
        /// <param name="message">Contains warning message.</param>
        /// <param name="category">Log category for this item.</param>
        public void LogWarning(string message, LogCategory category = LogCategory.Application)
        {
            LogMessage(AppEventLoggerTypes.ET_WARNING, category, message);
        }

        /// <summary>
        /// Logs warning with optional error information.
        /// </summary>
        /// <param name="message">Contains warning message.</param>
        /// <param name="error">Contains error instance.</param>
        /// <param name="category">Log category for this item.</param>
        public void LogWarning(string message, Exception error, LogCategory category = LogCategory.Application)
        {
            // One newline follows the caller's message here, while the overloads that take only an
            // exception use two.
            LogWarning(message + Environment.NewLine + GetExceptionMessageWithTrace(error), category);
        }
        
        /// <summary>
        /// Logs warning about the occurred exception.
        /// </summary>
        /// <param name="error">Contains exception instance.</param>
        /// <param name="category">Log category for this item.</param>
        public void LogWarning(Exception error, LogCategory category = LogCategory.Application)
        {
            LogWarning(error.Message + Environment.NewLine + Environment.NewLine + GetExceptionMessageWithTrace(error), category);
        }

        /// <summary>
        /// Logs error
        /// </summary>
        /// <param name="message">Contains error message.</param>
        /// <param name="category">Log category for this item.</param>
        public void LogError(string message, LogCategory category = LogCategory.Application)
        {
            LogMessage(AppEventLoggerTypes.ET_ERROR, category, message);
        }

        /// <summary>
        /// Logs error.
        /// </summary>
        /// <param name="message">Contains error message.</param>
        public void LogError(string message)
        {
            // A call with only a message binds to this overload rather than the one with an
            // optional category, and logs under the same category.
            LogMessage(AppEventLoggerTypes.ET_ERROR, LogCategory.Application, message);
        }

        /// <summary>
        /// Logs error that happened.
        /// </summary>
        /// <param name="error">Contains exception instance.</param>
        /// <param name="category">Log category for this item.</param>
        public void LogError(Exception error, LogCategory category = LogCategory.Application)
        {
            LogError(error.Message + Environment.NewLine + Environment.NewLine + GetExceptionMessageWithTrace(error), category);
        }

        /// <summary>
        /// Logs error with additional information.
        /// </summary>
        /// <param name="message">Contains error message string.</param>
        /// <param name="error">Contains exception instance.</param>
        /// <param name="category">Log category for this item.</param>
        public void LogError(string message, Exception error, LogCategory category = LogCategory.Application)
        {
            LogError(message + Environment.NewLine + GetExceptionMessageWithTrace(error), category);
        }

        /// <summary>
        /// Writes message of the specified type, category and with the message text
        /// provided.
        /// </summary>
        /// <param name="logType">Contains log type.</param>
        /// <param name="category">Log category for this item.</param>
        /// <param name="message">Contains message.</param>
        public virtual void LogMessage(AppEventLoggerTypes logType, LogCategory category, string message)
        {
            // The lock serializes calls on the single COM object. A failed write never propagates:
            // the error and the message go to Trace instead.
            lock(_loggerLock)
            {
                try
                {
                    _logger.Report(logType, category.ToLocalizedString(), message);
                }
                catch(Exception error)
                {
                    Trace.TraceError(string.Format(CultureInfo.InvariantCulture, "Unable to write to event log. Error: {0}", error));
                    Trace.WriteLine(message, logType.ToString());
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes information that application have been started to event log.
        /// </summary>
        public void LogApplicationStart()
        {
            String productVersion = ApplicationWideServices.Lookup<IProductInfoService>().ProductVersion.ToString();
            String message = string.Format(LocalizableStrings.EventLogMessageApplicationStartedFormatString,
                                            ApplicationName, productVersion);
            LogMessage(AppEventLoggerTypes.ET_INFORMATION, LogCategory.Audit, message);
        }

        /// <summary>
        /// Writes information that application have been exited to event log.
        /// </summary>
        public void LogApplicationExit()
        {
            String productVersion = ApplicationWideServices.Lookup<IProductInfoService>().ProductVersion.ToString();
            String message = string.Format(LocalizableStrings.EventLogMessageApplicationExitedFormatString,
                                           ApplicationName, productVersion);
            LogMessage(AppEventLoggerTypes.ET_INFORMATION, LogCategory.Audit, message);
        }

        /// <summary>
        /// Logs information to application event log using the provided format provider and message pattern
        /// passed in the string argument.
        /// </summary>
        /// <param name="formatProvider">Contains format provider in order to get localized
        /// parameter strings.</param>
        /// <param name="formatString">Contains message string as a format string.</param>
        /// <param name="parameters">Contains parameters of the message string.</param>
        public void LogInfo(IFormatProvider formatProvider, string formatString, params object[] parameters)
        {
            // A mismatched format string throws FormatException here, before LogMessage's catch
            // can take it.
            LogInfo(string.Format(formatProvider, formatString, parameters), LogCategory.Application);
        }

        #endregion
        /// <summary>
        /// Provides all application events that have been found in the event log for the passed in applications.
        /// </summary>
        public static IEnumerable<AppEventLogEntry> List(params string[] applicationNames)
        {
            // Events are read through a separate COM logger instance, independent of any instance
            // used for writing.
            using(DisposableCom<ILNAppEventLogger> disposableLogger = new DisposableCom<ILNAppEventLogger>(new ObroRo.Interop.EventLogger.LNAppEventLoggerClass()))
            {
                disposableLogger.Value.Open();
                // The value set here is overwritten by the first Get, which decides whether the
                // loop runs at all.
                bool isEndOfEvents = true;

                List<AppEventLogEntry> entryList = new List<AppEventLogEntry>();
                DateTime time = default(DateTime);
                string applicationName = null;
                AppEventLoggerTypes type = default(AppEventLoggerTypes);
                string category = null, message = null;
                disposableLogger.Value.Get(ref isEndOfEvents, ref time, ref applicationName, ref type, ref category, ref message);
                // Each Get fills the next entry. The values returned together with the end flag
                // are never added.
                while(!isEndOfEvents)
                {
                    if(IsMatch(applicationNames, applicationName))
                    {
                        entryList.Add(new AppEventLogEntry(applicationName, type, time, category, message));
                    }
                    disposableLogger.Value.Get(ref isEndOfEvents, ref time, ref applicationName, ref type, ref category,
                                               ref message);
                }

                // The list is fully built before return, so every event is read while the reader
                // is still open.
                return entryList;
            }
        }

        private static bool IsMatch(IEnumerable<string> allowedApplications, string appName)
        {
            // A null array, or any null or empty name in it, matches every event. Names compare
            // ignoring case. List() with no arguments passes an empty array and so matches
            // nothing.
            return allowedApplications == null || allowedApplications.Any(x => string.IsNullOrEmpty(x) || string.Compare(x, appName, true) == 0);
        }
    }
}
