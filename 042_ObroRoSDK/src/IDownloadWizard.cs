using System.Runtime.InteropServices;
using ObroRo.SDK.Types;

namespace ObroRo.SDK
{
    /// <summary>
    /// Download wizard user interface interface.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("30DC917E-5460-42A2-890E-962AA4B21FB6")]
    public interface IDownloadWizard
    {
        /// <summary>
        /// Show wizard.
        /// </summary>
        /// <param name="downloadFolder">Download folder.</param>
        /// <returns>Result of action, true - success.</returns>
        SdkActionResult ShowWizard(string downloadFolder);

        /// <summary>
        /// Event raised when case is downloaded.
        /// </summary>
        event System.EventHandler<CaseDownloadedEventArgs> CaseDownloaded;
    }
}
