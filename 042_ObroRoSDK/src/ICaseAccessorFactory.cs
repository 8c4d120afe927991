using System.Runtime.InteropServices;
using ObroRo.SDK.Exceptions;

namespace ObroRo.SDK
{
    /// <summary>
    /// Interface to open case file.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("2FEF1EDA-C5AE-48C9-8ED4-5EE5F7641268")]
    public interface ICaseAccessorFactory
    {
        /// <summary>
        /// Open the specified case at the given path with the specified share mode.
        /// </summary>
        /// <param name="filePath">The full path to the file.</param>
        /// <param name="openReadOnly">Whether to open the Case Event File in read-only or read-write mode.</param>
        /// <returns>The case accessor for interaction with the case itself.</returns>
        /// <exception cref="SysalioIsReadOnlyException">Thrown when <paramref name="openReadOnly"/> is <c>false</c> but the opened file is in read-only mode.</exception>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="filePath"/> is <c>null</c>.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when <paramref name="openReadOnly"/> is <c>false</c> but the opened file cannot be opened with write-to-disk permissions because it is in use by other instance of CODE-STAT.</exception>
        ICaseAccessor OpenCase(string filePath, bool openReadOnly);
    }
}
