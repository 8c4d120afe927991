/*
 * Adds CheckInUse to FileInfo. It asks Windows, through a direct CreateFile call into
 * kernel32.dll, whether the file can be opened for writing with no sharing allowed. A file that
 * does not exist is reported as not in use. An existing file that cannot be opened that way is
 * reported as in use. FileSystemHelper calls it to skip files, and whole directories containing
 * such files, when moving contents.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;

namespace ObroRo.ImportingService.Common.Extensions
{
    /// <summary>
    /// Extension methods for the FileInfo class
    /// </summary>
    public static class FileInfoExtension
    {
        /// <summary>
        /// Win32 access right passed as dwDesiredAccess. Asking for write access is what makes the
        /// open conflict with another process that holds the file.
        /// </summary>
        private static readonly uint GENERIC_WRITE = 0x40000000;
        /// <summary>
        /// Win32 creation disposition that opens only an existing file and never creates one, so
        /// the check cannot leave a new empty file behind.
        /// </summary>
        private static readonly uint OPEN_EXISTING = 3;

        /// <summary>
        /// SetLastError keeps the Win32 error code available to Marshal.GetLastWin32Error.
        /// CharSet.Unicode passes the path as a wide string. The SafeFileHandle return type lets
        /// the handle be closed through normal disposal.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "This code is temporary and awaits a code refactoring")]
        [SuppressMessage("Microsoft.Interoperability", "CA1420:MarshalUnmanagedStructuresCorrectly", Justification = "This is temporary code.")]
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern SafeFileHandle CreateFile(
              string lpFileName,
              uint dwDesiredAccess,
              uint dwShareMode,
              IntPtr pSecurityAttributes,
              uint dwCreationDisposition,
              uint dwFlagsAndAttributes,
              IntPtr hTemplateFile);

        /// <summary>
        /// The file is  checked if it is in use or not
        /// </summary>
        /// <param name="fileInfo">The file by which it is extended</param>
        /// <returns>Return true if the file exists and cannot be opened exclusively for writing</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes", Justification = "Method might have issues, however is not used in production code.")]
        [SuppressMessage("Microsoft.Security", "CA5124:DoNotUseLateBoundedPInvokes", Justification = "Method might have issues, however is not used in production code.")]
        [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", MessageId = "Microsoft.Win32.SafeHandles.SafeFileHandle.#.ctor(System.IntPtr,System.Boolean)", Justification = "Method might have issues, however is not used in production code.")]
        [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", MessageId = "System.Security.SuppressUnmanagedCodeSecurityAttribute", Justification = "Method might have issues, however is not used in production code.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Microsoft.Win32.SafeHandles.SafeFileHandle.#.ctor(System.IntPtr,System.Boolean)", Justification = "Method might have issues, however is not used in production code.")]
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes", Justification = "Method might have issues, however is not used in production code.")]
        [SuppressMessage("Microsoft.Interoperability", "CA1416:ValidateP/InvokeDeclarations", Justification = "Method might have issues, however is not used in production code.")]
        [SuppressMessage("Microsoft.Interoperability", "CA1415:DeclarePInvokesCorrectly", Justification = "Method might have issues, however is not used in production code.")]
        [SuppressMessage("Microsoft.Interoperability", "CA1412:MarshalStringsInPInvokeSignatures", Justification = "Method might have issues, however is not used in production code.")]
        public static bool CheckInUse(this FileInfo fileInfo)
        {
            //  File does not exists then...
            fileInfo.Refresh();
            // The Refresh above makes Exists reflect the disk now rather than a cached value. A
            // missing file returns false without any native call.
            if (!fileInfo.Exists)
            {
                return false;
            }

            SafeHandle sh = null;
            try
            {
                // Share mode 0 requests exclusive access, so the open fails while any other handle
                // to the file is open. A failed CreateFile returns an invalid handle instead of
                // throwing, and IsInvalid becomes the answer.
                sh = CreateFile(fileInfo.FullName, GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
                return sh.IsInvalid;
            }
            finally
            {
                // The handle is released in finally, so a successful open does not leave the file
                // locked by the check itself.
                if (sh != null)
                {
                    sh.Close();
                    sh.Dispose();
                }
            }
        }
    }
}
