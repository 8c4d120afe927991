using System;
using System.Diagnostics.CodeAnalysis;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo
{
    /// <summary>
    /// Opens cases as sessions and builds SYSALIO exports from case entities.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "SYSALIO")]
    public interface ICaseFileRepository
    {
        /// <summary>
        /// Creates an interface to the database for accessing the case's data.
        /// </summary>
        /// <param name="sessionDispatcher">The dispatcher to use to raise events.</param>
        /// <param name="caseFile"></param>
        /// <param name="openAsReadOnly">
        /// Whether the case should be opened for reading and writing (false) or
        /// just reading (true).
        /// </param>
        /// <param name="expandCaseXml"></param>
        /// <param name="preProcessIncomingCase"></param>
        /// <returns>
        /// The interface to the case's database.
        /// </returns>
        ICaseFileRepositorySession OpenCase(System.Windows.Threading.Dispatcher sessionDispatcher, ILNCaseFile caseFile, bool openAsReadOnly, bool expandCaseXml, bool preProcessIncomingCase = true);

        /// <summary>
        /// Creates a SYSALIO from the given case that can be used
        /// to export that case in a form that any 3-rd party app can consume.
        /// </summary>
        /// <param name="sourceCase">The case to create the SYSALIO from.</param>
        /// <param name="applicationName">The name of the application requesting that the SYSALIO be created.</param>
        /// <param name="applicationId">The GUID of the application requesting that the SYSALIO be created.</param>
        /// <param name="applicationVersion">The version of the application requesting that the SYSALIO be created.</param>
        /// <returns>The SYSALIO for the source case.</returns>
        ILNCaseFile CreateSYSALIO(ICaseEntity sourceCase, string applicationName, Guid applicationId, Version applicationVersion);
    }
}
