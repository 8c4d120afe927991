/*
 * Wraps one application event log record and turns the interop event type into the library's
 * LogLevel as the record is built, so callers read a managed level instead of interop codes. Only
 * the constructor, which is internal to the assembly, sets the values, and all of them except
 * Message are read-only afterwards.
 */
using System;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.ToolBox
{
    public class AppEventLogEntry
    {
        internal AppEventLogEntry(string appName, AppEventLoggerTypes logType, DateTime dateTime, string category, string message)
        {
            ApplicationName = appName;
            // Each of the seven known interop types maps one-to-one to a level. Any other value
            // throws, so an entry never exists with an unmapped level.
            switch (logType)
            {
                case AppEventLoggerTypes.ET_SUCCESS:
                    Level = LogLevel.Success;
                    break;
                case AppEventLoggerTypes.ET_ERROR:
                    Level = LogLevel.Error;
                    break;
                case AppEventLoggerTypes.ET_WARNING:
                    Level = LogLevel.Warning;
                    break;
                case AppEventLoggerTypes.ET_INFORMATION:
                    Level = LogLevel.Information;
                    break;
                case AppEventLoggerTypes.ET_AUDIT_SUCCESS:
                    Level = LogLevel.AuditSuccess;
                    break;
                case AppEventLoggerTypes.ET_AUDIT_FAILURE:
                    Level = LogLevel.AuditFailure;
                    break;
                case AppEventLoggerTypes.ET_DIAGNOSTIC:
                    Level = LogLevel.Diagnostic;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("logType");
            }

            DateTime = dateTime;
            Category = category;
            Message = message;
        }

        public string ApplicationName { get; private set; }
        public LogLevel Level { get; private set; }
        public string Category { get; private set; }
        public DateTime DateTime { get; private set; }
        public string Message { get; set; }
    }
}
