/*
 * Static helpers, mostly extension methods on FileSystemInfo, that tell files from directories and
 * wait until a file or directory is no longer held by another process. They also clear read-only
 * flags, delete items and move them into a destination directory. Lock detection tries an
 * exclusive read/write open; a directory counts as locked when any entry under it is locked.
 * MoveTo renames on a name clash by inserting a four-digit counter, while TryMoveContents keeps
 * original names and skips anything CheckInUse reports. Failures are rethrown as
 * ImportingServiceException or ConfigurationException, with messages taken from the resource
 * classes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using ObroRo.CSS.ToolBox;
using ObroRo.ImportingService.Common.Exceptions;
using ObroRo.ImportingService.Common.Extensions;
using ObroRo.ImportingService.Common.Resources;

namespace ObroRo.ImportingService.Common
{
    /// <summary>
    /// Helper methods for located with System.IO.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This refactored code was written before we had Visual Studio static code metrics. Cannot fix since it would cause code duplication.")]
    public static class FileSystemHelper
    {
        /// <summary>
        /// Highest counter CreateName tries, which matches the four digits the counter is padded
        /// to.
        /// </summary>
        private const int MaxFileVersion = 9999;

        /// <summary>
        /// Waits the for access.
        /// </summary>
        /// <param name="fileSystemInfo">The file system info.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">fileSystemInfo</exception>
        public static bool WaitForAccess([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "The check is made on the next else statement")] this FileSystemInfo fileSystemInfo, int timeout)
        {
            if (fileSystemInfo == null)
            {
                throw new ArgumentNullException("fileSystemInfo");
            }

            // Anything without the Directory attribute bit goes to WaitForFile and everything else
            // to WaitForDirectory, so the runtime type of the argument has to agree with its
            // attribute for the cast to succeed.
            if (!IsFile(fileSystemInfo))
            {
                return WaitForDirectory((DirectoryInfo)fileSystemInfo, timeout);
            }

            return WaitForFile((FileInfo)fileSystemInfo, timeout);
        }

        /// <summary>
        /// Waits the for file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">file</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "The parameter is checked for null.")]
        public static bool WaitForFile(FileInfo file, int timeout)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            // waitTime adds 500 per pass whether or not WaitForChanged returned early, so it
            // counts passes rather than measuring elapsed time.
            int waitTime = 0;
            var locked = true;

            using (FileSystemWatcher fileSystemWatcher = new FileSystemWatcher(file.DirectoryName, file.Name))
            {
                // With timeout 2000 the lock is checked at waitTime 0, 500, 1000, 1500 and 2000:
                // up to five passes and about 2.5 seconds at most. A negative timeout skips the
                // loop and returns false.
                while (locked && waitTime <= timeout)
                {
                    // The watcher wakes the loop early when the file changes, otherwise the call
                    // times out after 500 ms. Its result is ignored; only the lock check below
                    // decides.
                    fileSystemWatcher.WaitForChanged(WatcherChangeTypes.Changed, 500);
                    waitTime += 500;
                    // IsLocked may clear the file's read-only attribute. It throws
                    // ImportingServiceException if the file or its folder no longer exists, which
                    // ends the wait.
                    locked = file.IsLocked();
                }
            }

            // True means an exclusive read/write open succeeded within the allowed passes.
            return !locked;
        }

        /// <summary>
        /// Waits the for directory.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public static bool WaitForDirectory(DirectoryInfo directory, int timeout)
        {
            // Same pass counting as WaitForFile, with 500 added per pass.
            int waitTime = 0;
            var locked = true;

            using (FileSystemWatcher fileSystemWatcher = new FileSystemWatcher(directory.FullName))
            {
                while (locked && waitTime <= timeout)
                {
                    var counter = 0;
                    // Before each pass, waits up to 15 × 500 ms = 7.5 s for the directory itself
                    // to become openable. This time is not added to waitTime, so the total wait
                    // can exceed timeout.
                    while (IsDirHandleInvalid(directory) && counter < 15)
                    {
                        ++counter;
                        Thread.Sleep(500);
                    }

                    // An early wake-up on a change only shortens the pass; the lock test below is
                    // what ends the loop.
                    fileSystemWatcher.WaitForChanged(WatcherChangeTypes.Changed, 500);
                    waitTime += 500;

                    // A directory with no files at its top level stays locked even when nothing in
                    // it is held, because subdirectories do not count here. It is reported ready
                    // only once at least one file appears directly in it and no entry anywhere
                    // under it is locked.
                    locked = IsLocked(directory) || (directory.GetFiles().Length == 0);
                }
            }

            return !locked;
        }

        /// <summary>
        /// Tries to open a handle on the directory itself, using the backup-semantics flag that
        /// CreateFile needs to open directories. Returns true when the open fails. The using block
        /// closes a successful handle at once, so the probe holds nothing open.
        /// </summary>
        private static bool IsDirHandleInvalid(DirectoryInfo directory)
        {
            using (SafeFileHandle handle = NativeMethods.CreateFile(
                directory.FullName,
                NativeMethods.GenericRights.GenericAll,
                NativeMethods.FileShareMode.FileShareRead | NativeMethods.FileShareMode.FileShareWrite | NativeMethods.FileShareMode.FileShareDelete,
                IntPtr.Zero,
                NativeMethods.FileCreationDisposition.OpenExisting,
                NativeMethods.FileAttributes.FileFlagBackupSemantics | NativeMethods.FileAttributes.FileFlagOverlapped | NativeMethods.FileAttributes.FileAttributeEncrypted,
                IntPtr.Zero))
            {
                return handle.IsInvalid;
            }
        }

        /// <summary>
        /// Determines whether [is locked] [the specified file system info].
        /// </summary>
        /// <param name="fileSystemInfo">The file system info.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">fileSystemInfo</exception>
        public static bool IsLocked([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "The Variable is check if null on the follow if else statement")]this FileSystemInfo fileSystemInfo)
        {
            if (fileSystemInfo == null)
            {
                throw new ArgumentNullException("fileSystemInfo");
            }

            // The casts make overload resolution pick the private FileInfo and DirectoryInfo
            // overloads, which are more specific than this one. The directory overload calls back
            // here for each entry, which walks the whole tree.
            if (!IsFile(fileSystemInfo))
            {
                return IsLocked((DirectoryInfo)fileSystemInfo);
            }

            return IsLocked((FileInfo)fileSystemInfo);
        }

        /// <summary>
        /// Determines whether [is locked] [the specified file].
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">file</exception>
        /// <exception cref="ObroRo.ImportingService.Common.Exceptions.ImportingServiceException"></exception>
        /// <exception cref="ObroRo.ImportingService.Common.Exceptions.ImportingServiceException"></exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Null check happens in the begin of the method.")]
        private static bool IsLocked(this FileInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            FileStream stream = null;

            try
            {
                // Refresh reloads the attributes, so IsReadOnly reflects the file on disk now and
                // not when the FileInfo was created.
                file.Refresh();
                // A read-only file cannot be opened for ReadWrite, so the flag is cleared first.
                // This permanently changes the file's attributes as a side effect of the check.
                if (file.IsReadOnly)
                {
                    file.IsReadOnly = false;
                }

                // FileShare.None makes the open fail with an IOException if any other handle has
                // the file open, which is what marks it as locked. On success the stream is
                // disposed in finally and false is returned.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                return false;
            }
            catch (FileNotFoundException fileNotFound)
            {
                // FileNotFoundException and DirectoryNotFoundException derive from IOException and
                // are caught first. A missing file or folder therefore raises
                // ImportingServiceException instead of being reported as locked.
                throw new ImportingServiceException(string.Format(CultureInfo.InvariantCulture,
                    NonLocalizableStrings.FileNotFound, file.FullName), fileNotFound);
            }
            catch (DirectoryNotFoundException directoryNotFound)
            {
                throw new ImportingServiceException(string.Format(CultureInfo.InvariantCulture,
                    NonLocalizableStrings.InvalidFileDirectory, file.FullName), directoryNotFound);
            }
            catch (IOException)
            {
                // Any other I/O failure, such as a sharing violation, is read as locked.
                return true;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }

        /// <summary>
        /// Determines whether [is locked] [the specified directory].
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <returns></returns>
        /// <exception cref="ObroRo.ImportingService.Common.Exceptions.ImportingServiceException"></exception>
        /// <exception cref="ObroRo.ImportingService.Common.Exceptions.ImportingServiceException"></exception>
        private static bool IsLocked(this DirectoryInfo directory)
        {
            try
            {
                // Any stops at the first locked entry, and an empty directory yields false.
                // Entries go through the public dispatcher, so files are tested with an exclusive
                // open and subdirectories are walked recursively.
                return directory.GetFileSystemInfos().Any(fileSystemInfo => IsLocked(fileSystemInfo));
            }
            catch (System.IO.DirectoryNotFoundException directoryNotFound)
            {
                throw new ImportingServiceException(string.Format(CultureInfo.InvariantCulture,
                    NonLocalizableStrings.InvalidFileDirectory, directory.FullName), directoryNotFound);
            }
            catch (IOException)
            {
                // An I/O error while listing entries counts as locked instead of propagating.
                return true;
            }
        }

        /// <summary>
        /// Clears the read only flag.
        /// </summary>
        /// <param name="fileSystemInfo">The file system info.</param>
        /// <exception cref="System.ArgumentNullException">fileSystemInfo</exception>
        public static void ClearReadOnlyFlag([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Parameter is null checked on the first thing done on the method code.")]this FileSystemInfo fileSystemInfo)
        {
            if (fileSystemInfo == null)
            {
                throw new ArgumentNullException("fileSystemInfo");
            }

            // A file only needs its own flag cleared. For a directory, every entry below it is
            // cleared first, recursively, and then the directory itself.
            if (IsFile(fileSystemInfo))
            {
                FileInfo file = (FileInfo)fileSystemInfo;
                // ANDing with the complement removes only ReadOnly and keeps every other attribute
                // bit as it was.
                file.Attributes &= ~FileAttributes.ReadOnly;
            }
            else if (IsDirectory(fileSystemInfo))
            {
                DirectoryInfo directory = (DirectoryInfo)fileSystemInfo;

                foreach (FileSystemInfo item in directory.GetFileSystemInfos())
                {
                    ClearReadOnlyFlag(item);
                }

                directory.Attributes &= ~FileAttributes.ReadOnly;
            }
        }

        /// <summary>
        /// Removes the specified file system info.
        /// </summary>
        /// <param name="fileSystemInfo">The file system info.</param>
        /// <exception cref="System.ArgumentNullException">fileSystemInfo</exception>
        public static void Remove([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Parameter is null checked on the first thing done on the method code.")]this FileSystemInfo fileSystemInfo)
        {
            if (fileSystemInfo == null)
            {
                throw new ArgumentNullException("fileSystemInfo");
            }

            // A directory is deleted recursively together with all its contents; anything else
            // uses the plain Delete of its FileSystemInfo.
            if (IsDirectory(fileSystemInfo))
            {
                DirectoryInfo dirInfo = (DirectoryInfo)fileSystemInfo;
                dirInfo.Delete(true);
                return;
            }

            fileSystemInfo.Delete();
        }

        /// <summary>
        /// Creates the directory.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">path</exception>
        /// <exception cref="ObroRo.ImportingService.Common.Exceptions.ConfigurationException"></exception>
        /// <exception cref="ObroRo.ImportingService.Common.Exceptions.ConfigurationException"></exception>
        /// <exception cref="ObroRo.ImportingService.Common.Exceptions.ImportingServiceException"></exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "ObroRo.ImportingService.Common.Exceptions.ConfigurationException.#ctor(System.String,System.Exception)", Justification = "By design, DiretoryName exception normally will not be thrown since IsStoragePathValid method validates the path first. IoException should be logged in a log file.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2301:EmbeddableTypesMustNotContainMembersMarkedWithSecurityPermissionAttribute", MessageId = "ObroRo.ImportingService.Common.FileSystemHelper.CreateDirectory(System.String)", Justification = "Class not used yet, will change in the future. Method won't be called by partially-trusted code.")]
        public static DirectoryInfo CreateDirectory(string path)
        {
            // An empty string is reported as ArgumentNullException too, not as ArgumentException.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            try
            {
                DirectoryInfo directory = new DirectoryInfo(path);
                // Create does nothing when the directory already exists, so an existing path
                // simply comes back as a DirectoryInfo.
                directory.Create();
                return directory;
            }
            catch (ArgumentException ex)
            {
                // Path-format problems, such as invalid characters here or excessive length below,
                // become ConfigurationException. Any other I/O failure becomes
                // ImportingServiceException.
                throw new ConfigurationException(string.Format(CultureInfo.CurrentCulture,
                    LocalizableStrings.PathContainsInvalidChars, path), ex);
            }
            catch (PathTooLongException ex)
            {
                // PathTooLongException derives from IOException, so this clause has to stay before
                // the IOException clause to be reached.
                throw new ConfigurationException(string.Format(CultureInfo.CurrentCulture,
                    LocalizableStrings.PathTooLong, path), ex);
            }
            catch (IOException ex)
            {
                throw new ImportingServiceException(string.Format(CultureInfo.CurrentCulture,
                    LocalizableStrings.CannotCreateDirectory, path), ex);
            }
        }

        /// <summary>
        /// Determines whether [is file] [the specified file system info].
        /// </summary>
        /// <param name="fileSystemInfo">The file system info.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">fileSystemInfo</exception>
        public static bool IsFile([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Null Checked it on the same method")]this FileSystemInfo fileSystemInfo)
        {
            if (fileSystemInfo == null)
            {
                throw new ArgumentNullException("fileSystemInfo");
            }

            // A file is anything without the Directory bit, and IsDirectory below is its exact
            // complement. Exactly one of the two is true for any item.
            return (fileSystemInfo.Attributes & FileAttributes.Directory) == 0;
        }

        /// <summary>
        /// Determines whether [is directory] [the specified file system info].
        /// </summary>
        /// <param name="fileSystemInfo">The file system info.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">fileSystemInfo</exception>
        public static bool IsDirectory([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Null Checked it on the same method")]this FileSystemInfo fileSystemInfo)
        {
            if (fileSystemInfo == null)
            {
                throw new ArgumentNullException("fileSystemInfo");
            }

            // Compares against the flag itself, so the result does not depend on any other
            // attribute bits being set.
            return (fileSystemInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
        }

        /// <summary>
        /// Determines whether [is system] [the specified file system info].
        /// </summary>
        /// <param name="fileSystemInfo">The file system info.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">fileSystemInfo</exception>
        public static bool IsSystem(this FileSystemInfo fileSystemInfo)
        {
            if (fileSystemInfo == null)
            {
                throw new ArgumentNullException("fileSystemInfo");
            }

            // Tests only the System attribute bit; other attributes do not affect the result.
            return (fileSystemInfo.Attributes & FileAttributes.System) == FileAttributes.System;
        }

        /// <summary>
        /// Moves to.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="destDir">The dest dir.</param>
        /// <exception cref="ObroRo.ImportingService.Common.Exceptions.ImportingServiceException"></exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "If the move service fails, any kind of exception will be thrown and interpreted as an error.")]
        public static void MoveTo([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "The Extension method restricts null used on the parameter when calling it.")]this FileSystemInfo source, DirectoryInfo destDir)
        {
            try
            {
                // The cast picks the private DirectoryInfo or FileInfo overload, each of which
                // finds an unused name in destDir before moving.
                if (IsDirectory(source))
                {
                    DirectoryInfo dir = (DirectoryInfo)source;
                    MoveTo(dir, destDir);
                }
                else
                {
                    FileInfo file = (FileInfo)source;
                    MoveTo(file, destDir);
                }
            }
            catch (Exception ex)
            {
                // Every exception from the move is wrapped with the source name and the
                // destination path, keeping the original as the inner exception.
                throw new ImportingServiceException(
                    string.Format(CultureInfo.CurrentCulture, LocalizableStrings.CannotMoveData, source.Name, destDir.FullName), ex);
            }
        }

        /// <summary>
        /// Returns desiredName if check says it is free, otherwise the first free name with a
        /// numeric counter inserted before the extension.
        /// </summary>
        private static string CreateName(string desiredName, Func<string, bool> check)
        {
            string destFullName = desiredName;
            int i = 1;

            // Stops at the first name that check reports as free, or after counter 9999. In that
            // last case the 9999 candidate is returned whether or not it exists.
            while (check(destFullName) && (i <= MaxFileVersion))
            {
                // extensions always start with a dot '.' followed by the actual extension
                string extension = "." + i.ToString(CultureInfo.InvariantCulture).PadLeft(4, '0')
                                       + Path.GetExtension(desiredName);
                // Each candidate is built from desiredName, not from the previous one, so the
                // counter replaces rather than stacks: data.xml becomes data.0001.xml, then
                // data.0002.xml. A name with no extension, such as a folder named batch, becomes
                // batch.0001.
                destFullName = Path.ChangeExtension(desiredName, extension);
                i++;
            }

            return destFullName;
        }

        private static void MoveTo(this DirectoryInfo source, DirectoryInfo destDir)
        {
            // Name clashes are checked against existing directories here, and against existing
            // files in the file overload below.
            string destFullName = CreateName(Path.Combine(destDir.FullName, source.Name), Directory.Exists);
            source.MoveTo(destFullName);
        }

        private static void MoveTo(this FileInfo source, DirectoryInfo destDir)
        {
            // File.Exists as the check means a clash with an existing file triggers renaming to
            // name.0001.ext and so on.
            string destFullName = CreateName(Path.Combine(destDir.FullName, source.Name), File.Exists);
            source.MoveTo(destFullName);
        }

        /// <summary>
        /// Try to move all parameterized objected present in the source directory into destination directory.
        /// </summary>
        /// <param name="source">source directory. Cannot be null.</param>
        /// <param name="destination">destination directory. Cannot be null.</param>
        /// <exception cref="System.ArgumentNullException">source</exception>
        /// <exception cref="System.ArgumentNullException">destination</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "This is already validated in the method too but on class scope")]
        public static void TryMoveContents(DirectoryInfo source, DirectoryInfo destination)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            // Files are handled before subdirectories. Anything in use stays in source without an
            // error, so a later call can pick up whatever remains.
            foreach (FileInfo file in source.GetFiles())
            {
                TryMoveFile(file, destination);
            }

            foreach (DirectoryInfo directory in source.GetDirectories())
            {
                TryMoveDirectory(directory, destination);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Null check is done in the public method that calls this private method")]
        private static void TryMoveDirectory(DirectoryInfo item, DirectoryInfo destination)
        {
            // Every file in the whole tree is checked, and a single in-use file keeps the entire
            // directory where it is.
            FileInfo[] subitems = item.GetFiles("*.*", SearchOption.AllDirectories);

            if (subitems.Any(subItem => subItem.CheckInUse()))
            {
                return;
            }

            // Read-only flags are cleared across the whole tree before the move.
            ClearReadOnlyFlag(item);
            var destItemPath = Path.Combine(destination.FullName, item.Name);
            // Unlike MoveTo, no unique name is chosen here. DirectoryInfo.MoveTo throws
            // IOException if the destination already has an entry with that name.
            item.MoveTo(destItemPath);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Null check is done in the public method that calls this private method")]
        private static void TryMoveFile(FileInfo item, DirectoryInfo destination)
        {
            // A file reported as in use is skipped silently and stays in the source directory.
            if (item.CheckInUse())
            {
                return;
            }

            ClearReadOnlyFlag(item);
            string destFilePath = Path.Combine(destination.FullName, item.Name);
            // The target keeps the original name, and FileInfo.MoveTo throws if a file with that
            // name already exists there.
            item.MoveTo(destFilePath);
        }
    }
}
