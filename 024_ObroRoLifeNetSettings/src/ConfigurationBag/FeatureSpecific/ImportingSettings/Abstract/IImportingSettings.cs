#region

using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings.Abstract
{
    [ComVisible(true)]
    [Guid("0B952511-C213-4E32-B895-7745ADE5A943")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IImportingSettings : ISettingsBag
    {
        /// <summary>
        /// A bool, while ServiceRunningMode below is an int code.
        /// </summary>
        bool DisableAutoImportServer { get; set; }
        string ImportingServicePath { get; set; }
        /// <summary>
        /// An int mode. Its values are not named in this interface.
        /// </summary>
        int ServiceRunningMode { get; set; }
        /// <summary>
        /// Get-only, unlike the other Compatibility arrays, which are settable.
        /// </summary>
        string[] ImportPresetCompatibility { get; }

        // the location/path to the folder where user chosen export presets will be sent
        string DefaultAutoExportPath { get; set; }

        // the default export preset ids that will be executed upon auto export
        string[] DefaultExportPresetIds { get; set; }

        // DISPID_IMPORTING_FILE_BACKUP_LOCATIONS 
        ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract.IEnumStringList ImportFileBackupLocations { get; }

        // DISPID_IMPORTING_FILELOCATIONS_PRESET 
        ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract.IStringToIntMap ImportFileLocations { get; }
    }
}
