using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract
{
    /// <summary>
    /// Defines the methods and properties for Measurement Units Bag.
    /// </summary>
    [Guid("921E35A0-759D-42DB-AED9-6F492743EAAD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IMeasurementUnits : ISettingsBag
    {
        /// <summary>
        /// Gets or sets the temperature.
        /// </summary>
        TEMPERATURE_UNITS Temperature { get; set; }

        /// <summary>
        /// Gets or sets the pressure.
        /// </summary>
        BP_UNITS Pressure { get; set; }

        /// <summary>
        /// Gets or sets the EtCo2.
        /// </summary>
        ETCO2_UNITS EtCo2 { get; set; }

        /// <summary>
        /// Gets or sets the depth.
        /// </summary>
        DEPTH_UNITS Depth { get; set; }
    }
}
