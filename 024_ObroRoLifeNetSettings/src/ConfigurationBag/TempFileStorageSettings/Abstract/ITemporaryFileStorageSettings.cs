using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.TempFileStorageSettings.Abstract
{
    /// <summary>
    /// Temporary file storage properties that should be used
    /// proxy for life-net temporary file system access.
    /// </summary>
    [ComVisible(true)]
    [Guid("EEA7FED8-333D-46BC-B9F3-51E9AC62BEA2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITemporaryFileStorageSettings
    {
        /// <summary>
        /// Gets the temp dir.
        /// </summary>
        string TempDir { get; }
    }
}
