// Stand-in for ObroRo.Interop.EventLogger (interop of the suite's native application event logger, not available
// here): a small working log that keeps the entries it is given in a file under the temp folder and lists them back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.EventLogger
{
    public class LNAppEventLoggerClass : ILNAppEventLogger
    {
        /// <summary>One log for every process of the machine user; a named mutex keeps writers apart.</summary>
        private static readonly string LogFilePath = Path.Combine(Path.GetTempPath(), "ObroRo.Interop.EventLogger", "AppEventLog.txt");

        private string _source;
        private Queue<string[]> _entriesToRead;

        /// <summary>Names the application that the entries reported afterwards belong to.</summary>
        public void OpenReportSource(string applicationName)
        {
            _source = applicationName ?? string.Empty;
        }

        public void CloseReportSource()
        {
            _source = null;
        }

        /// <summary>Appends one entry: time, application, type, category and message.</summary>
        public void Report(AppEventLoggerTypes type, string category, string message)
        {
            var line = string.Join("\t", new[]
            {
                DateTime.Now.ToString("o", CultureInfo.InvariantCulture),
                Escape(_source),
                ((int)type).ToString(CultureInfo.InvariantCulture),
                Escape(category),
                Escape(message)
            });

            WithLogFile(() =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                File.AppendAllText(LogFilePath, line + Environment.NewLine, Encoding.UTF8);
            });
        }

        /// <summary>Opens the log for reading: Get then hands out its entries in the order they were written.</summary>
        public void Open()
        {
            var entries = new Queue<string[]>();
            WithLogFile(() =>
            {
                if (File.Exists(LogFilePath))
                {
                    foreach (var line in File.ReadAllLines(LogFilePath, Encoding.UTF8))
                    {
                        var fields = line.Split('\t');
                        if (fields.Length == 5)
                        {
                            entries.Enqueue(fields);
                        }
                    }
                }
            });
            _entriesToRead = entries;
        }

        /// <summary>Gives the next entry, or sets isEndOfEvents when none is left.</summary>
        public void Get(ref bool isEndOfEvents, ref DateTime time, ref string applicationName, ref AppEventLoggerTypes type,
                        ref string category, ref string message)
        {
            if (_entriesToRead == null)
            {
                throw new InvalidOperationException("The event log is not open for reading.");
            }

            isEndOfEvents = _entriesToRead.Count == 0;
            if (isEndOfEvents)
            {
                return;
            }

            var fields = _entriesToRead.Dequeue();
            time = DateTime.Parse(fields[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            applicationName = Unescape(fields[1]);
            type = (AppEventLoggerTypes)int.Parse(fields[2], CultureInfo.InvariantCulture);
            category = Unescape(fields[3]);
            message = Unescape(fields[4]);
        }

        private static void WithLogFile(Action action)
        {
            using (var mutex = new Mutex(false, "ObroRo.Interop.EventLogger.AppEventLog"))
            {
                mutex.WaitOne();
                try
                {
                    action();
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        private static string Escape(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string value)
        {
            var result = new StringBuilder(value.Length);
            for (var i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    i++;
                    switch (value[i])
                    {
                        case 't': result.Append('\t'); break;
                        case 'r': result.Append('\r'); break;
                        case 'n': result.Append('\n'); break;
                        default: result.Append(value[i]); break;
                    }
                }
                else
                {
                    result.Append(value[i]);
                }
            }

            return result.ToString();
        }
    }
}
