using System.Runtime.InteropServices;


namespace ObroRo.SDK.Integration
{
    /// <summary>
    /// <para>Enumeration IImporterDirectory is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the SdkIntegration native assembly.
    /// <para><see cref="ObroRo.SDK.Integration.ImporterDirectory"/></para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("6BCF1C78-0080-4C55-885B-E9712AA2F958")]
    public enum ImporterDirectory
    {
        /// <summary>
        /// No importer directory.
        /// </summary>
        None,

        /// <summary>
        /// The main import directory.
        /// </summary>
        Import,

        /// <summary>
        /// Failed import directory.
        /// </summary>
        FailedImport,

        /// <summary>
        /// SdkIntegration directory.
        /// </summary>
        SdkIntegration,

        /// <summary>
        /// Database import directory.
        /// </summary>
        DatabaseImport
    }
}
