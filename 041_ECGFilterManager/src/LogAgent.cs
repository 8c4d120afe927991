/*
 * Writes errors, warnings, info and trace messages to the event logger, which is looked up from
 * ApplicationWideServices on every call. Each formatting overload builds its message with the
 * invariant culture. If formatting or logging throws, the exception is caught and logged through
 * Error(Exception) instead, so a bad format string never reaches the caller.
 */
using System;
using System.Globalization;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ECGFilterManager
{
    internal static class LogAgent
    {
        /// <summary>
        /// Not guarded by try/catch. It is the fallback for every other method here, so a failure
        /// inside it propagates to the caller.
        /// </summary>
        public static void Error(Exception ex)
        {
            ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(ex, LogCategory.NotApplicable);
        }
   
        /// <summary>
        /// Example: Error(ex, "scan {0} failed", id) logs the formatted text together with ex. A
        /// format string that uses {1} with only one argument throws FormatException, and that
        /// exception is logged in its place.
        /// </summary>
        public static void Error(Exception error, string fmt, params object[] args)
        {
            try
            {
                string msg = string.Format(CultureInfo.InvariantCulture, fmt, args);
                ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(msg, error, LogCategory.NotApplicable);
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }

        /// <summary>
        /// Unlike the other overloads, this one logs without a log category.
        /// </summary>
        public static void Error(string fmt, params object[] args)
        {
            try
            {
                string msg = string.Format(CultureInfo.InvariantCulture, fmt, args);
                ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(msg);
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }

        public static void Info(string fmt, params object[] args)
        {
            try
            {
                string msg = string.Format(CultureInfo.InvariantCulture, fmt, args);
                ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogInfo(msg, LogCategory.NotApplicable);
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }

        public static void Warn(string fmt, params object[] args)
        {
            try
            {
                string msg = string.Format(CultureInfo.InvariantCulture, fmt, args);
                ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogWarning(msg, LogCategory.NotApplicable);
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }

        /// <summary>
        /// Goes to LogTrace, with no log category.
        /// </summary>
        public static void Debug(string fmt, params object[] args)
        {
            try
            {
                string msg = string.Format(CultureInfo.InvariantCulture, fmt, args);
                ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogTrace(msg);
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }
    }
}
