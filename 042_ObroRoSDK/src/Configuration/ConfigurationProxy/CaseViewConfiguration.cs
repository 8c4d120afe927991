/*
 * Case-view display settings over a product configuration, covering unit, twelve-lead and device
 * report options. Each setting is read and written directly on settings objects taken at
 * construction, with enums converted between SDK and internal types. The combined twelve-lead
 * options map onto two stored booleans under a rule that Justification needs Interpretation. The
 * color schemes section is created once on first access, under SyncRoot, and passed to Add.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;
using ObroRo.SDK.Configuration;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Resources;
using ObroRo.SDK.Types;
using ObroRo.SDK.Types.Extensions;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    internal class CaseViewConfiguration : SettingsStorageManager, ICaseViewConfiguration
    {
        /// <summary>
        /// These references are taken once in the constructor, so every access goes to the same
        /// settings objects.
        /// </summary>
        private readonly IMeasurementUnits _measurementUnits;
        private readonly ITwelveLeadViewerSettings _twelveLeadViewerSettings;
        private readonly IDeviceReportFilters _deviceReportsFilters;
        private readonly IDeviceReportSettings _deviceReportsSettings;

        /// <summary>
        /// volatile so that the unlocked null check in ColorSchemesConfiguration sees a fully
        /// constructed instance published by another thread.
        /// </summary>
        private volatile ColorSchemesConfiguration _colorSchemesConfiguration;

        public CaseViewConfiguration(IProductConfiguration productConfiguration)
            : base(productConfiguration)
        {
            _measurementUnits = productConfiguration.FeatureSpecificSettings.MeasurementUnits;
            _twelveLeadViewerSettings = productConfiguration.FeatureSpecificSettings.DeviceReportSettings.TwelveLeadViewerConfig;
            _deviceReportsFilters = productConfiguration.FeatureSpecificSettings.DeviceReportSettings.Filters;
            _deviceReportsSettings = productConfiguration.FeatureSpecificSettings.DeviceReportSettings;
        }

        public SdkDepthUnits DepthUnits
        {
            get { return _measurementUnits.Depth.ToImportedType(); }
            set { _measurementUnits.Depth = value.ToOriginalType(); }
        }

        public SdkEtCO2Units EtCO2Units
        {
            get { return _measurementUnits.EtCo2.ToImportedType(); }
            set { _measurementUnits.EtCo2 = value.ToOriginalType(); }
        }

        public SdkBpUnits BpUnits
        {
            get { return _measurementUnits.Pressure.ToImportedType(); }
            set { _measurementUnits.Pressure = value.ToOriginalType(); }
        }

        public SdkTemperatureUnits TemperatureUnits
        {
            get { return _measurementUnits.Temperature.ToImportedType(); }
            set { _measurementUnits.Temperature = value.ToOriginalType(); }
        }

        public SdkTwelveLeadFormat TwelveLeadFormat
        {
            get { return _twelveLeadViewerSettings.TwelveLeadChannelsEnum.ToImportedType(); }
            set { _twelveLeadViewerSettings.TwelveLeadChannelsEnum = value.ToInternalType(); }
        }

        public SdkTwelveLeadType TwelveLeadType
        {
            get { return _twelveLeadViewerSettings.TwelveLeadTypeEnum.ToImportedType(); }
            set { _twelveLeadViewerSettings.TwelveLeadTypeEnum = value.ToOriginalType(); }
        }

        public SdkTwelveLeadFilter TwelveLeadFilter
        {
            // Filters are looked up by FilterType. The stored FilterId is converted to the SDK
            // filter enum on read and back to an id on write.
            get { return _deviceReportsFilters[FilterType.TwelveLeadFilter].FilterId.ToTwelveLeadFilter(); }
            set { _deviceReportsFilters[FilterType.TwelveLeadFilter].FilterId = value.ToInternalType(); }
        }

        public SdkCodeSummaryFilter CodeSummaryFilter
        {
            get { return _deviceReportsFilters[FilterType.CodeSummaryFilter].FilterId.ToCodeSummaryFilter(); }
            set { _deviceReportsFilters[FilterType.CodeSummaryFilter].FilterId = value.ToInternalType(); }
        }

        public SdkSweepSpeed ReportSweepSpeed
        {
            get { return _deviceReportsSettings.SweepSpeedEnum.ToImportedType(); }
            set { _deviceReportsSettings.SweepSpeedEnum = value.ToInternalType(); }
        }

        public SdkTwelveLeadDispayOptions TwelveLeadOptions
        {
            get{ return GetTwelveLeadOptions(); }
            set{ SetTwelveLeadOptions(value); }
        }

        /// <summary>
        /// Justification is reported only while Interpretation is on. Stored Interpretation false
        /// with Justification true gives None; both true gives Interpretation | Justification.
        /// </summary>
        private SdkTwelveLeadDispayOptions GetTwelveLeadOptions()
        {
            var result = SdkTwelveLeadDispayOptions.None;

            if (_deviceReportsSettings.Interpretation)
            {
                result |= SdkTwelveLeadDispayOptions.Interpretation;
                if (_deviceReportsSettings.Justification)
                {
                    result |= SdkTwelveLeadDispayOptions.Justification;
                }
            }

            return result;
        }

        /// <summary>
        /// Requesting Interpretation writes both booleans. Requesting Justification alone throws
        /// SdkConfigurationException before anything is written. Requesting neither clears
        /// Interpretation only.
        /// </summary>
        private void SetTwelveLeadOptions(SdkTwelveLeadDispayOptions twelveLeadDispayOptions)
        {
            if (twelveLeadDispayOptions.HasFlag(SdkTwelveLeadDispayOptions.Interpretation))
            {
                // Both flags are written while holding SyncRoot, so other code locking SyncRoot
                // never sees one updated without the other.
                lock (SyncRoot)
                {
                    _deviceReportsSettings.Interpretation = true;
                    _deviceReportsSettings.Justification = twelveLeadDispayOptions.HasFlag(SdkTwelveLeadDispayOptions.Justification);
                }
            }
            else
            {
                if (twelveLeadDispayOptions.HasFlag(SdkTwelveLeadDispayOptions.Justification))
                {
                    throw new SdkConfigurationException(LocalizableStrings.ErrorJustificationCannotBeSet);
                }
                // Justification keeps its stored value, but the getter hides it while
                // Interpretation is false, and the next Interpretation request overwrites it.
                _deviceReportsSettings.Interpretation = false;
            }
        }

        public bool DisplayFineGrid
        {
            // Read through _deviceReportsSettings.TwelveLeadViewerConfig at each access rather
            // than through the _twelveLeadViewerSettings field captured in the constructor.
            get { return _deviceReportsSettings.TwelveLeadViewerConfig.FineGrid; }
            set { _deviceReportsSettings.TwelveLeadViewerConfig.FineGrid = value; }
        }

        public IColorSchemesConfiguration ColorSchemesConfiguration
        {
            get
            {
                // Double-checked creation: the first null check avoids the lock once the section
                // exists, and the second, inside the lock, keeps two threads from each creating
                // one.
                if (_colorSchemesConfiguration == null)
                {
                    lock (SyncRoot)
                    {
                        if (_colorSchemesConfiguration == null)
                        {
                            // The field is assigned before Add runs, because the assignment is
                            // evaluated as Add's argument.
                            Add(_colorSchemesConfiguration = new ColorSchemesConfiguration(ProductConfiguration));
                        }
                    }
                }

                return _colorSchemesConfiguration;
            }
        }
    }
}
