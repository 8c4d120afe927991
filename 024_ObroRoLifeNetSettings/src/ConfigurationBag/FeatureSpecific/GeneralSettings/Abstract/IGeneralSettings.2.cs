using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.GeneralSettings.Abstract
{
    /// <summary>
    /// Defines the methods and properties for the General Settings Bag.
    /// </summary>
    [Guid("CA8F3DBB-FABD-42AB-963F-F53A45FE10E7")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IGeneralSettings : ISettingsBag
    {
        /// <summary>
        /// Gets or sets the site ID.
        /// </summary>
        string SiteId { get; set; }

        /// <summary>
        /// Gets or sets the population served.
        /// </summary>
        int PopulationServed { get; set; }

        /// <summary>
        /// Gets or sets the organization.
        /// </summary>
        string Organization { get; set; }
    }
}
