using System;
using System.IO;

namespace ObroRo.LifeNetSettings
{
    /// <summary>
    /// Fixed folders of the product. They are not read from the registry.
    /// </summary>
    internal static class PathValues
    {
        /// <summary>
        /// The suite folder of this major.minor version under the common application data, e.g.
        /// ...\ObroRo\Resuscitation Suite\10.1.
        /// </summary>
        public static readonly string ResuscitationSuiteFolderVersionMajorMinor = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            ProductInfo.CompanyName, ProductInfo.ProductName, ProductInfo.ProductVersion.ToString(2));

        public static readonly string ProductTempFolder = Path.Combine(Path.GetTempPath(), ProductInfo.ShortName);

        public static readonly string ConfigPath = Path.Combine(ResuscitationSuiteFolderVersionMajorMinor, "Config");

        public static readonly string ConverterSchemasPath = Path.Combine(ResuscitationSuiteFolderVersionMajorMinor, "Schemas");

        public static readonly string DownloadFolder = Path.Combine(ResuscitationSuiteFolderVersionMajorMinor, "Download");
    }
}
