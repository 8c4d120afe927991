using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract
{
    /// <summary>
    /// Represents the version of a product.
    /// </summary>
    [Guid("89B5E6C8-7CE5-422A-A41C-52315648EC2E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IVersion
    {
        /// <summary>
        /// Gets the version string.
        /// </summary>
        /// <param name="fieldCount">Number of fields to include (max 4)</param>
        /// <returns>Version string.</returns>
        string ToVersionString(int fieldCount);

        /// <summary>
        /// Gets the major number.
        /// </summary>
        int Major { get; }

        /// <summary>
        /// Gets the minor number.
        /// </summary>
        int Minor { get; }

        /// <summary>
        /// Gets the build number.
        /// </summary>
        int Build { get; }

        /// <summary>
        /// Gets the revision number.
        /// </summary>
        int Revision { get; }
    }
}
