/*
 * Edits the CPR analysis settings held in an IProductConfiguration for an administration screen.
 * Most boolean properties read and write the configuration directly. The nullable numeric
 * properties keep a local copy, so an emptied field can be held without changing the stored
 * setting, and they push only non-null values. The VDAC option lists are built from enum values,
 * with threshold labels converted into the current EtCO2 unit. The string indexer checks numeric
 * ranges and the ordering of the lower and upper VDAC thresholds, using the local copies and the
 * selected options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.Common.Presentation.Core;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using static ObroRo.CSS.ToolBox.ReflectionHelper;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public class CprGeneralViewModel : CprViewModelBase
    {
        /// <summary>
        /// Bounds that the indexer passes to ValidationOfCprValue for each numeric setting. The
        /// report duration bounds are the exception: they come from the configuration instead.
        /// </summary>
        private const int CPRPauseThresholdMin = 1;
        private const int CPRPauseThresholdMax = 20;
        private const int CompressionPauseThresholdMin = 1;
        private const int CompressionPauseThresholdMax = 10;
        private const int MinimumTimeIntervalMin = 10;
        private const int MinimumTimeIntervalMax = 300;
        private const int MinimumCompressionsMin = 2;
        private const int MinimumCompressionsMax = 30;
        /// <summary>
        /// Number of decimal places passed to Math.Round when threshold labels are built; for
        /// example, a converted value of 5.33289 is shown as 5.333.
        /// </summary>
        private const int VDACThresholdPrecision = 3;

        private readonly IProductConfiguration _productConfiguration;
        /// <summary>
        /// The report duration bounds are read once in the constructor, so later changes to them in
        /// the configuration are not seen by validation.
        /// </summary>
        private readonly int _reportDurationLimitMin;
        private readonly int _reportDurationLimitMax;

        /// <summary>
        /// These backing fields hold what the user entered, including null for an empty field. The
        /// configuration only ever receives non-null values, so an empty entry leaves the stored
        /// setting unchanged while validation still sees the null.
        /// </summary>
        private int? _limitDuration;
        private double? _cprPauseThreshold;
        private double? _compressionPauseThresholdForImpedance;
        private double? _minimumTimeInterval;
        private int? _minimumCompressions;
        /// <summary>
        /// Each selected option is one instance from its option list. It is null when the stored
        /// configuration value matches no option.
        /// </summary>
        private OptionViewModel<VDACRefractoryPeriodValues> _selectedVDACRefractoryPeriod;
        private OptionViewModel<VDACThresholdValues> _selectedVDACLowerThreshold;
        private OptionViewModel<VDACThresholdValues> _selectedVDACUpperThreshold;

        public CprGeneralViewModel(IProductConfiguration productConfiguration, bool allowChanges)
            : base(LocalizableStrings.CprGeneralCaption, allowChanges)
        {
            _productConfiguration = productConfiguration;
            // Copied here so the indexer does not reach into the configuration each time it
            // validates LimitDuration.
            _reportDurationLimitMin = _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.ReportDurationLimitMin;
            _reportDurationLimitMax = _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.ReportDurationLimitMax;
            
            _limitDuration = _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.ReportDurationLimit;
            _cprPauseThreshold = _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.SacSettings.CPRPauseThresholdSec;
            _compressionPauseThresholdForImpedance = _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.SacSettings.CompressionPauseThresholdSec;
            _minimumTimeInterval = _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.SacSettings.MinimumTimeInterval;
            _minimumCompressions = _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.SacSettings.MinimumCompressions;

            // One option is created for every enum value, and its label is formatted from
            // value.ToValueInSec(). Unlike the threshold list, this list is built only once.
            VDACRefractoryPeriodValues = new List<OptionViewModel<VDACRefractoryPeriodValues>>();
            var values = Enum.GetValues(typeof(VDACRefractoryPeriodValues));
            foreach (VDACRefractoryPeriodValues value in values)
            {
                VDACRefractoryPeriodValues.Add(new OptionViewModel<VDACRefractoryPeriodValues>(
                    string.Format(LocalizableStrings.VDACRefractoryPeriodValue, value.ToValueInSec()), value));
            }

            // FirstOrDefault returns null when the stored refractory period matches none of the
            // enum values.
            _selectedVDACRefractoryPeriod = VDACRefractoryPeriodValues.FirstOrDefault(refractoryPeriodViewModel =>
                                                            refractoryPeriodViewModel.Value.Equals(_productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.VDACSettings.VDACRefractoryPeriod));

            // Each read of VDACThresholdValues builds a new list. Here both selected threshold
            // fields are still null, so the getter's rebinding step is skipped.
            _selectedVDACLowerThreshold = VDACThresholdValues.FirstOrDefault(thresholdViewModel =>
                                                            thresholdViewModel.Value.Equals(_productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.VDACSettings.VDACLowerThreshold));

            // This second read of VDACThresholdValues runs after the lower threshold has been set.
            // The getter therefore calls the SelectedVDACLowerThreshold setter, which swaps in an
            // equal option from the new list and raises change notifications during construction.
            _selectedVDACUpperThreshold = VDACThresholdValues.FirstOrDefault(thresholdViewModel =>
                                                            thresholdViewModel.Value.Equals(_productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.VDACSettings.VDACUpperThreshold));
            //Force creation of VDAC Editable flag in registry (normally is created later and not noticed when working with UI)
            ForceCreationOfVDACEditableFlagInRegistry();
        }

        #region CPR
        /// <summary>
        /// CprViewPeriod and CprViewMinute are two views of one stored enum. Setting either one to
        /// true selects its own report type. Setting it to false selects the other type, so setting
        /// CprViewPeriod to false stores ByMinute. Only the property that was set raises a
        /// notification.
        /// </summary>
        public bool CprViewPeriod
        {
            get { return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.DefaultCPRReportType == CPRReportType.ByPeriod; }
            set
            {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.DefaultCPRReportType = value ? CPRReportType.ByPeriod : CPRReportType.ByMinute;
                NotifyPropertyChanged();
            }
        }

        public bool CprViewMinute
        {
            get { return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.DefaultCPRReportType == CPRReportType.ByMinute; }
            set
            {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.DefaultCPRReportType = value ? CPRReportType.ByMinute : CPRReportType.ByPeriod;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// False stores DisplayTimeActualTime. Any other stored mode reads as false.
        /// </summary>
        public bool DisplayElapsedTime
        {
            get { return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.QuickViewDisplayTime == DisplayTimeMode.DisplayTimeElapsedTime; }
            set
            {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.QuickViewDisplayTime = value ? DisplayTimeMode.DisplayTimeElapsedTime : DisplayTimeMode.DisplayTimeActualTime;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Passed straight through to the configuration. The limit value itself lives in
        /// LimitDuration.
        /// </summary>
        public bool LimitDurationEnabled
        {
            get
            {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.ReportDurationLimitEnabled;
            }
            set
            {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.ReportDurationLimitEnabled = value;
                NotifyPropertyChanged();
            }
        }

        public int? LimitDuration
        {
            get { return _limitDuration; }
            set
            {
                // A comparison of two nullable ints is true when both are null, so repeatedly
                // clearing the field raises no further notifications.
                if (_limitDuration == value)
                {
                    return;
                }

                // Setting null keeps the last stored limit in the configuration, but the field
                // becomes null and is then validated as such.
                if (value.HasValue)
                {
                    _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.ReportDurationLimit = value.Value;
                }

                _limitDuration = value;
                NotifyPropertyChanged();
            }
        }

        public bool CprAnnotations
        {
            get
            {
                return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.AddAnnotationsToCprByPeriodComments;
            }
            set
            {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.AddAnnotationsToCprByPeriodComments = value;
                NotifyPropertyChanged();
            }
        }

        public double? CprPauseThreshold
        {
            get { return _cprPauseThreshold; }
            set
            {
                // Comparison of two nullable doubles is exact. Only a changed value, or a change
                // between null and a value, goes on to update the configuration.
                if (_cprPauseThreshold == value)
                {
                    return;
                }

                if (value.HasValue)
                {
                    _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.SacSettings.CPRPauseThresholdSec = value.Value;
                }

                _cprPauseThreshold = value;
                NotifyPropertyChanged();
            }
        }

        public double? CompressionPauseThresholdForImpedance
        {
            get { return _compressionPauseThresholdForImpedance; }
            set
            {
                // This uses the same pattern as CprPauseThreshold: the configuration is written
                // only for non-null values, and the local field always takes the new value.
                if (_compressionPauseThresholdForImpedance == value)
                {
                    return;
                }

                if (value.HasValue)
                {
                    _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.SacSettings.CompressionPauseThresholdSec = value.Value;
                }

                _compressionPauseThresholdForImpedance = value;
                NotifyPropertyChanged();
            }
        }

        public double? MinimumTimeInterval
        {
            get { return _minimumTimeInterval; }
            set
            {
                // This follows the same non-null write-through pattern, and its range is checked
                // in the indexer.
                if (_minimumTimeInterval == value)
                {
                    return;
                }

                if (value.HasValue)
                {
                    _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.SacSettings.MinimumTimeInterval = value.Value;
                }

                _minimumTimeInterval = value;
                NotifyPropertyChanged();
            }
        }

        public int? MinimumCompressions
        {
            get { return _minimumCompressions; }
            set
            {
                // This follows the same pattern, with an int setting that the indexer validates
                // against MinimumCompressionsMin and MinimumCompressionsMax.
                if (_minimumCompressions == value)
                {
                    return;
                }

                if (value.HasValue)
                {
                    _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.SacSettings.MinimumCompressions = value.Value;
                }

                _minimumCompressions = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// CompressionsFirst and PausesFirst mirror one stored view mode in the same way as the
        /// report-type pair. Setting either one to false selects the other mode.
        /// </summary>
        public bool CompressionsFirst
        {
            get { return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.ReportViewMode == CPRReportViewMode.COMPRESSIONS_FIRST; }
            set
            {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.ReportViewMode = value ? CPRReportViewMode.COMPRESSIONS_FIRST : CPRReportViewMode.PAUSE_FIRST;
                NotifyPropertyChanged();
            }
        }

        public bool PausesFirst
        {
            get { return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.ReportViewMode == CPRReportViewMode.PAUSE_FIRST; }
            set
            {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.ReportViewMode = value ? CPRReportViewMode.PAUSE_FIRST : CPRReportViewMode.COMPRESSIONS_FIRST;
                NotifyPropertyChanged();
            }
        }

        public bool ShowReasonForPause
        {
            // Passed straight through to the configuration, with no local copy.
            get { return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.RequestReasonForCPRPause; }
            set
            {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.RequestReasonForCPRPause = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Flag that tells if VDAC properties can be modified by user
        /// </summary>
        public bool IsVDACEnabledForEditing
        {
            // The setter is private and is only used by ForceCreationOfVDACEditableFlagInRegistry
            // in this class.
            get { return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.IsVDACEnabledForEditing; }
            private set { _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.IsVDACEnabledForEditing = value; }
        }

        public List<OptionViewModel<VDACRefractoryPeriodValues>> VDACRefractoryPeriodValues { get; private set; }

        public OptionViewModel<VDACRefractoryPeriodValues> SelectedVDACRefractoryPeriod
        {
            get { return _selectedVDACRefractoryPeriod; }
            set
            {
                // This is a reference comparison. The new option's enum value is written to the
                // configuration first, and then ChangeRefProperty stores the option under this
                // property name.
                if (_selectedVDACRefractoryPeriod != value)
                {
                    _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.VDACSettings.VDACRefractoryPeriod = value.Value;
                    ChangeRefProperty("SelectedVDACRefractoryPeriod", ref _selectedVDACRefractoryPeriod, value);
                }
            }
        }
        
        /// <summary>
        /// A new list is built on every read. The label format depends on the unit: mmHg uses the
        /// low-precision format string, and any other unit uses the high-precision one.
        /// </summary>
        public List<OptionViewModel<VDACThresholdValues>> VDACThresholdValues
        {
            get
            {
                var etCo2Units = _productConfiguration.FeatureSpecificSettings.MeasurementUnits.EtCo2;
                var unitsLabel = MeasurementUnitsLocalizer.ToLocalizedString(etCo2Units);
                var vdacThresholdValue = etCo2Units == ETCO2_UNITS.ETCO2_UNITS_MMHG ? LocalizableStrings.VDACThresholdValueWithLowPrecision
                                         : LocalizableStrings.VDACThresholdValueWithHighPrecision;

                var values = Enum.GetValues(typeof(VDACThresholdValues));
                // Each enum value is converted from its mmHg value into the configured EtCO2 unit
                // and rounded. The enum value is kept alongside the rounded number so the option
                // still stores the enum value rather than the converted number.
                var returnValues = (values.Cast<VDACThresholdValues>().Select(thresholdValue => new
                                                           {
                                                               thresholdValue,
                                                               roundedValue =
                                                                 Math.Round(
                                                                     UnitConverter.CO2Converter.Convert(thresholdValue.ToValueInMmHg(), ETCO2_UNITS.ETCO2_UNITS_MMHG, _productConfiguration.FeatureSpecificSettings.MeasurementUnits.EtCo2),
                                                                            VDACThresholdPrecision)
                                                           }).Select(e =>
                                                               new OptionViewModel<VDACThresholdValues>(string.Format(vdacThresholdValue, e.roundedValue, unitsLabel),
                                                                                                          e.thresholdValue)
                                    )).ToList();

                                                                                               
                //Force reinitialization of selected values of VDAC
                if (SelectedVDACLowerThreshold != null)
                {
                    // The new list holds new option objects, so the current selections are
                    // replaced by the options with the same enum value. A selector bound to this
                    // list can then find them by reference. These setter calls raise notifications
                    // from inside the getter.
                    SelectedVDACLowerThreshold = returnValues.FirstOrDefault(vdacThreshold => SelectedVDACLowerThreshold.Value.Equals(vdacThreshold.Value));
                }
                if (SelectedVDACUpperThreshold != null)
                {
                    SelectedVDACUpperThreshold = returnValues.FirstOrDefault(vdacThreshold => SelectedVDACUpperThreshold.Value.Equals(vdacThreshold.Value));
                }
                return returnValues;
            }
        }
        
        public OptionViewModel<VDACThresholdValues> SelectedVDACLowerThreshold
        {
            get { return _selectedVDACLowerThreshold; }
            set
            {
                // The configuration is written only when the enum value changes. ChangeRefProperty
                // still runs every time, so an equal option from a rebuilt list replaces the old
                // reference.
                if (_selectedVDACLowerThreshold.Value != value.Value)
                {
                    _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.VDACSettings.VDACLowerThreshold = value.Value;
                }
                ChangeRefProperty("SelectedVDACLowerThreshold", ref _selectedVDACLowerThreshold, value);
                // The other threshold is notified as well, because the indexer validates each
                // threshold against the other, and a change to one can make the other valid or
                // invalid.
                NotifyPropertyChanged("SelectedVDACUpperThreshold");
            }
        }

        public OptionViewModel<VDACThresholdValues> SelectedVDACUpperThreshold
        {
            get { return _selectedVDACUpperThreshold; }
            set
            {
                if (_selectedVDACUpperThreshold.Value != value.Value)
                {
                    // Like the lower threshold, this writes the configuration only when the enum
                    // value differs, but always swaps the stored reference.
                    _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.VDACSettings.VDACUpperThreshold = value.Value;
                }
                ChangeRefProperty("SelectedVDACUpperThreshold", ref _selectedVDACUpperThreshold, value);
                NotifyPropertyChanged("SelectedVDACLowerThreshold");
            }
        }
        
        public bool StopReportOnLastChestCompression
        {
            // Passed straight through to the configuration.
            get { return _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.StopReportOnLastChestCompression; }
            set
            {
                _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.StopReportOnLastChestCompression = value;
                NotifyPropertyChanged();
            }
        }

        #endregion

        #region ValidationControlProperty

        /// <summary>
        /// This returns the validation result for one property name. Names are taken from property
        /// expressions through GetPropertyName, so renaming a property keeps the checks in step.
        /// The first matching check returns, and any name that no check matches falls through to
        /// success.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == GetPropertyName(() => LimitDuration))
                {
                    // Unlike the other numeric checks, this one uses bounds that were read from
                    // the configuration.
                    return ValidationOfCprValue(columnName, LimitDuration, _reportDurationLimitMin, _reportDurationLimitMax);
                }

                if (columnName == GetPropertyName(() => CprPauseThreshold))
                {
                    return ValidationOfCprValue(columnName, CprPauseThreshold, CPRPauseThresholdMin, CPRPauseThresholdMax);
                }
                
                if (columnName == GetPropertyName(() => CompressionPauseThresholdForImpedance))
                {
                    return ValidationOfCprValue(columnName, CompressionPauseThresholdForImpedance, CompressionPauseThresholdMin, CompressionPauseThresholdMax);
                }

                if (columnName == GetPropertyName(() => MinimumTimeInterval))
                {
                    return ValidationOfCprValue(columnName, MinimumTimeInterval, MinimumTimeIntervalMin, MinimumTimeIntervalMax);
                }

                if (columnName == GetPropertyName(() => MinimumCompressions))
                {
                    return ValidationOfCprValue(columnName, MinimumCompressions, MinimumCompressionsMin, MinimumCompressionsMax);
                }

                // The thresholds are compared in mmHg through ToValueInMmHg, whatever unit is
                // displayed. Equal lower and upper values pass both this check and the next one.
                if (columnName == GetPropertyName(() => SelectedVDACLowerThreshold) &&
                    (SelectedVDACLowerThreshold.Value.ToValueInMmHg() > SelectedVDACUpperThreshold.Value.ToValueInMmHg()))
                {
                    return ValidationFailed(columnName, LocalizableStrings.LowerThresholdMustBeLess);
                }

                // This mirrors the lower-threshold check. When the two thresholds are crossed,
                // both properties report an error, because each setter also notifies the other
                // property.
                if (columnName == GetPropertyName(() => SelectedVDACUpperThreshold) &&
                    (SelectedVDACUpperThreshold.Value.ToValueInMmHg() < SelectedVDACLowerThreshold.Value.ToValueInMmHg()))
                {
                    return ValidationFailed(columnName, LocalizableStrings.UpperThresholdMustBeGreater);
                }

                // Reached for the numeric properties only after their own check has returned.
                // Thresholds that are in order and property names with no rule all end here.
                return ValidationSucceeded(columnName);
            }
        }
        #endregion

        /// <summary>
        /// Assigning the property to itself makes its setter write the current value back into the
        /// configuration.
        /// </summary>
        private void ForceCreationOfVDACEditableFlagInRegistry()
        {
            IsVDACEnabledForEditing = IsVDACEnabledForEditing;
        }
    }
}
