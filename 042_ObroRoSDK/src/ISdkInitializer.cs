using System.Runtime.InteropServices;

namespace ObroRo.SDK
{
    /// <summary>
    /// Initializer interface.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("C2FB348D-E137-4953-BAAC-02B8CFC00152")]
    [ComVisible(true)]
    public interface ISdkInitializer
    {
        /// <summary>
        /// Initialize CODE-STAT SDK API.
        /// SDK must be initialized before any method calling.
        /// </summary>
        /// <param name="appName">App name, which register in CODE-STAT.</param>
        /// <param name="versionMajor">Version major.</param>
        /// <param name="versionMinor">Version minor.</param>
        /// <param name="versionBuild">Version build.</param>
        /// <param name="versionRevision">Version revision.</param>
        void Initialize(string appName, int versionMajor, int versionMinor, int versionBuild, int versionRevision);

        /// <summary>
        /// Uninitialize.
        /// </summary>
        void Uninitialize();

        /// <summary>
        /// Return <value>true</value>, if initialized.
        /// </summary>
        bool IsInitialized { get; }
    }
}
