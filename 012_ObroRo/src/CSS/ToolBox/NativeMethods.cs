using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace ObroRo.CSS.ToolBox
{
    /// <summary>
    /// Represents native methods.
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>
        /// Values for the access parameter of the CreateFile function.
        /// </summary>
        [Flags]
        public enum GenericRights : uint
        {
            /// <summary>
            /// Allows read access to the file object.
            /// </summary>
            [CLSCompliant(false)] GenericRead = 2147483648, // DevSkim: ignore DS127385

            /// <summary>
            /// Allows write access to the file object.
            /// </summary>
            [CLSCompliant(false)] GenericWrite = 1073741824,

            /// <summary>
            /// Allows execute access to the file object. This right is not supported on Windows NT.
            /// </summary>
            [CLSCompliant(false)] GenericExecute = 536870912,

            /// <summary>
            /// Allows all possible access rights.
            /// </summary>
            [CLSCompliant(false)] GenericAll = 268435456,
        }

        /// <summary>
        /// Values for the dwShareMode parameter of the CreateFile function.
        /// </summary>
        [Flags]
        public enum FileShareMode
        {
            /// <summary>
            /// Prevents other processes from opening a file for writing while the file is open.
            /// </summary>
            FileShareWrite = 0x00000002, // DevSkim: ignore DS204242

            /// <summary>
            /// Prevents other processes from opening a file for deleting while the file is open.
            /// </summary>
            FileShareDelete = 0x00000004, // DevSkim: ignore DS204242

            /// <summary>
            /// Prevents other processes from opening a file for reading while the file is open.
            /// </summary>
            FileShareRead = 0x00000001 // DevSkim: ignore DS204242
        }

        /// <summary>
        /// Flags used by CreateFile function.
        /// </summary>
        [Flags]
        public enum FileAttributes : uint
        {
            /// <summary>
            /// A file that is an archive file. 
            /// </summary>
            [CLSCompliant(false)] FileAttributeArchive = 0x00000020, // DevSkim: ignore DS204242

            /// <summary>
            /// The file is hidden.
            /// </summary>
            [CLSCompliant(false)] FileAttributeHidden = 0x00000002, // DevSkim: ignore DS204242

            /// <summary>
            /// A file that does not have other attributes set.
            /// </summary>
            [CLSCompliant(false)] FileAttributeNormal = 0x00000080,

            /// <summary>
            /// The data of a file is not immediately available. 
            /// </summary>
            [CLSCompliant(false)] FileAttributeOffline = 0x00001000, // DevSkim: ignore DS204242

            /// <summary>
            /// The file is read only.
            /// </summary>
            [CLSCompliant(false)] FileAttributeReadonly = 0x00000001, // DevSkim: ignore DS204242

            /// <summary>
            /// A file that the operating system uses a part of, or uses exclusively.
            /// </summary>
            [CLSCompliant(false)] FileAttributeSystem = 0x00000004,

            /// <summary>
            /// A file that is being used for temporary storage.
            /// </summary>
            [CLSCompliant(false)] FileAttributeTemporary = 0x00000100,

            /// <summary>
            /// To perform a backup or restore operation.
            /// </summary>
            [CLSCompliant(false)] FileFlagBackupSemantics = 0x02000000,

            /// <summary>
            /// To automatically delete the file when the last handle to the file is closed.
            /// </summary>
            [CLSCompliant(false)] FileFlagDeleteOnClose = 0x04000000,

            /// <summary>
            /// To disable intermediate file caching and buffering. 
            /// </summary>
            [CLSCompliant(false)] FileFlagNoBuffering = 0x20000000,

            /// <summary>
            ///  To not recall remote data for a file that has been migrated to remote (tertiary) storage.
            /// </summary>
            [CLSCompliant(false)] FileFlagOpenNoRecall = 0x00100000,

            /// <summary>
            ///  The file or directory has an associated reparse point, or a file is in the namespaces. 
            /// </summary>
            [CLSCompliant(false)] FileFlagOpenReparsePoint = 0x00200000, // DevSkim: ignore DS204242

            /// <summary>
            /// File will be accessed according to POSIX rules.
            /// </summary>
            [CLSCompliant(false)] FileFlagPosixSemantics = 0x01000000,

            /// <summary>
            /// To optimize file caching for applications that need small, randomly placed reads.
            /// </summary>
            [CLSCompliant(false)] FileFlagRandomAccess = 0x10000000,

            /// <summary>
            /// To indicate that the application can handle remote file I/O failures caused by network connection problems.
            /// </summary>
            [CLSCompliant(false)] FileFlagSessionAware = 0x00800000,

            /// <summary>
            /// To optimize file caching for applications that need file reads in sequential order.
            /// </summary>
            [CLSCompliant(false)] FileFlagSequentialScan = 0x08000000,

            /// <summary>
            /// To disable write caching, and instructs the operating system to write through any intermediate cache with no lazy writer.
            /// </summary>
            [CLSCompliant(false)] FileFlagWriteThrough = 0x80000000,

            /// <summary>
            /// The file is being opened or created for a backup or restore operation. 
            /// </summary>
            [CLSCompliant(false)] FileFlagOverlapped = 0x40000000,

            /// <summary>
            /// The file or directory is encrypted.
            /// </summary>
            [CLSCompliant(false)] FileAttributeEncrypted = 0x00004000,
        }

        /// <summary>
        /// Values for the dwCreationDisposition parameter of the CreateFile function
        /// </summary>
        public enum FileCreationDisposition
        {
            /// <summary>
            /// Creates a new file. Function fails if the file already exists.
            /// </summary>
            CreateNew = 1,

            /// <summary>
            /// Creates a new file, overwrites the existing file if any.
            /// </summary>
            CreateAlways = 2,

            /// <summary>
            /// Opens an existing file. Function fails if the file does not exists.
            /// </summary>
            OpenExisting = 3,

            /// <summary>
            /// Opens an existing file or creates a new file.
            /// </summary>
            OpenAlways = 4,

            /// <summary>
            /// Opens an existing file and truncates the file to zero length.
            /// </summary>
            TruncateExisting = 5,
        }

        /// <summary>
        /// Create a new file object, a directory of an existing file, a file system object, a named pipe object,
        /// a mailslot object, a console, or a communications resource.
        /// It is also used to open and return a handle to an alternate data stream of a file or directory.
        /// To perform this operation as a transacted operation, which results in a handle that can be used for
        /// transacted I/O, use the CreateFileTransacted function.
        /// </summary>
        /// <param name="filename">
        /// The name of the file or directory to be created or opened.
        /// The maximum path that can be specified is 32,767 characters in length.
        /// </param>
        /// <param name="access">Flags that specify the requested access to the file.</param>
        /// <param name="sharedMode">Flags that specify the requested sharing mode of the file.</param>
        /// <param name="securityAttributes">
        /// Handle to the security attributes structure for Windows CE this is reserved and must be zero.
        /// </param>
        /// <param name="creationDisposition">A value that specifies the actions to take if the file exists or not.</param>
        /// <param name="flagsAndAttributes">Additional file attributes and access modes.</param>
        /// <param name="templateFile">File attributes to copy to an existing mobile device file.</param>
        /// <returns>If the function succeeds, the return value is an open handle to the specified file.</returns>
        /// <remarks>
        /// http://msdn.microsoft.com/en-us/library/aa363858(VS.85).aspx
        /// </remarks>
        [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Name of external method must match.")]
        [DllImport("kernel32.dll",
            CharSet = CharSet.Auto,
            // This attribute indicates use of the GetLastError function related to the last function error that occurred.
            SetLastError = true,
            EntryPoint = "CreateFile")]
        public static extern SafeFileHandle CreateFile(
            [MarshalAs(UnmanagedType.LPTStr)] string filename,
            GenericRights access,
            FileShareMode sharedMode,
            IntPtr securityAttributes,
            FileCreationDisposition creationDisposition,
            FileAttributes flagsAndAttributes,
            IntPtr templateFile);

        /// <summary>
        /// Enables or disables drawing in the specified window. Only one window can be locked at a time.
        /// </summary>
        /// <param name="handle">Handler to a window.</param>
        /// <returns>If the function succeeds, the return value is nonzero else zero.</returns>
        [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Name of external method must match")]
        [DllImport("user32.dll",
            EntryPoint = "LockWindowUpdate",
            // This attribute indicates use of the GetLastError function related to the last function error that occurred.
            SetLastError = true)]
        public static extern long LockWindowUpdate(IntPtr handle);

        /// <summary>
        /// Converts a file size to a string representation.
        /// </summary>
        /// <param name="fileSize">The file size.</param>
        /// <param name="buffer">A buffer.</param>
        /// <param name="bufferSize">Size of the buffer.</param>
        /// <returns>Pointer to the buffer.</returns>
        [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Name of external method must match.")]
        [DllImport("Shlwapi.dll", CharSet = CharSet.Auto, EntryPoint = "StrFormatByteSize")]
        public static extern long StrFormatByteSize(long fileSize, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer, int bufferSize);

        /// <summary>
        /// Sets a message into a message queue and when the queue is empty, it returns without waiting.
        /// </summary>
        /// <param name="hWnd">A handle to the window whose window procedure receives the message.</param>
        /// <param name="msg">
        /// The message to be posted. For more information, see Registered Window Messages,
        /// and System-Defined Messages in the Platform SDK.
        /// </param>
        /// <param name="wParam">Additional message-specific information.</param>
        /// <param name="lParam">Additional message-specific information.</param>        
        /// <returns>
        /// Nonzero if the function succeeds, or zero if the function fails.
        /// To get extended error information, call GetLastError()
        /// </returns>
        [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Name of external method must match.")]
        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        public static extern int PostMessage(int hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// Defines the control classes to be registered.
        /// </summary>
        [Flags]
        public enum CommonControls : uint
        {
            /// <summary>
            /// List view control.
            /// </summary>
            ListviewClasses = 0x00000001,

            /// <summary>
            /// Tree view control.
            /// </summary>
            TreeviewClasses = 0x00000002,

            /// <summary>
            /// Toolbar, status bar, trackbar, and tooltip control.
            /// </summary>
            BarClasses = 0x00000004,

            /// <summary>
            /// Tab control.
            /// </summary>
            TabClasses = 0x00000008,

            /// <summary>
            /// Up-down control.
            /// </summary>
            UpdownClass = 0x00000010,

            /// <summary>
            /// Progress bar control.
            /// </summary>
            ProgressClass = 0x00000020,

            /// <summary>
            /// Hotkey control
            /// </summary>
            HotkeyClass = 0x00000040,

            /// <summary>
            /// Animate control.
            /// </summary>
            AnimateClass = 0x00000080,

            /// <summary>
            /// All standard control classes.
            /// This value includes (ListviewClasses, TreeviewClasses, BarClasses, TabClasses, UpdownClass, ProgressClass, HotkeyClass, AnimateClass)
            /// </summary>
            Win95Classes = 0x000000FF,

            /// <summary>
            /// Date and time picker control.
            /// </summary>
            DateClasses = 0x00000100,

            /// <summary>
            /// Set only if extended user control classes wants to be added. 
            /// </summary>
            UserexClasses = 0x00000200,

            /// <summary>
            /// Not available.
            /// </summary>
            CoolClasses = 0x00000400,

            /// <summary>
            /// Internet class.
            /// </summary>
            InternetClasses = 0x00000800,

            /// <summary>
            /// Page scroller.
            /// </summary>
            PagescrollerClass = 0x00001000,

            /// <summary>
            /// Native font control.
            /// </summary>
            NativefntctlClass = 0x00002000,

            /// <summary>
            /// Standard control classes, including Animate, Hot key, List view, Progress bar, Tab, Tool bar, Tooltip, Trackbar, Tree view, Up-down, Status bar and Combo Ex.
            /// </summary>
            StandardClasses = 0x00004000,

            /// <summary>
            /// Link control.
            /// </summary>
            LinkClass = 0x00008000,
        }

        /// <summary>
        /// Contains information used to load and register common control classes from the DLL.
        /// </summary>
        public struct InitCommonControlsExParams
        {
            /// <summary>
            /// The size of the structure, in bytes.
            /// </summary>
            public readonly int Size;

            /// <summary>
            /// The common control classes to be loaded and registered.
            /// It can be one or more of items.
            /// </summary>
            public CommonControls Controls;

            /// <summary>
            /// Initializes a new instance of <see cref="InitCommonControlsExParams"/> class.
            /// </summary>
            /// <param name="controls">Desired controls to be loaded.</param>
            public InitCommonControlsExParams(CommonControls controls)
            {
                // The native function reads Size to tell which layout it was given, so Size must
                // be filled before the call. It is set here, and the field is readonly, so
                // default(InitCommonControlsExParams) keeps Size at 0; only instances built
                // through this constructor carry it. Marshal.SizeOf gives the unmanaged size: a
                // 4-byte int plus a 4-byte uint-based enum is 8 bytes on both 32-bit and 64-bit
                // processes.
                this.Size = Marshal.SizeOf(typeof(InitCommonControlsExParams));
                // Controls is a flags mask, and values can be combined. For example, DateClasses |
                // TabClasses is 0x108. Win95Classes (0xFF) already holds the eight lowest class
                // bits.
                this.Controls = controls;
            }
        }

        /// <summary>
        /// The struct is passed by ref, so the native side receives a pointer to the caller's copy.
        /// The bool return is marshalled from a 4-byte Win32 BOOL. SetLastError is not set on this
        /// import, so Marshal.GetLastWin32Error is not tied to this call.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Name of external method must match.")]
        [DllImport("comctl32.dll", EntryPoint = "InitCommonControlsEx")]
        [SuppressMessage("ReSharper", "FieldCanBeMadeReadOnly.Local")]
        public static extern bool InitCommonControlsEx(ref InitCommonControlsExParams iccex);

        /// <summary>
        /// This overload builds the parameter block through the constructor, so Size is always
        /// correct and callers never touch the struct. It reports failure only through its false
        /// return and does not throw, so each caller decides how to react to a failed registration.
        /// </summary>
        public static bool InitCommonControlsEx(CommonControls controls)
        {
            // A ref argument needs a variable, so the struct is built into a local first.
            var iccex = new InitCommonControlsExParams(controls);
            // The argument is passed by ref, so this resolves to the extern overload and does not
            // call this method again.
            return NativeMethods.InitCommonControlsEx(ref iccex);
        }

        /// <summary>
        /// The GetFocus function retrieves the handle of the window (if any) that has the keyboard focus.
        /// </summary>
        /// <returns>
        /// The return value is the handle of the window with the keyboard focus.
        /// If the calling thread's message queue does not have an associated window with the keyboard focus, the return value is NULL.
        /// </returns>
        [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Name of external method must match.")]
        [DllImport("user32.dll", EntryPoint = "GetFocus")]
        public static extern IntPtr GetFocus();

        /// <summary>
        /// The SetFocus function sets the keyboard focus to the specified window.
        /// The window must be attached to the calling thread's message queue.
        /// </summary>
        /// <param name="hWnd">Handle to the window that will receive the keyboard input.
        ///  If this parameter is NULL, keystrokes are ignored.</param>
        /// <returns>If the function succeeds, the return value is the handle of the window that
        /// previously had the keyboard focus. If the hWnd parameter is invalid or the window is not
        /// attached to the calling thread's message queue, the return value is NULL.
        /// To get extended error information, call GetLastError.</returns>
        [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Name of external method must match.")]
        [DllImport("user32.dll", EntryPoint = "SetFocus")]
        public static extern IntPtr SetFocus(IntPtr hWnd);

        /// <summary>
        /// Determines whether a window is a child window or descendant window of a specified parent window.
        /// A child window is the direct descendant of a specified parent window if that parent window is in the chain of parent windows; 
        /// the chain of parent windows leads from the original overlapped or pop-up window to the child window.
        /// </summary>
        /// <param name="hWndParent">Handle to the parent window.</param>
        /// <param name="hWnd">Handle to the window to be tested.</param>
        /// <returns>If the window is a child window or descendant window of the specified parent window, the return value is TRUE.
        /// If the window is not a child window or descendant window of the specified parent window, the return value is FALSE.</returns>
        [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Name of external method must match")]
        [DllImport("user32.dll", EntryPoint = "IsChild")]
        public static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);
    }
}
