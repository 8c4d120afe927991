using System.Collections;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ExporterPresets.Abstract
{
    /// <summary>
    /// Defines the methods and properties for the ExporterPresetsSettingsBag,
    /// which holds the Exporter Presets for each feature.
    /// </summary>
    [Guid("11F86825-5728-40D1-9A52-A564C1957F73")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IExporterPresetsSettingsBag
    {
        /// <summary>
        /// Gets the number of Exporter Presets in the Exporter Presets Settings Bag.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the Exporter Preset at the specified index from the Exporter Preset Settings Bag. 
        /// </summary>
        /// <param name="index">The index of the preset to return.</param>
        /// <returns>An Exporter Presets Settings Bag.</returns>
        IExporterPresetSettingsBag this[int index] { get; }

        /// <summary>
        /// Gets an enumerator for the collection of Exporter Presets.
        /// </summary>
        /// <returns>An enumerator for the collection of Exporter Presets.</returns>
        IEnumerator GetEnumerator();

        /// <summary>
        /// Adds a new Exporter Presets Settings Bag into the collection.
        /// </summary>
        /// <param name="exporterPreset">The exporter preset to be added.</param>
        void Add(IExporterPresetSettingsBag exporterPreset);

        /// <summary>
        /// Removes an Exporter Presets Settings Bag from the collection.
        /// </summary>
        /// <param name="exporterPreset">The preset to be removed.</param>
        void Remove(IExporterPresetSettingsBag exporterPreset);

        /// <summary>
        /// Creates an Exporter Preset Settings Bag for the given installed feature CLSID.
        /// </summary>
        /// <param name="clsid">The CLSID of the feature to create a Exporter Presets Settings Bag for.</param>
        /// <returns>An exporter preset settings bag.</returns>
        IExporterPresetSettingsBag CreateNew(string clsid);
    }
}
