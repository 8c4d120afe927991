/*
 * Backs the device report settings page. Each property mirrors one value of DeviceReportSettings
 * in the shared product configuration and writes the new value into that object as soon as it
 * changes. This class has no save or cancel logic of its own; persisting or reloading those
 * settings is left to whoever owns the configuration. The constructor copies the current settings
 * into fields. Two-way choices (lead type, channel format, sweep speed) are held as pairs of bool
 * flags in which setting one flag true clears its partner. The two filter lists give the allowed
 * choices, and the current selection is the option whose Filter_ID matches the stored one.
 */
using System.Collections.Generic;
using System.Linq;
using ObroRo.Common.Presentation.Core;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public class DeviceReportsViewModel : PageViewModel
    {
        /// <summary>
        /// Shared with other pages. The setters below change this object directly rather than a
        /// copy.
        /// </summary>
        private readonly IProductConfiguration _productConfiguration;
        /// <summary>
        /// The lead-type pair is initialised as exact complements; the setters only clear the
        /// partner when a flag becomes true.
        /// </summary>
        private bool _twelveLeadTypeStandard;
        private bool _twelveLeadTypeCabrera;
        private bool _twelveLeadFormat3Channel;
        private bool _twelveLeadFormat4Channel;
        /// <summary>
        /// Interpretation and Justification are coupled: turning Interpretation off also turns
        /// Justification off.
        /// </summary>
        private bool _interpretation;
        private bool _displayFineGrid;
        private bool _justification;
        /// <summary>
        /// Either selection can be null when the stored Filter_ID is not among the options of its
        /// list.
        /// </summary>
        private OptionViewModel<Filter_ID> _selectedTwelveLeadReportFilter;
        private OptionViewModel<Filter_ID> _selectedStaticReportFilter;
        /// <summary>
        /// Unlike the other pairs, both sweep flags can start false.
        /// </summary>
        private bool _reportSweepSpeed25Mm;
        private bool _reportSweepSpeed50Mm;

        public DeviceReportsViewModel(IProductConfiguration productConfiguration, bool allowChanges)
            : base(LocalizableStrings.DeviceReportsCaption, allowChanges)
        {
            _productConfiguration = productConfiguration;
            // Any stored lead type other than Standard makes the Cabrera flag true.
            _twelveLeadTypeStandard = _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.TwelveLeadViewerConfig.TwelveLeadTypeEnum == TwelveLeadType.Standard;
            _twelveLeadTypeCabrera = !_twelveLeadTypeStandard;
            // Likewise, any channel format other than 3-channel is shown as 4-channel.
            _twelveLeadFormat3Channel = _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.TwelveLeadViewerConfig.TwelveLeadChannelsEnum == TwelveLeadFormat.TwelveLeadFormat3Channel;
            _twelveLeadFormat4Channel = !_twelveLeadFormat3Channel;
            _interpretation = _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.Interpretation;

            _displayFineGrid = _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.TwelveLeadViewerConfig.FineGrid;
            _justification = _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.Justification;

            // Only two diagnostic filters are offered for the twelve-lead report.
            TwelveLeadReportFilters = new List<OptionViewModel<Filter_ID>>
                               {
                                   new OptionViewModel<Filter_ID>(LocalizableStrings.FilterIdLp12Diagnostic, Filter_ID.FILTER_12_LEAD_DIAGNOSTIC),
                                   new OptionViewModel<Filter_ID>(LocalizableStrings.FilterIdLp12ModifiedDiagnostic, Filter_ID.FILTER_12_LEAD_MODIFIED_DIAGNOSTIC),
                               };
            // Matching uses Equals on each option's Value. If the stored twelve-lead filter were
            // FILTER_12_LEAD_FR_1, which this two-item list lacks, the selection would be null.
            _selectedTwelveLeadReportFilter = TwelveLeadReportFilters.FirstOrDefault(currentUnitsViewModel => _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.Filters[FilterType.TwelveLeadFilter].FilterId.Equals(currentUnitsViewModel.Value));

            // The static (code summary) report offers five filters, including the device-default
            // choice that the twelve-lead list lacks.
            StaticReportFilters = new List<OptionViewModel<Filter_ID>>
                               {
                                   new OptionViewModel<Filter_ID>(LocalizableStrings.FilterIdLp12Diagnostic, Filter_ID.FILTER_12_LEAD_DIAGNOSTIC),
                                   new OptionViewModel<Filter_ID>(LocalizableStrings.FilterIdLp12ModifiedDiagnostic, Filter_ID.FILTER_12_LEAD_MODIFIED_DIAGNOSTIC),
                                   new OptionViewModel<Filter_ID>(LocalizableStrings.FilterIdLp12MonitorFrequencyResponse1, Filter_ID.FILTER_12_LEAD_FR_1),
                                   new OptionViewModel<Filter_ID>(LocalizableStrings.FilterIdLp12MonitorFrequencyResponse2, Filter_ID.FILTER_12_LEAD_FR_2),
                                   new OptionViewModel<Filter_ID>(LocalizableStrings.FilterIdUseDeviceDefault, Filter_ID.FILTER_12_LEAD_DEVICE_SETTINGS)
                               };
            // Same lookup as above, but against the CodeSummaryFilter entry. It may also yield
            // null.
            _selectedStaticReportFilter = StaticReportFilters.FirstOrDefault(currentUnitsViewModel => _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.Filters[FilterType.CodeSummaryFilter].FilterId.Equals(currentUnitsViewModel.Value));

            // Each flag is compared on its own, so a stored speed that is neither 25 nor 50 mm/s
            // leaves both flags false.
            _reportSweepSpeed25Mm = _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.SweepSpeedEnum == SweepSpeed.SWEEP_25mmPerSec;
            _reportSweepSpeed50Mm = _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.SweepSpeedEnum == SweepSpeed.SWEEP_50mmPerSec;
        }

        public bool TwelveLeadTypeStandard
        {
            get
            {
                return _twelveLeadTypeStandard;
            }
            // The body runs only on a real change. Setting true clears the Cabrera field directly,
            // so no change notification is raised for TwelveLeadTypeCabrera itself.
            set
            {
                if (_twelveLeadTypeStandard != value)
                {
                    _twelveLeadTypeStandard = value;
                    if (_twelveLeadTypeStandard)
                    {
                        _twelveLeadTypeCabrera = false;
                    }
                    
                    _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.TwelveLeadViewerConfig.TwelveLeadTypeEnum = TwelveLeadType.Standard;
                    NotifyPropertyChanged("TwelveLeadTypeStandard");
                }
            }
        }

        public bool TwelveLeadTypeCabrera
        {
            get
            {
                return _twelveLeadTypeCabrera;
            }
            // Mirrors TwelveLeadTypeStandard. Selecting Cabrera clears the Standard field without
            // notifying for it.
            set
            {
                if (_twelveLeadTypeCabrera != value)
                {
                    _twelveLeadTypeCabrera = value;
                    if (_twelveLeadTypeCabrera)
                    {
                        _twelveLeadTypeStandard = false;
                    }
                    _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.TwelveLeadViewerConfig.TwelveLeadTypeEnum = TwelveLeadType.Cabrera;
                    NotifyPropertyChanged("TwelveLeadTypeCabrera");
                }
            }
        }

        public bool TwelveLeadFormat3Channel
        {
            get
            {
                return _twelveLeadFormat3Channel;
            }
            // Selecting 3-channel clears the 4-channel flag and stores TwelveLeadFormat3Channel.
            set
            {
                if (_twelveLeadFormat3Channel != value)
                {
                    _twelveLeadFormat3Channel = value;
                    if (_twelveLeadFormat3Channel)
                    {
                        // As with the lead type, the partner is cleared only in its field; no
                        // change notification is raised for TwelveLeadFormat4Channel.
                        _twelveLeadFormat4Channel = false;
                    }
                    _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.TwelveLeadViewerConfig.TwelveLeadChannelsEnum = TwelveLeadFormat.TwelveLeadFormat3Channel;
                    NotifyPropertyChanged("TwelveLeadFormat3Channel");
                }
            }
        }

        public bool TwelveLeadFormat4Channel
        {
            get
            {
                return _twelveLeadFormat4Channel;
            }
            // Selecting 4-channel clears the 3-channel flag and stores TwelveLeadFormat4Channel.
            set
            {
                if (_twelveLeadFormat4Channel != value)
                {
                    _twelveLeadFormat4Channel = value;
                    if (_twelveLeadFormat4Channel)
                    {
                        // The 3-channel field is cleared without raising a notification for
                        // TwelveLeadFormat3Channel.
                        _twelveLeadFormat3Channel = false;
                    }
                    _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.TwelveLeadViewerConfig.TwelveLeadChannelsEnum = TwelveLeadFormat.TwelveLeadFormat4Channel;
                    NotifyPropertyChanged("TwelveLeadFormat4Channel");
                }
            }
        }

        public bool Interpretation
        {
            get
            {
                return _interpretation;
            }
            set
            {
                if (_interpretation != value)
                {
                    _interpretation = value;
                    // Turning Interpretation off goes through the Justification property, so the
                    // stored Justification setting changes and notifies before Interpretation is
                    // stored. Turning it on leaves Justification as it was.
                    if (!_interpretation)
                    {
                        Justification = false;
                    }
                    _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.Interpretation = value;
                    NotifyPropertyChanged("Interpretation");
                }
            }
        }

        public bool DisplayFineGrid
        {
            get
            {
                return _displayFineGrid;
            }
            set
            {
                if (_displayFineGrid != value)
                {
                    // The configuration is written before the field changes, and the field update
                    // is done by the base class's ChangeValueProperty.
                    _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.TwelveLeadViewerConfig.FineGrid = value;
                    ChangeValueProperty("DisplayFineGrid", ref _displayFineGrid, value);
                }
            }
        }

        public bool Justification
        {
            get
            {
                return _justification;
            }
            set
            {
                if (_justification != value)
                {
                    // Called directly or from the Interpretation setter when interpretation is
                    // switched off.
                    _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.Justification = value;
                    ChangeValueProperty("Justification", ref _justification, value);
                }
            }
        }

        /// <summary>
        /// Built once in the constructor; the private setter keeps the option list fixed for
        /// bindings.
        /// </summary>
        public List<OptionViewModel<Filter_ID>> TwelveLeadReportFilters { get; private set; }

        public OptionViewModel<Filter_ID> SelectedTwelveLeadReportFilter
        {
            get
            {
                return _selectedTwelveLeadReportFilter;
            }
            set
            {
                // A null value is ignored, so clearing the selection never erases the stored
                // filter, and re-selecting the same option instance does nothing. The stored value
                // is the option's Filter_ID.
                if (!ReferenceEquals(_selectedTwelveLeadReportFilter, value) && value != null)
                {
                    _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.Filters[FilterType.TwelveLeadFilter].FilterId = value.Value;
                    ChangeRefProperty("SelectedTwelveLeadReportFilter", ref _selectedTwelveLeadReportFilter, value);
                }
            }
        }

        public List<OptionViewModel<Filter_ID>> StaticReportFilters { get; private set; }

        public OptionViewModel<Filter_ID> SelectedStaticReportFilter
        {
            get
            {
                return _selectedStaticReportFilter;
            }
            set
            {
                // Writes to the CodeSummaryFilter entry, which is the one this "static report"
                // selection was read from in the constructor.
                if (!ReferenceEquals(_selectedStaticReportFilter, value) && value != null)
                {
                    _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.Filters[FilterType.CodeSummaryFilter].FilterId = value.Value;
                    ChangeRefProperty("SelectedStaticReportFilter", ref _selectedStaticReportFilter, value);
                }
            }
        }
        public bool ReportSweepSpeed25Mm
        {
            get
            {
                return _reportSweepSpeed25Mm;
            }
            set
            {
                // Selecting 25 mm/s clears the 50 mm/s flag and stores SWEEP_25mmPerSec.
                if (_reportSweepSpeed25Mm != value)
                {
                    _reportSweepSpeed25Mm = value;
                    // As with the other pairs, the 50 mm/s field is cleared without raising a
                    // notification for ReportSweepSpeed50Mm.
                    if (_reportSweepSpeed25Mm)
                    {
                        _reportSweepSpeed50Mm = false;
                    }
                    _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.SweepSpeedEnum = SweepSpeed.SWEEP_25mmPerSec;
                    NotifyPropertyChanged("ReportSweepSpeed25Mm");
                }
            }
        }

        public bool ReportSweepSpeed50Mm
        {
            get
            {
                return _reportSweepSpeed50Mm;
            }
            set
            {
                // Selecting 50 mm/s clears the 25 mm/s flag and stores SWEEP_50mmPerSec.
                if (_reportSweepSpeed50Mm != value)
                {
                    _reportSweepSpeed50Mm = value;
                    // Clears the 25 mm/s field directly; no notification is raised for
                    // ReportSweepSpeed25Mm.
                    if (_reportSweepSpeed50Mm)
                    {
                        _reportSweepSpeed25Mm = false;
                    }
                    _productConfiguration.FeatureSpecificSettings.DeviceReportSettings.SweepSpeedEnum = SweepSpeed.SWEEP_50mmPerSec;
                    NotifyPropertyChanged("ReportSweepSpeed50Mm");
                }
            }
        }
    }
}
