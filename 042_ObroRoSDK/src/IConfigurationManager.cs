using System.Runtime.InteropServices;
using ObroRo.SDK.Configuration;

namespace ObroRo.SDK
{
    /// <summary>
    /// Interface for managing application settings.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("8CA8E607-82BC-4146-8E6C-082E2F7E1138")]
    public interface IConfigurationManager
    {
        /// <summary>
        /// Gets the configuration.
        /// </summary>
        IConfiguration Configuration { get; }

        /// <summary>
        /// Gets whether the local configuration has been modified since the last Save() / Reload() call.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Saves the modifications made by an individual user for client-specific settings configured using Administration User Interface (AUI)
        /// and writes all of the client-specific settings to the following location: <c>%AppData%\ObroRo\CODE-STAT\CodeStat_Settings.config</c>
        /// </summary>
        void Save();

        /// <summary>
        /// This method is convenient for cases when some settings were changed externally, e.g. through AUI.
        /// </summary>
        void Reload();
    }
}
