using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ExporterPresets.Abstract
{
    /// <summary>
    /// Defines the methods and properties for each Exporter Preset.
    /// </summary>
    [Guid("357FE3DD-2BB4-4A51-8968-7A6D84550F75")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IExporterPresetSettingsBag
    {
        /// <summary>
        /// Gets or sets the name of the preset.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the CLSID of the exporter settings feature the preset is for.
        /// </summary>
        string Clsid { get; set; }

        /// <summary>
        /// Gets the settings dictionary for the Exporter Preset.
        /// </summary>
        /// <param name="isEncrypted">If the storage should encrypt/decrypt its values.</param>
        /// <returns>A dictionary of settings ready to be loaded into the exporter feature.</returns>
        ISettingsDictionary1 GetStorage(bool isEncrypted);
    }
}
