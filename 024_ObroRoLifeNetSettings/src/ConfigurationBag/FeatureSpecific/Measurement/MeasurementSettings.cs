/*
 * Stores the units used for temperature, blood pressure, EtCO2 and depth as integer settings in
 * this bag, exposing each as its enum type. Defaults are Celsius for temperature and mmHg for
 * blood pressure and EtCO2; the depth default comes from DepthUnitsHelper at run time.
 */
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Helpers;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement
{
    internal class MeasurementSettings : SettingsBag, IMeasurementUnits
    {
        private static class MeasurementSettingsDefaults
        {
            public const TEMPERATURE_UNITS TemperatureUnits = TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGC;
            public const BP_UNITS BPUnits = BP_UNITS.BP_UNITS_MMHG;
            public const ETCO2_UNITS EtC02Units = ETCO2_UNITS.ETCO2_UNITS_MMHG;
            /// <summary>
            /// Must be static readonly, not const, because its value comes from a method call; it
            /// is computed once, when the nested class is first initialized.
            /// </summary>
            public static readonly DEPTH_UNITS DepthUnits = (DEPTH_UNITS)DepthUnitsHelper.GetDefaultValue();
        }

        private readonly DWordSetting _temperatureUnits;
        private readonly DWordSetting _pressureUnits;
        private readonly DWordSetting _etCO2Units;
        private readonly DWordSetting _depthUnits;

        internal MeasurementSettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // Each enum default is cast to int for storage; the properties cast back on read.
            AddSettingToBag(_temperatureUnits = new DWordSetting(this, RegKeyValueNames.TemperatureUnits, (int)MeasurementSettingsDefaults.TemperatureUnits, false));
            AddSettingToBag(_pressureUnits = new DWordSetting(this, RegKeyValueNames.BPUnits, (int)MeasurementSettingsDefaults.BPUnits, false));
            AddSettingToBag(_etCO2Units = new DWordSetting(this, RegKeyValueNames.EtC02Units, (int)MeasurementSettingsDefaults.EtC02Units, false));
            AddSettingToBag(_depthUnits = new DWordSetting(this, RegKeyValueNames.DepthUnits, (int)MeasurementSettingsDefaults.DepthUnits, false));
        }

        public TEMPERATURE_UNITS Temperature
        {
            // No range check on the cast: a stored number outside TEMPERATURE_UNITS yields an
            // undefined enum value rather than an exception. The other three properties behave the
            // same way.
            get { return (TEMPERATURE_UNITS)_temperatureUnits.DWordValue; }
            set { _temperatureUnits.Value = (int)value; }
        }

        public BP_UNITS Pressure
        {
            get { return (BP_UNITS)_pressureUnits.DWordValue; }
            set { _pressureUnits.Value = (int)value; }
        }

        public ETCO2_UNITS EtCo2
        {
            get { return (ETCO2_UNITS)_etCO2Units.DWordValue; }
            set { _etCO2Units.Value = (int)value; }
        }

        public DEPTH_UNITS Depth
        {
            get { return (DEPTH_UNITS)_depthUnits.DWordValue; }
            set { _depthUnits.Value = (int)value; }
        }
    }
}
