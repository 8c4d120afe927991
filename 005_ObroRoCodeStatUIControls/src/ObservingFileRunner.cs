using System;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.CSS.ToolBox.Exceptions;

namespace ObroRo.CodeStat.UI.Controls
{
    /// <summary>
    /// Observes the file in the background.
    /// </summary>
    public sealed class ObservingFileRunner : IDisposable
    {
        /// <summary>
        /// Opens a file with its associated program. A change is detected only through the file's
        /// last write time in UTC.
        /// </summary>
        private DateTime _originalModificationUtc;
        private readonly string _filePath;

        private bool _wasStarted;
        private Process _runningProcess;

        private bool _disposed;

        public ObservingFileRunner(string filePath)
        {
            if (filePath == null) throw new ArgumentNullException("filePath");

            _filePath = filePath;
        }

        /// <summary>
        /// Starts execution of the file.
        /// </summary>
        public void Run()
        {
            if (_disposed) throw new ObjectDisposedException(GetType().FullName);
            // Run may be called only once. The timestamp below is read before launch, so any write
            // made by the opened program counts as a change.
            if (_wasStarted) throw new InvalidOperationException();

            // remark: I have never encountered an issue with use of LastWriteTime
            // when experimenting with 16.8 case viewer.
            // Some of the user reports that the file will be edited, but will not modify
            // the case.
            // Since the "modification" timestamp is the only way of detecting changes
            // in observed files, I don't see any better solution that would stay
            // backward compatible with 16.8 case viewer
            _originalModificationUtc = File.GetLastWriteTimeUtc(_filePath);

            try
            {
                // Process.Start returns null when the file is handed to an already running
                // process. In that case WaitForExit returns false without waiting.
                _runningProcess = Process.Start(_filePath);
                _wasStarted = true;
            }
            catch (Win32Exception ex)
            {
                // Only a failed launch is wrapped; other exceptions pass through unchanged.
                throw new ResuscitationSuiteException(
                    LocalizableSharedStrings.UnableToOpenFile, ex);
            }
        }

        /// <summary>
        /// Blocks execution on current thread until file is closed.
        /// Returns true in case that file progress was really waited for.
        /// Return false in case that process already quited by itself and the execution
        /// of file was finished.
        /// </summary>
        /// <returns>Returns false if file process was already closed; true otherwise.</returns>
        public bool WaitForExit()
        {
            if (_disposed) throw new ObjectDisposedException(GetType().FullName);
            if (!_wasStarted) throw new InvalidOperationException();

            if (_runningProcess != null)
            {
                _runningProcess.WaitForExit();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any difference counts, including a time moved earlier. An edit that leaves the write
        /// time unchanged is not detected.
        /// </summary>
        public bool IsFileChanged()
        {
            DateTime newModificationUtc = File.GetLastWriteTimeUtc(_filePath);
            return newModificationUtc != _originalModificationUtc;
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            // Disposing releases only the process handle; the launched program keeps running.
            if (_runningProcess != null)
                _runningProcess.Dispose();

            _runningProcess = null;
            _disposed = true;
        }
    }
}
