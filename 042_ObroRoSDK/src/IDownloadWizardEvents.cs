using System.Runtime.InteropServices;

namespace ObroRo.SDK
{
    /// <summary>
    /// Events raised by the download wizard to COM clients.
    /// </summary>
    [ComVisible(true)]
    [Guid("9C7E7CD4-156E-4C55-8D41-D3CBD3792516")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDownloadWizardEvents
    {
        /// <summary>
        /// Raised when case is downloaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The event args.</param>
        [DispId(1)]
        void CaseDownloaded(object sender, ICaseDownloadedEventArgs args);
    }
}
