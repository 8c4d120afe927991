/*
 * Offers fixed lists of ETCO2, BP, temperature and depth units as value/label pairs, and ties the
 * selected entry of each list to the product configuration. The constructor builds the four lists
 * and then picks each starting selection by matching the configured value against the list
 * entries. Each non-null selection set through a Selected property is written into the
 * configuration object first, and only then stored in its backing field.
 */
using System.Collections.Generic;
using System.Linq;
using ObroRo.Common.Presentation.Core;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public class MeasurementUnitsViewModel : PageViewModel
    {
        /// <summary>
        /// Shared configuration object. The constructor reads the starting units from its
        /// MeasurementUnits settings, and every selection setter writes back into them, so any
        /// other holder of this instance sees the change at once.
        /// </summary>
        private readonly IProductConfiguration _productConfiguration;
        private EnumLocalizer<ETCO2_UNITS> _selectedCo2Unit;
        private EnumLocalizer<BP_UNITS> _selectedPressureUnit;
        private EnumLocalizer<TEMPERATURE_UNITS> _selectedTemperatureUnit;
        private EnumLocalizer<DEPTH_UNITS> _selectedDepthUnit;

        public MeasurementUnitsViewModel(IProductConfiguration productConfiguration, bool allowChanges)
            : base(LocalizableStrings.MeasurementUnitsCaption, allowChanges)
        {
            _productConfiguration = productConfiguration;
            // Each entry pairs an enum value with display text from MeasurementUnitsLocalizer. The
            // list order is the order of the choices and has no link to the configured unit, which
            // is found by value further down.
            Co2Units =
                new List<EnumLocalizer<ETCO2_UNITS>>
                {
                    new EnumLocalizer<ETCO2_UNITS>(
                        ETCO2_UNITS.ETCO2_UNITS_MMHG,
                        MeasurementUnitsLocalizer.ToLocalizedString(
                            ETCO2_UNITS.ETCO2_UNITS_MMHG)),
                    new EnumLocalizer<ETCO2_UNITS>(
                        ETCO2_UNITS.ETCO2_UNITS_KPA,
                        MeasurementUnitsLocalizer.ToLocalizedString(
                            ETCO2_UNITS.ETCO2_UNITS_KPA)),
                    new EnumLocalizer<ETCO2_UNITS>(
                        ETCO2_UNITS.ETCO2_UNITS_PERCENT,
                        MeasurementUnitsLocalizer.ToLocalizedString(
                            ETCO2_UNITS.ETCO2_UNITS_PERCENT))
                };

            PressureUnits =
                new List<EnumLocalizer<BP_UNITS>>
                {
                    new EnumLocalizer<BP_UNITS>(
                        BP_UNITS.BP_UNITS_MMHG,
                        MeasurementUnitsLocalizer.ToLocalizedString(
                            BP_UNITS.BP_UNITS_MMHG)),
                    new EnumLocalizer<BP_UNITS>(
                        BP_UNITS.BP_UNITS_KPA,
                        MeasurementUnitsLocalizer.ToLocalizedString(
                            BP_UNITS.BP_UNITS_KPA))
                };

            TemperatureUnits =
                new List<EnumLocalizer<TEMPERATURE_UNITS>>
                {
                    new EnumLocalizer<TEMPERATURE_UNITS>(
                        TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGF,
                        MeasurementUnitsLocalizer.ToLocalizedString(
                            TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGF)),
                    new EnumLocalizer<TEMPERATURE_UNITS>(
                        TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGC,
                        MeasurementUnitsLocalizer.ToLocalizedString(
                            TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGC)),
                };

            // The depth labels come straight from LocalizableStrings rather than from
            // MeasurementUnitsLocalizer, so depth wording is changed in those resources.
            DepthUnits =
                new List<EnumLocalizer<DEPTH_UNITS>>
                {
                    new EnumLocalizer<DEPTH_UNITS>(
                        DEPTH_UNITS.DEPTH_UNITS_IN,
                        LocalizableStrings.DepthUnitsInch),
                    new EnumLocalizer<DEPTH_UNITS>(
                        DEPTH_UNITS.DEPTH_UNITS_CM,
                        LocalizableStrings.DepthUnitsCm),
                };

            // The selection is matched by value, not by position: if EtCo2 is configured as
            // ETCO2_UNITS_KPA, the second entry is chosen. A configured value that no entry holds
            // leaves the field null. The fields are assigned directly rather than through the
            // setters, so construction writes nothing back to the configuration.
            _selectedCo2Unit =
                Co2Units.FirstOrDefault(
                    currentUnitsViewModel =>
                        _productConfiguration.FeatureSpecificSettings.MeasurementUnits.EtCo2
                        .Equals(currentUnitsViewModel.Value));

            _selectedPressureUnit =
                PressureUnits.FirstOrDefault(
                    currentUnitsViewModel =>
                        _productConfiguration.FeatureSpecificSettings.MeasurementUnits.Pressure
                        .Equals(currentUnitsViewModel.Value));

            _selectedTemperatureUnit =
                TemperatureUnits.FirstOrDefault(
                    currentUnitsViewModel =>
                        _productConfiguration.FeatureSpecificSettings.MeasurementUnits.Temperature
                        .Equals(currentUnitsViewModel.Value));

            _selectedDepthUnit =
                DepthUnits.FirstOrDefault(
                    currentUnitsViewModel =>
                        _productConfiguration.FeatureSpecificSettings.MeasurementUnits.Depth
                        .Equals(currentUnitsViewModel.Value));
        }

        /// <summary>
        /// Filled once in the constructor and not replaced in the code shown. It is a plain List,
        /// so later changes to its contents raise no collection notifications.
        /// </summary>
        public List<EnumLocalizer<ETCO2_UNITS>> Co2Units { get; private set; }
        public EnumLocalizer<ETCO2_UNITS> SelectedCo2Unit
        {
            get { return _selectedCo2Unit; }
            set
            {
                // A null value is ignored entirely. The previous selection and the configured unit
                // both stay as they were, and no null reaches the configuration.
                if (value != null)
                {
                // The configuration is updated before ChangeRefProperty runs, so anything
                // triggered from there already finds the new unit in the configuration.
                _productConfiguration.FeatureSpecificSettings.MeasurementUnits.EtCo2 = value.Value;
                ChangeRefProperty("SelectedCo2Unit", ref _selectedCo2Unit, value);
            }
        }
        }

        public List<EnumLocalizer<BP_UNITS>> PressureUnits { get; private set; }
        public EnumLocalizer<BP_UNITS> SelectedPressureUnit
        {
            get { return _selectedPressureUnit; }
            set
            {
                if (value != null)
                {
                // Same order as for ETCO2: the Pressure setting is written first, then the backing
                // field is changed.
                _productConfiguration.FeatureSpecificSettings.MeasurementUnits.Pressure = value.Value;
                ChangeRefProperty("SelectedPressureUnit", ref _selectedPressureUnit, value);
            }
        }
        }

        public List<EnumLocalizer<TEMPERATURE_UNITS>> TemperatureUnits { get; private set; }
        public EnumLocalizer<TEMPERATURE_UNITS> SelectedTemperatureUnit
        {
            get { return _selectedTemperatureUnit; }
            set
            {
                if (value != null)
                {
                    // Temperature follows the same null guard and write order.
                    _productConfiguration.FeatureSpecificSettings.MeasurementUnits.Temperature = value.Value;
                    ChangeRefProperty("SelectedTemperatureUnit", ref _selectedTemperatureUnit, value);
                }
            }
        }

        public List<EnumLocalizer<DEPTH_UNITS>> DepthUnits { get; private set; }
        public EnumLocalizer<DEPTH_UNITS> SelectedDepthUnit
        {
            get { return _selectedDepthUnit; }
            set
            {
                if (value != null)
                {
                    // Depth follows the same null guard and write order.
                    _productConfiguration.FeatureSpecificSettings.MeasurementUnits.Depth = value.Value;
                    ChangeRefProperty("SelectedDepthUnit", ref _selectedDepthUnit, value);
                }
            }
        }
    }
}
