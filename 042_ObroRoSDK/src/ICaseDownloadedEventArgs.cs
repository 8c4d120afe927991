using System.Runtime.InteropServices;

namespace ObroRo.SDK
{
    /// <summary>
    /// Event args for the CaseDownloadedEvent.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("574FC2F7-ADD1-45D2-9DD2-CB9369E483CE")]
    public interface ICaseDownloadedEventArgs
    {
        /// <summary>
        /// Gets the DPR Id of the downloaded case file.
        /// </summary>
        string DprId { get; }

        /// <summary>
        /// Gets the full Path of the downloaded case file.
        /// </summary>
        string FilePath { get; }
    }
}
