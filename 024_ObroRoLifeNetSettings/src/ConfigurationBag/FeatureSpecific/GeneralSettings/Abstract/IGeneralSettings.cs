using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.GeneralSettings.Abstract
{
    /// <summary>
    /// A group with a single integer switch.
    /// </summary>
    [ComVisible(true)]
    [Guid("FB56BFE2-A6B3-4D72-8F00-3B28730CD7C1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IGeneralSettings : ISettingsBag
    {
        // Disables the import and export features in the menu
        int DisableImportExport { get; set; }
    }
}
