using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.ZalleNo
{
    /// <summary>
    /// The Guid and IUnknown interface type fix the COM identity and method layout. Changing the
    /// Guid or the member order breaks existing COM clients.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "SYSALIO")]
    [Guid("27930DB0-4C7F-497B-B063-6646996ACDE8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true), SuppressMessage("Microsoft.Interoperability", "CA1409:ComVisibleTypesShouldBeCreatable")]
    public interface ICaseFileRepositorySession : IRepositorySession, ICaseFileRepositorySessionEvents, System.IDisposable
    {
        /// <summary>
        /// Gets the case entity.
        /// </summary>
        ICaseEntity CaseEntity { get; } // NOTE: If you already have the case you should use the repository to create a session
        // that loads the case into memory.  This property gets the case from disk without
        // loading any data.

        /// <summary>
        /// Sets the name and version of the application that is opening the session.
        /// </summary>
        /// <param name="applicationName">The name of the application</param>
        /// <param name="applicationId">The GUID of the application</param>
        /// <param name="applicationVersion">The version of the application</param>
        void SetOriginatorInfo(string applicationName, System.Guid applicationId, System.Version applicationVersion);
    }
}
