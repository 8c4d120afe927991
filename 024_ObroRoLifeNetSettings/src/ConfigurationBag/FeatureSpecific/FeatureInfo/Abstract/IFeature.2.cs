using System.Runtime.InteropServices;
using Common.FeatureKey.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract
{
    /// <summary>
    /// Represents the Properties for a product.
    /// </summary>
    [Guid("D4CD587B-06BC-4EBE-860C-191783334ECB")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IFeature : ISettingsBag
    {
        /// <summary>
        /// Gets the product name.
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Gets the product version.
        /// </summary>
        IVersion Version { get; }

        /// <summary>
        /// Gets the supported Life-Net language for the given Feature.
        /// </summary>
        int Language { get; }

        /// <summary>
        /// Gets the Code Stat XML data schema version supported by the given Feature.
        /// </summary>
        IVersion CaseXMLVersion { get; }

        /// <summary>
        /// Gets the feature key information object instance.
        /// </summary>
        IFeatureKeyInfo FeatureKeyInfo { get; }

        /// <summary>
        /// Gets or sets whether SQL server is installed.
        /// </summary>
        bool SqlServerInstalled { get; set; }

        /// <summary>
        /// Gets or sets the code stat configuration server serial number.
        /// </summary>
        string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the feature key.
        /// </summary>
        string FeatureKey { get; set; }

        /// <summary>
        /// Gets or sets install directory.
        /// </summary>
        string InstallDir { get; set; }

        /// <summary>
        /// Gets resources folder path.
        /// </summary>
        string ResourcesFolder { get; }

        /// <summary>
        /// Gets help file path.
        /// </summary>
        string HelpFilePath { get; }

        /// <summary>
        /// Gets or sets whether or not the Physio Only TrueCPR View is enabled.
        /// </summary>
        bool TrueCPRPhysioOnlyViewEnabled { get; set; }

        /// <summary>
        /// Gets or sets whether or not the Rosetta view is enabled.
        /// </summary>
        bool RosettaViewEnabled { get; set; }

        /// <summary>
        /// Gets the folder path to the xml schemas used by the life-net converter.
        /// </summary>
        string ConverterSchemasPath { get; }
    }
}
