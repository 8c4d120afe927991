/*
 * Builds the administration page on which each CPR statistic is a row that can be ticked for
 * interval statistics, given a gauge and given min/max goals. Each row's getters and setters read
 * and write the product's CPR or TrueCPR configuration objects directly, so an edit is stored as
 * soon as a setter runs. The outer view model creates the rows and listens for their
 * DisplayInIntervalStatistics changes to cap how many can be ticked. It also groups the rows by
 * their Group text for the view and allows OK only when every row's validation has passed. Nested
 * row classes share a base that holds per-row flags and defaults; each concrete row maps the base
 * properties to one set of configuration members and, where it has goals, validates them against
 * lower and upper bounds taken from a configuration helper. Depth goals are the exception: they
 * are converted between raw and display units and range-checked before they are stored.
 */
namespace ObroRo.CSS.UI.Administration.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
    using global::Common.FeatureKey.Abstract;
    using CodeStatDataModel.Entities.Templates;
    using LifeNetSettings.ConfigurationBag.Abstract;
    using LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
    using LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;
    using CodeStatDataModel.BusinessLogic;
    using Common.Presentation.MVVMCore;
    using Common.Presentation.Behaviors;
    using Resources;

    /// <summary>
    /// Owns the row list for the page. The localized page title and allowChanges go straight to the
    /// base constructor; everything else is built from productConfiguration.
    /// </summary>
    public class CprStatisticsFieldsViewModel : CprViewModelBase
    {
        /// <summary>
        /// Cap on rows ticked for interval statistics. The check compares with '&gt;', so the lock
        /// starts only at 12 or more ticked rows. With 11 ticked, every checkbox stays enabled;
        /// ticking a 12th disables all rows that are still unticked.
        /// </summary>
        private const int NumberOfFieldsThatCanBeSelected = 11;

        private readonly IProductConfiguration _productConfiguration;
        /// <summary>
        /// The CPR settings and helper feed the nine rows built on CommonFieldToDisplay. The
        /// TrueCPR pair below feeds the depth, percentage-in-target, good-compression, recoil and
        /// sternum-height rows. All four are cached once in the constructor and passed to each row.
        /// </summary>
        private readonly ICprConfigurationSettings _cprConfiguration;
        private readonly ICprConfigurationHelper _cprConfigurationHelper;
        private readonly ITrueCprConfigurationSettings _trueCprConfiguration;
        private readonly ITrueCprConfigurationHelper _trueCprConfigurationHelper;
        /// <summary>
        /// Source list behind FieldToDisplayList. It is filled only in the constructor, before the
        /// PropertyChanged subscriptions are made, so every row in it is covered by the selection
        /// cap.
        /// </summary>
        private readonly ObservableCollection<FieldToDisplay> _fieldsToDisplay;

        public CprStatisticsFieldsViewModel(IProductConfiguration productConfiguration, bool allowChanges)
            : base(LocalizableStrings.CprStatisticsFields, allowChanges)
        {
            _productConfiguration = productConfiguration;
            // productConfiguration is dereferenced here at once, so a null argument throws
            // NullReferenceException before any row exists.
            _cprConfiguration = _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration;
            // The helpers supply the lower and upper bounds used by the rows' goal validation; the
            // settings objects hold the values the rows actually edit.
            _cprConfigurationHelper = _cprConfiguration.CprConfigurationHelper;

            _trueCprConfiguration = _productConfiguration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration;
            _trueCprConfigurationHelper = _trueCprConfiguration.TrueCprConfigurationHelper;

            // Feature-key check; when true, one recoil row is appended after the twelve fixed
            // rows.
            bool isVisibleReleaseForEntrance = _productConfiguration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(TraitTypeEnum.DisplayRecoilData);
            // When true, four sternum-height rows are appended last. The row count is therefore
            // 12, 13, 16 or 17, depending on these two flags.
            bool isVisibleForPhysioReview = _productConfiguration.FeatureSpecificSettings.FeatureInfo.TrueCPRPhysioOnlyViewEnabled;

            // Collection order is the order in which rows appear inside their groups. The first
            // five rows keep the CommonFieldToDisplay group, the next four get the LifePak group,
            // and the rest get the TrueCPR group. Only the depth row receives the measurement
            // units, which it needs for its unit conversions.
            _fieldsToDisplay = new ObservableCollection<FieldToDisplay>
                {
                    new CompressionsRatioFieldToDisplay(_cprConfiguration, _cprConfigurationHelper),
                    new CompressionRateFieldToDisplay(_cprConfiguration, _cprConfigurationHelper),
                    new CompressionsMinuteFieldToDisplay(_cprConfiguration, _cprConfigurationHelper),
                    new TotalNumberOfCompressionsInIntervals(_cprConfiguration, _cprConfigurationHelper),
                    new CprRatioFieldToDisplay(_cprConfiguration, _cprConfigurationHelper),
                    new PromptedCprRatioFieldToDisplay(_cprConfiguration, _cprConfigurationHelper),
                    new PromptedCompressionsRatioFieldToDisplay(_cprConfiguration, _cprConfigurationHelper),
                    new VentilationRateFieldToDisplay(_cprConfiguration, _cprConfigurationHelper),
                    new VentilationsMinuteFieldToDisplay(_cprConfiguration, _cprConfigurationHelper),
                    new CompressionDepthFieldToDisplay(_trueCprConfiguration, _trueCprConfigurationHelper, _productConfiguration.FeatureSpecificSettings.MeasurementUnits),
                    new CompressionDepthPercentageInTargetFieldToDisplay(_trueCprConfiguration, _trueCprConfigurationHelper),
                    new GoodCompressionsFieldToDisplay(_trueCprConfiguration, _trueCprConfigurationHelper)
                };
            // Added after the fixed rows, so the recoil row sits at the end of the TrueCPR group
            // when present.
            if (isVisibleReleaseForEntrance)
            {
                _fieldsToDisplay.Add(new CompressionsWithFullRecoilFieldToDisplay(_trueCprConfiguration, _trueCprConfigurationHelper));
            }
            // These four rows are created with goals switched off, so they offer only the tick and
            // the gauge.
            if (isVisibleForPhysioReview)
            {
                _fieldsToDisplay.Add(new AverageSternumHeightAtMaxRecoilHMethod(_trueCprConfiguration, _trueCprConfigurationHelper));
                _fieldsToDisplay.Add(new AverageSternumHeightAtMaxRecoilXDimension(_trueCprConfiguration, _trueCprConfigurationHelper));
                _fieldsToDisplay.Add(new CompressionDepthAsFractionOfSternumHeightHMethod(_trueCprConfiguration, _trueCprConfigurationHelper));
                _fieldsToDisplay.Add(new CompressionDepthAsFractionOfSternumHeightXDimension(_trueCprConfiguration, _trueCprConfigurationHelper));
            }

            // Subscribing after all rows are added means every row's tick change reruns the cap. A
            // row added to the list after this loop would not trigger the cap.
            foreach (var fieldToDisplay in _fieldsToDisplay)
            {
                fieldToDisplay.PropertyChanged += FieldToDisplayPropertyChanged;
            }

            // The view wraps the same collection instance, so rows and their state are shared
            // between the view and _fieldsToDisplay.
            FieldToDisplayList = new ListCollectionView(_fieldsToDisplay);
            if (FieldToDisplayList.GroupDescriptions != null)
            {
                // Groups by the string Group property that each row's base constructor sets. With
                // no sort description, groups appear in the order in which their first row occurs
                // in the collection.
                FieldToDisplayList.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
            }

            // Applied once at load, so a configuration that already has more than eleven ticked
            // rows opens with the unticked checkboxes disabled.
            CheckNumberOfFieldsThatCanBeSelected();
        }

        /// <summary>
        /// Filters on the property name, so gauge, goal and enable-state notifications from rows do
        /// not rerun the cap. The sender is ignored because the check recounts all rows anyway.
        /// </summary>
        private void FieldToDisplayPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayInIntervalStatistics")
            {
                CheckNumberOfFieldsThatCanBeSelected();
            }
        }

        /// <summary>
        /// Bound by the page; it is set once in the constructor and not replaced afterwards.
        /// </summary>
        public ListCollectionView FieldToDisplayList { get; private set; }

        /// <summary>
        /// OK is allowed only if IsValidationSucceeded is true for each row. Any row holding a
        /// non-empty message in its validated-fields dictionary blocks OK. Rows with no validated
        /// entries count as passing.
        /// </summary>
        public override bool CanOk()
        {
            return _fieldsToDisplay.All(fieldToDisplay => fieldToDisplay.IsValidationSucceeded());
        }

        /// <summary>
        /// Recounts ticked rows on every call. Example with 17 rows: ticking a 12th row makes the
        /// count 12, which is greater than 11, so the five unticked rows are disabled while the
        /// ticked ones are left as they are and can still be unticked. Unticking one brings the
        /// count to 11, and the second loop re-enables all 17.
        /// </summary>
        private void CheckNumberOfFieldsThatCanBeSelected()
        {
            if (_fieldsToDisplay.Count(fieldToDisplay => fieldToDisplay.DisplayInIntervalStatistics) > NumberOfFieldsThatCanBeSelected)
            {
                foreach (var fieldToDisplay in _fieldsToDisplay)
                {
                    if (!fieldToDisplay.DisplayInIntervalStatistics)
                    {
                        // Only unticked rows are disabled, so the user can always reduce the
                        // selection.
                        fieldToDisplay.IsDisplayInIntervalStatisticsEnabled = false;
                    }
                }

                // Returning here stops the re-enable loop below from undoing the lock just
                // applied.
                return;
            }

            // Below the cap every row is enabled, including rows that an earlier call disabled.
            foreach (var fieldToDisplay in _fieldsToDisplay)
            {
                fieldToDisplay.IsDisplayInIntervalStatisticsEnabled = true;
            }
        }

        /// <summary>
        /// Base for one row. It carries what the page needs per row: display name, group, which
        /// editors exist (gauge, goals, device-configuration checkbox), the enable state driven by
        /// the parent's cap, and the input mask. Subclasses override the virtual value properties
        /// to read and write configuration. Members a subclass leaves alone fall back to the
        /// auto-properties here, which hold values only on the row object.
        /// </summary>
        internal abstract class FieldToDisplay : CprViewModelBase
        {
            /// <summary>
            /// Starts true, so every checkbox is usable until the parent's first cap check runs.
            /// </summary>
            private bool _isDisplayInIntervalStatisticsEnabled = true;
            /// <summary>
            /// Third term of AreGoalsEnabled. Only the depth row changes it, tying it to its
            /// device-configuration checkbox.
            /// </summary>
            private bool _areGoalsEnabled = true;
            /// <summary>
            /// Default goal input mask; the depth row is the only subclass that replaces it.
            /// </summary>
            private MaskType _maskForFilteringIncorrectInput = MaskType.Decimal;

            /// <summary>
            /// Defaults assume a row with both a gauge and goals. Subclasses that lack them clear
            /// the flags in their own constructors, which run after this one.
            /// </summary>
            protected FieldToDisplay()
            {
                IsFieldWithGauge = true;
                IsFieldWithGoals = true;
            }

            /// <summary>
            /// Display text taken from the localized resources by each concrete constructor.
            /// </summary>
            public string Name { get; protected set; }

            /// <summary>
            /// Grouping key read by the parent's PropertyGroupDescription. The last constructor in
            /// the chain to assign it wins.
            /// </summary>
            public string Group { get; protected set; }

            /// <summary>
            /// Abstract because every row must store its tick in configuration; the parent counts
            /// this value to enforce the cap.
            /// </summary>
            public abstract bool DisplayInIntervalStatistics { get; set; }

            /// <summary>
            /// Written only by the parent's cap check. The setter goes through ChangeValueProperty
            /// with the property's own name.
            /// </summary>
            public virtual bool IsDisplayInIntervalStatisticsEnabled
            {
                get { return _isDisplayInIntervalStatisticsEnabled; }

                set { ChangeValueProperty("IsDisplayInIntervalStatisticsEnabled", ref _isDisplayInIntervalStatisticsEnabled, value); }
            }

            /// <summary>
            /// Tells the page whether to offer a gauge editor; cleared only by the
            /// total-compressions row.
            /// </summary>
            public bool IsFieldWithGauge { get; protected set; }

            /// <summary>
            /// Tells the page whether to offer goal editors; cleared by the total-compressions row
            /// and the four sternum-height rows.
            /// </summary>
            public bool IsFieldWithGoals { get; protected set; }

            /// <summary>
            /// Defaults to false; only the depth row sets it to true.
            /// </summary>
            public bool IsUseDeviceConfigurationVisible { get; protected set; }

            /// <summary>
            /// Plain auto-property here; only the depth row overrides it to store the choice in
            /// configuration.
            /// </summary>
            public virtual bool IsUseDeviceConfigurationChecked { get; set; }

            /// <summary>
            /// Goals are editable only when the row shows a gauge, shows a goal, and the private
            /// flag allows it. Example: gauge on, goal on, and a depth row using device
            /// configuration (flag false) gives false. The attributes name the two properties the
            /// getter reads. Rows that do not override DisplayGoal keep the base default of false,
            /// so for them this is always false.
            /// </summary>
            [DependsOnProperty("DisplayGauge")]
            [DependsOnProperty("DisplayGoal")]
            public bool AreGoalsEnabled
            {
                get { return DisplayGauge && DisplayGoal && _areGoalsEnabled; }

                // The setter stores only the flag; the value returned is still ANDed with
                // DisplayGauge and DisplayGoal.
                protected set { ChangeValueProperty("AreGoalsEnabled", ref _areGoalsEnabled, value); }
            }

            public virtual bool DisplayGauge { get; set; }

            public virtual bool DisplayGoal { get; set; }

            /// <summary>
            /// Goal properties are doubles so one editor type serves all rows. Most overrides
            /// truncate to int when storing.
            /// </summary>
            public virtual double GoalMin { get; set; }

            public virtual double GoalMax { get; set; }

            /// <summary>
            /// The setter raises no change notification. The depth row sets it in its constructor,
            /// before the row is placed in the parent's list.
            /// </summary>
            public virtual MaskType MaskForFilteringIncorrectInput
            {
                get { return _maskForFilteringIncorrectInput; }

                protected set { _maskForFilteringIncorrectInput = value; }
            }

            /// <summary>
            /// True when every entry in the base DictionaryOfValidatedFields has a null or empty
            /// message; an empty dictionary also yields true. The parent's CanOk ANDs this result
            /// across all rows.
            /// </summary>
            public bool IsValidationSucceeded()
            {
                return DictionaryOfValidatedFields.All(validatedField => string.IsNullOrEmpty(validatedField.Value));
            }
        }

        /// <summary>
        /// Rows backed by ICprConfigurationSettings. The group set here remains only for rows
        /// deriving directly from this class; LifePakFieldToDisplay's constructor runs after this
        /// one and overwrites it.
        /// </summary>
        internal abstract class CommonFieldToDisplay : FieldToDisplay
        {
            protected CommonFieldToDisplay()
            {
                Group = LocalizableStrings.LifePakTrueCPRGroup;
            }

            /// <summary>
            /// Assigned by each concrete constructor before anything else. The derived rows'
            /// getters and setters dereference these, so they must be set before any property is
            /// read.
            /// </summary>
            protected ICprConfigurationSettings CprConfiguration { get; set; }

            protected ICprConfigurationHelper CprConfigurationHelper { get; set; }
        }

        /// <summary>
        /// Uses the same CPR settings as its base but lands in the LifePak group, because its
        /// assignment to Group runs last.
        /// </summary>
        internal abstract class LifePakFieldToDisplay : CommonFieldToDisplay
        {
            protected LifePakFieldToDisplay()
            {
                Group = LocalizableStrings.LifePakGroup;
            }
        }

        /// <summary>
        /// Rows backed by ITrueCprConfigurationSettings; all of them are listed under the TrueCPR
        /// group.
        /// </summary>
        internal abstract class TrueCPRFieldToDisplay : FieldToDisplay
        {
            protected TrueCPRFieldToDisplay()
            {
                Group = LocalizableStrings.TrueCPRGroup;
            }

            /// <summary>
            /// Set by each concrete TrueCPR constructor; every value property of these rows reads
            /// through them.
            /// </summary>
            protected ITrueCprConfigurationSettings TrueCprConfiguration { get; set; }

            protected ITrueCprConfigurationHelper TrueCprConfigurationHelper { get; set; }
        }

        /// <summary>
        /// Compressions-ratio row. Each value property passes through to CprConfiguration, so edits
        /// land in the configuration object as soon as a setter runs.
        /// </summary>
        internal class CompressionsRatioFieldToDisplay : CommonFieldToDisplay
        {
            public CompressionsRatioFieldToDisplay(ICprConfigurationSettings cprConfiguration, ICprConfigurationHelper cprConfigurationHelper)
            {
                CprConfiguration = cprConfiguration;
                CprConfigurationHelper = cprConfigurationHelper;
                Name = LocalizableStrings.CompressionsRatio;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return CprConfiguration.IsCompressionsRatioVisible; }
                set
                {
                    // Stored before notifying, so the parent's handler recounts with the new value
                    // already in place.
                    CprConfiguration.IsCompressionsRatioVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return CprConfiguration.IsCompressionsRatioGaugeVisible; }
                set
                {
                    // Stored first, then announced, so AreGoalsEnabled, which reads DisplayGauge,
                    // sees the new value.
                    CprConfiguration.IsCompressionsRatioGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return CprConfiguration.IsCompressionsRatioGoalVisible; }
                set
                {
                    CprConfiguration.IsCompressionsRatioGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            public override double GoalMin
            {
                get { return CprConfiguration.CompressionsRatioMin; }
                set
                {
                    // The (int) cast truncates toward zero: entering 79.9 stores 79, and the
                    // getter then reads back 79.
                    CprConfiguration.CompressionsRatioMin = (int)value;
                    NotifyPropertyChanged("GoalMin");
                    // GoalMax is notified too because its validation compares it against GoalMin,
                    // so a new minimum can make the maximum pass or fail.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override double GoalMax
            {
                get { return CprConfiguration.CompressionsRatioMax; }
                set
                {
                    CprConfiguration.CompressionsRatioMax = (int)value;
                    // Only GoalMax is notified, because the minimum's validation takes no maximum.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            /// <summary>
            /// Per-column validation. GoalMin is checked against the helper's lower and upper
            /// bounds; GoalMax is checked against the same bounds plus the current GoalMin. Any
            /// other column name goes to ValidationSucceeded.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "GoalMin")
                    {
                        return ValidationOfCprMinValue(columnName, GoalMin, CprConfigurationHelper.CPRRatioLower, CprConfigurationHelper.CPRRatioUpper);
                    }

                    if (columnName == "GoalMax")
                    {
                        return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, CprConfigurationHelper.CPRRatioLower, CprConfigurationHelper.CPRRatioUpper);
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Compression-rate row; same pass-through pattern, using the CompressionRate settings
        /// members and helper bounds.
        /// </summary>
        internal class CompressionRateFieldToDisplay : CommonFieldToDisplay
        {
            public CompressionRateFieldToDisplay(ICprConfigurationSettings cprConfiguration, ICprConfigurationHelper cprConfigurationHelper)
            {
                CprConfiguration = cprConfiguration;
                CprConfigurationHelper = cprConfigurationHelper;
                Name = LocalizableStrings.CompressionRate;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return CprConfiguration.IsCompressionRateVisible; }
                set
                {
                    // Written to configuration before the notification, so the parent's recount
                    // sees it.
                    CprConfiguration.IsCompressionRateVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return CprConfiguration.IsCompressionRateGaugeVisible; }
                set
                {
                    CprConfiguration.IsCompressionRateGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return CprConfiguration.IsCompressionRateGoalVisible; }
                set
                {
                    CprConfiguration.IsCompressionRateGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            public override double GoalMin
            {
                get { return CprConfiguration.CompressionRateMin; }
                set
                {
                    // Truncation example: 100.6 is stored as 100.
                    CprConfiguration.CompressionRateMin = (int)value;
                    NotifyPropertyChanged("GoalMin");
                    // GoalMax is re-announced so its min-versus-max check runs again against the
                    // new minimum.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override double GoalMax
            {
                get { return CprConfiguration.CompressionRateMax; }
                set
                {
                    CprConfiguration.CompressionRateMax = (int)value;
                    NotifyPropertyChanged("GoalMax");
                }
            }

            /// <summary>
            /// Bounds are read from the helper on every call, so the latest helper values are used
            /// at each validation.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "GoalMin")
                    {
                        return ValidationOfCprMinValue(columnName, GoalMin, CprConfigurationHelper.CompressionRateLower, CprConfigurationHelper.CompressionRateUpper);
                    }

                    if (columnName == "GoalMax")
                    {
                        return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, CprConfigurationHelper.CompressionRateLower, CprConfigurationHelper.CompressionRateUpper);
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Compressions-per-minute row, mapped to the CompressionsMinute settings members and
        /// helper bounds.
        /// </summary>
        internal class CompressionsMinuteFieldToDisplay : CommonFieldToDisplay
        {
            public CompressionsMinuteFieldToDisplay(ICprConfigurationSettings cprConfiguration, ICprConfigurationHelper cprConfigurationHelper)
            {
                CprConfiguration = cprConfiguration;
                CprConfigurationHelper = cprConfigurationHelper;
                Name = LocalizableStrings.CompressionsMinute;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return CprConfiguration.IsCompressionsMinuteVisible; }
                set
                {
                    // Stored before notifying, so the cap counts the new tick.
                    CprConfiguration.IsCompressionsMinuteVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return CprConfiguration.IsCompressionsMinuteGaugeVisible; }
                set
                {
                    CprConfiguration.IsCompressionsMinuteGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return CprConfiguration.IsCompressionsMinuteGoalVisible; }
                set
                {
                    CprConfiguration.IsCompressionsMinuteGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            public override double GoalMin
            {
                get { return CprConfiguration.CompressionsMinuteMin; }
                set
                {
                    // Truncated to int before storing; fractional input does not survive a
                    // read-back.
                    CprConfiguration.CompressionsMinuteMin = (int)value;
                    NotifyPropertyChanged("GoalMin");
                    // The maximum is re-announced because its check depends on this minimum.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override double GoalMax
            {
                get { return CprConfiguration.CompressionsMinuteMax; }
                set
                {
                    CprConfiguration.CompressionsMinuteMax = (int)value;
                    NotifyPropertyChanged("GoalMax");
                }
            }

            /// <summary>
            /// GoalMin uses the helper bounds only; GoalMax additionally receives GoalMin for the
            /// ordering check.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "GoalMin")
                    {
                        return ValidationOfCprMinValue(columnName, GoalMin, CprConfigurationHelper.CompressionsMinuteLower, CprConfigurationHelper.CompressionsMinuteUpper);
                    }

                    if (columnName == "GoalMax")
                    {
                        return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, CprConfigurationHelper.CompressionsMinuteLower, CprConfigurationHelper.CompressionsMinuteUpper);
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Tick-only row. Both editor flags are cleared, and it overrides only
        /// DisplayInIntervalStatistics; its gauge, goal and goal-value properties are the base
        /// auto-properties held on the row. With no indexer override, validation of its columns is
        /// whatever the base indexer returns.
        /// </summary>
        internal class TotalNumberOfCompressionsInIntervals : CommonFieldToDisplay
        {
            public TotalNumberOfCompressionsInIntervals(ICprConfigurationSettings cprConfiguration, ICprConfigurationHelper cprConfigurationHelper)
            {
                CprConfiguration = cprConfiguration;
                CprConfigurationHelper = cprConfigurationHelper;
                Name = LocalizableStrings.TotalNumberOfCompressionsInIntervals;
                // Cleared after the base constructor has set both flags to true.
                IsFieldWithGauge = false;
                IsFieldWithGoals = false;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return CprConfiguration.IsTotalNumberOfCompressionsInIntervalsVisible; }
                set
                {
                    // The only setting this row writes to configuration.
                    CprConfiguration.IsTotalNumberOfCompressionsInIntervalsVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }
        }

        /// <summary>
        /// CPR-ratio row, mapped to the CPRRatio settings members and helper bounds.
        /// </summary>
        internal class CprRatioFieldToDisplay : CommonFieldToDisplay
        {
            public CprRatioFieldToDisplay(ICprConfigurationSettings cprConfiguration, ICprConfigurationHelper cprConfigurationHelper)
            {
                CprConfiguration = cprConfiguration;
                CprConfigurationHelper = cprConfigurationHelper;
                Name = LocalizableStrings.CprRatio;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return CprConfiguration.IsCPRRatioVisible; }
                set
                {
                    // Stored before the notification, so the parent's recount includes it.
                    CprConfiguration.IsCPRRatioVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return CprConfiguration.IsCPRRatioGaugeVisible; }
                set
                {
                    CprConfiguration.IsCPRRatioGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return CprConfiguration.IsCPRRatioGoalVisible; }
                set
                {
                    CprConfiguration.IsCPRRatioGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            public override double GoalMin
            {
                get { return CprConfiguration.CPRRatioMin; }
                set
                {
                    // Truncates toward zero, so 60.9 becomes 60.
                    CprConfiguration.CPRRatioMin = (int)value;
                    NotifyPropertyChanged("GoalMin");
                    // Re-announces GoalMax because its check uses the minimum.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override double GoalMax
            {
                get { return CprConfiguration.CPRRatioMax; }
                set
                {
                    CprConfiguration.CPRRatioMax = (int)value;
                    NotifyPropertyChanged("GoalMax");
                }
            }

            /// <summary>
            /// Both goal columns use the helper's CPR-ratio bounds; other columns pass.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "GoalMin")
                    {
                        return ValidationOfCprMinValue(columnName, GoalMin, CprConfigurationHelper.CPRRatioLower, CprConfigurationHelper.CPRRatioUpper);
                    }

                    if (columnName == "GoalMax")
                    {
                        return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, CprConfigurationHelper.CPRRatioLower, CprConfigurationHelper.CPRRatioUpper);
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Prompted CPR-ratio row; it inherits the CPR settings but shows in the LifePak group.
        /// </summary>
        internal class PromptedCprRatioFieldToDisplay : LifePakFieldToDisplay
        {
            public PromptedCprRatioFieldToDisplay(ICprConfigurationSettings cprConfiguration, ICprConfigurationHelper cprConfigurationHelper)
            {
                CprConfiguration = cprConfiguration;
                CprConfigurationHelper = cprConfigurationHelper;
                Name = LocalizableStrings.PromptedCprRatio;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return CprConfiguration.IsPromptedCPRRatioVisible; }
                set
                {
                    // Stored before the notification so the cap sees the change.
                    CprConfiguration.IsPromptedCPRRatioVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return CprConfiguration.IsPromptedCPRRatioGaugeVisible; }
                set
                {
                    CprConfiguration.IsPromptedCPRRatioGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return CprConfiguration.IsPromptedCPRRatioGoalVisible; }
                set
                {
                    CprConfiguration.IsPromptedCPRRatioGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            public override double GoalMin
            {
                get { return CprConfiguration.PromptedCPRRatioMin; }
                set
                {
                    // Truncated to int when stored.
                    CprConfiguration.PromptedCPRRatioMin = (int)value;
                    NotifyPropertyChanged("GoalMin");
                    // GoalMax is re-announced because its validation depends on GoalMin.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override double GoalMax
            {
                get { return CprConfiguration.PromptedCPRRatioMax; }
                set
                {
                    CprConfiguration.PromptedCPRRatioMax = (int)value;
                    NotifyPropertyChanged("GoalMax");
                }
            }

            /// <summary>
            /// Goal columns are validated against the helper's prompted CPR-ratio bounds.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "GoalMin")
                    {
                        return ValidationOfCprMinValue(columnName, GoalMin, CprConfigurationHelper.PromptedCPRRatioLower, CprConfigurationHelper.PromptedCPRRatioUpper);
                    }

                    if (columnName == "GoalMax")
                    {
                        return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, CprConfigurationHelper.PromptedCPRRatioLower, CprConfigurationHelper.PromptedCPRRatioUpper);
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Prompted compressions-ratio row in the LifePak group, mapped to the
        /// PromptedCompressionsRatio members.
        /// </summary>
        internal class PromptedCompressionsRatioFieldToDisplay : LifePakFieldToDisplay
        {
            public PromptedCompressionsRatioFieldToDisplay(ICprConfigurationSettings cprConfiguration, ICprConfigurationHelper cprConfigurationHelper)
            {
                CprConfiguration = cprConfiguration;
                CprConfigurationHelper = cprConfigurationHelper;
                Name = LocalizableStrings.PromptedCompressionsRatio;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return CprConfiguration.IsPromptedCompressionsRatioVisible; }
                set
                {
                    // Stored before notifying, so the recount uses the new tick.
                    CprConfiguration.IsPromptedCompressionsRatioVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return CprConfiguration.IsPromptedCompressionsRatioGaugeVisible; }
                set
                {
                    CprConfiguration.IsPromptedCompressionsRatioGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return CprConfiguration.IsPromptedCompressionsRatioGoalVisible; }
                set
                {
                    CprConfiguration.IsPromptedCompressionsRatioGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            public override double GoalMin
            {
                get { return CprConfiguration.PromptedCompressionsRatioMin; }
                set
                {
                    // Truncated to int when stored.
                    CprConfiguration.PromptedCompressionsRatioMin = (int)value;
                    NotifyPropertyChanged("GoalMin");
                    // GoalMax is re-announced because its check uses GoalMin.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override double GoalMax
            {
                get { return CprConfiguration.PromptedCompressionsRatioMax; }
                set
                {
                    CprConfiguration.PromptedCompressionsRatioMax = (int)value;
                    NotifyPropertyChanged("GoalMax");
                }
            }

            /// <summary>
            /// Goal columns use the helper's prompted compressions-ratio bounds.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "GoalMin")
                    {
                        return ValidationOfCprMinValue(columnName, GoalMin, CprConfigurationHelper.PromptedCompressionsRatioLower, CprConfigurationHelper.PromptedCompressionsRatioUpper);
                    }

                    if (columnName == "GoalMax")
                    {
                        return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, CprConfigurationHelper.PromptedCompressionsRatioLower, CprConfigurationHelper.PromptedCompressionsRatioUpper);
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Ventilation-rate row in the LifePak group, mapped to the VentilationRate members and
        /// bounds.
        /// </summary>
        internal class VentilationRateFieldToDisplay : LifePakFieldToDisplay
        {
            public VentilationRateFieldToDisplay(ICprConfigurationSettings cprConfiguration, ICprConfigurationHelper cprConfigurationHelper)
            {
                CprConfiguration = cprConfiguration;
                CprConfigurationHelper = cprConfigurationHelper;
                Name = LocalizableStrings.VentilationRate;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return CprConfiguration.IsVentilationRateVisible; }
                set
                {
                    // Stored before notifying, so the cap sees the change.
                    CprConfiguration.IsVentilationRateVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return CprConfiguration.IsVentilationRateGaugeVisible; }
                set
                {
                    CprConfiguration.IsVentilationRateGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return CprConfiguration.IsVentilationRateGoalVisible; }
                set
                {
                    CprConfiguration.IsVentilationRateGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            public override double GoalMin
            {
                get { return CprConfiguration.VentilationRateMin; }
                set
                {
                    // Truncated to int: 10.5 becomes 10.
                    CprConfiguration.VentilationRateMin = (int)value;
                    NotifyPropertyChanged("GoalMin");
                    // The maximum is re-announced because it is validated against this minimum.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override double GoalMax
            {
                get { return CprConfiguration.VentilationRateMax; }
                set
                {
                    CprConfiguration.VentilationRateMax = (int)value;
                    NotifyPropertyChanged("GoalMax");
                }
            }

            /// <summary>
            /// Goal columns use the helper's ventilation-rate bounds.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "GoalMin")
                    {
                        return ValidationOfCprMinValue(columnName, GoalMin, CprConfigurationHelper.VentilationRateLower, CprConfigurationHelper.VentilationRateUpper);
                    }

                    if (columnName == "GoalMax")
                    {
                        return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, CprConfigurationHelper.VentilationRateLower, CprConfigurationHelper.VentilationRateUpper);
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Ventilations-per-minute row in the LifePak group, mapped to the VentilationsMinute
        /// members and bounds.
        /// </summary>
        internal class VentilationsMinuteFieldToDisplay : LifePakFieldToDisplay
        {
            public VentilationsMinuteFieldToDisplay(ICprConfigurationSettings cprConfiguration, ICprConfigurationHelper cprConfigurationHelper)
            {
                CprConfiguration = cprConfiguration;
                CprConfigurationHelper = cprConfigurationHelper;
                Name = LocalizableStrings.VentilationsMinute;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return CprConfiguration.IsVentilationsMinuteVisible; }
                set
                {
                    // Stored before notifying, so the cap sees the change.
                    CprConfiguration.IsVentilationsMinuteVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return CprConfiguration.IsVentilationsMinuteGaugeVisible; }
                set
                {
                    CprConfiguration.IsVentilationsMinuteGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return CprConfiguration.IsVentilationsMinuteGoalVisible; }
                set
                {
                    CprConfiguration.IsVentilationsMinuteGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            public override double GoalMin
            {
                get { return CprConfiguration.VentilationsMinuteMin; }
                set
                {
                    // Truncated to int when stored.
                    CprConfiguration.VentilationsMinuteMin = (int)value;
                    NotifyPropertyChanged("GoalMin");
                    // GoalMax is re-announced because its check uses GoalMin.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override double GoalMax
            {
                get { return CprConfiguration.VentilationsMinuteMax; }
                set
                {
                    CprConfiguration.VentilationsMinuteMax = (int)value;
                    NotifyPropertyChanged("GoalMax");
                }
            }

            /// <summary>
            /// Goal columns use the helper's ventilations-per-minute bounds.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "GoalMin")
                    {
                        return ValidationOfCprMinValue(columnName, GoalMin, CprConfigurationHelper.VentilationsMinuteLower, CprConfigurationHelper.VentilationsMinuteUpper);
                    }

                    if (columnName == "GoalMax")
                    {
                        return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, CprConfigurationHelper.VentilationsMinuteLower, CprConfigurationHelper.VentilationsMinuteUpper);
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Depth row. Unlike the other rows, it converts goals between raw configuration values and
        /// the user's depth unit, rounds them for display, and range-checks input before storing
        /// it. It also offers a device-configuration checkbox that, when ticked, turns goal editing
        /// off.
        /// </summary>
        internal sealed class CompressionDepthFieldToDisplay : TrueCPRFieldToDisplay
        {
            /// <summary>
            /// Local copy of the configuration flag, so ChangeValueProperty has a field to update;
            /// the setter writes it back to configuration.
            /// </summary>
            private bool _isUseDeviceConfigurationChecked;
            /// <summary>
            /// Supplies the user's depth unit for every conversion and range check in this row.
            /// </summary>
            private readonly IMeasurementUnits _measurementUnits;

            public CompressionDepthFieldToDisplay(ITrueCprConfigurationSettings cprConfiguration,
                                                  ITrueCprConfigurationHelper trueCprConfigurationHelper,
                                                  IMeasurementUnits measurementUnits)
            {
                TrueCprConfiguration = cprConfiguration;
                TrueCprConfigurationHelper = trueCprConfigurationHelper;
                Name = LocalizableStrings.CompressionDepth;
                IsUseDeviceConfigurationVisible = true;
                // Read from configuration first, because AreGoalsEnabled on the next line is
                // derived from it.
                _isUseDeviceConfigurationChecked = TrueCprConfiguration.IsCompressionDepthUsesDeviceConfigurationGoals;
                AreGoalsEnabled = !_isUseDeviceConfigurationChecked;
                _measurementUnits = measurementUnits;
                MaxGoalLength = 4;
                // The goal getters round to this many decimals; for example, a converted 5.0762
                // reads back as 5.08.
                Precision = 2;
                // Depth goals accept only positive real numbers. All other rows keep the base
                // Decimal mask.
                MaskForFilteringIncorrectInput = MaskType.PositiveRealNumber;
            }

            /// <summary>
            /// Read-only outside the class; the constructor fixes it at 2.
            /// </summary>
            public int Precision { get; private set; }

            public override bool IsUseDeviceConfigurationChecked
            {
                get { return _isUseDeviceConfigurationChecked; }

                set
                {
                    // The side effects run only when ChangeValueProperty returns true. Ticking
                    // stores the flag in configuration and disables goal editing. Both goals are
                    // then re-announced, so anything bound to them reads them again along with
                    // their validation.
                    if (ChangeValueProperty("IsUseDeviceConfigurationChecked", ref _isUseDeviceConfigurationChecked, value))
                    {
                        TrueCprConfiguration.IsCompressionDepthUsesDeviceConfigurationGoals = _isUseDeviceConfigurationChecked;
                        AreGoalsEnabled = !_isUseDeviceConfigurationChecked;
                        NotifyPropertyChanged("GoalMin");
                        NotifyPropertyChanged("GoalMax");
                    }
                }
            }

            public override bool DisplayInIntervalStatistics
            {
                // Reads and writes the TrueCPR settings object, not the CPR one used by the first
                // nine rows.
                get { return TrueCprConfiguration.IsCompressionDepthVisible; }
                set
                {
                    // Stored before notifying, so the parent's recount includes it.
                    TrueCprConfiguration.IsCompressionDepthVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return TrueCprConfiguration.IsCompressionDepthGaugeVisible; }
                set
                {
                    TrueCprConfiguration.IsCompressionDepthGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return TrueCprConfiguration.IsCompressionDepthGoalVisible; }
                set
                {
                    TrueCprConfiguration.IsCompressionDepthGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            /// <summary>
            /// Result of the most recent CheckRange call from either goal setter; one flag serves
            /// both goals. While it is false and device configuration is off, the indexer fails
            /// every column except the device checkbox. It starts true, so a freshly loaded row
            /// validates normally.
            /// </summary>
            private bool _isGoalInRange = true;

            public double GoalMin
            {
                get
                {
                    // The raw configuration value is converted to display units and rounded to
                    // Precision; for example, a converted 4.9996 displays as 5.
                    return Math.Round(UnitConverter.FromRaw(TrueCprConfiguration.CompressionDepthMin, EventValueUnits.Depth, _measurementUnits),
                                      Precision);
                }

                set
                {
                    // Checked in display units before conversion. Out-of-range input is not
                    // stored, so the getter keeps returning the previous value.
                    _isGoalInRange = UnitConverter.DepthConverter.CheckRange(value, _measurementUnits.Depth);

                    if (_isGoalInRange)
                    {
                        // Converted back to the raw unit before storing, so configuration holds
                        // raw values only.
                        TrueCprConfiguration.CompressionDepthMin = UnitConverter.ToRaw(value, EventValueUnits.Depth, _measurementUnits);                        
                    }
                    
                    // Announced whether or not the value was stored, so the rejected state is
                    // announced as well.
                    NotifyPropertyChanged("GoalMin");
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public double GoalMax
            {
                get
                {
                    return Math.Round(UnitConverter.FromRaw(TrueCprConfiguration.CompressionDepthMax, EventValueUnits.Depth, _measurementUnits),
                                      Precision);
                }

                set
                {
                    // Overwrites the flag left by a GoalMin edit, so a later in-range maximum also
                    // sets it back to true after an out-of-range minimum.
                    _isGoalInRange = UnitConverter.DepthConverter.CheckRange(value, _measurementUnits.Depth);
                    
                    if (_isGoalInRange)
                    {
                        TrueCprConfiguration.CompressionDepthMax = UnitConverter.ToRaw(value, EventValueUnits.Depth, _measurementUnits);
                    }

                    // Only GoalMax is re-announced here, matching the other rows.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override string this[string columnName]
            {
                get
                {
                    // The checkbox column itself always passes. Asking about it also re-raises
                    // both goal notifications, so goal values and their messages are read again
                    // after a mode change.
                    if (columnName == "IsUseDeviceConfigurationChecked")
                    {
                        NotifyPropertyChanged("GoalMin");
                        NotifyPropertyChanged("GoalMax");
                        return ValidationSucceeded(columnName);
                    }

                    // With device configuration ticked, goal columns are not range-checked, and
                    // every column reaches the final ValidationSucceeded.
                    if (IsUseDeviceConfigurationChecked)
                    {
                        if (columnName == "GoalMin" || columnName == "GoalMax")
                        {
                            ValidationSucceeded(columnName);
                        }
                    }
                    else
                    {
                        // The bounds are rounded to one decimal, coarser than the two used for
                        // goals, and both the range message and the min/max checks use these
                        // rounded figures. Example: bounds converting to 3.04 and 6.96 become 3.0
                        // and 7.0.
                        double minValue =
                            Math.Round(UnitConverter.FromRaw(TrueCprConfigurationHelper.CompressionDepthLower, EventValueUnits.Depth, _measurementUnits), 1);
                        double maxValue =
                            Math.Round(UnitConverter.FromRaw(TrueCprConfigurationHelper.CompressionDepthUpper, EventValueUnits.Depth, _measurementUnits), 1);

                        // A rejected input fails whichever column is being validated, with the
                        // range message, before the min and max checks run.
                        if (!_isGoalInRange)
                        {
                            return ValidationFailed(columnName, string.Format(LocalizableStrings.ValueMustBeInTheRange, minValue, maxValue));
                        }
                        if (columnName == "GoalMin")
                        {
                            // The goal compared here is the rounded display value, not the raw
                            // stored one.
                            return ValidationOfCprMinValue(columnName, GoalMin, minValue, maxValue);
                        }

                        if (columnName == "GoalMax")
                        {
                            // The maximum is checked against the same rounded bounds and the
                            // rounded current minimum.
                            return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, minValue, maxValue);
                        }
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Percentage-in-target row; it stores goals as truncated ints and takes its bounds from
        /// the TrueCPR helper.
        /// </summary>
        internal class CompressionDepthPercentageInTargetFieldToDisplay : TrueCPRFieldToDisplay
        {
            public CompressionDepthPercentageInTargetFieldToDisplay(ITrueCprConfigurationSettings cprConfiguration,
                                                                    ITrueCprConfigurationHelper trueCprConfigurationHelper)
            {
                TrueCprConfiguration = cprConfiguration;
                TrueCprConfigurationHelper = trueCprConfigurationHelper;
                Name = LocalizableStrings.CompressionDepthPercentageInTarget;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return TrueCprConfiguration.IsCompressionDepthPercentageInTargetVisible; }
                set
                {
                    // Stored before notifying, so the cap sees the change.
                    TrueCprConfiguration.IsCompressionDepthPercentageInTargetVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return TrueCprConfiguration.IsCompressionDepthPercentageInTargetGaugeVisible; }
                set
                {
                    TrueCprConfiguration.IsCompressionDepthPercentageInTargetGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return TrueCprConfiguration.IsCompressionDepthPercentageInTargetGoalVisible; }
                set
                {
                    TrueCprConfiguration.IsCompressionDepthPercentageInTargetGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            public override double GoalMin
            {
                get { return TrueCprConfiguration.CompressionDepthPercentageInTargetMin; }
                set
                {
                    // Truncated toward zero, so 89.9 percent is stored as 89.
                    TrueCprConfiguration.CompressionDepthPercentageInTargetMin = (int)value;
                    NotifyPropertyChanged("GoalMin");
                    // GoalMax is re-announced because its check uses GoalMin.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override double GoalMax
            {
                get { return TrueCprConfiguration.CompressionDepthPercentageInTargetMax; }
                set
                {
                    TrueCprConfiguration.CompressionDepthPercentageInTargetMax = (int)value;
                    NotifyPropertyChanged("GoalMax");
                }
            }

            /// <summary>
            /// Goal columns use the helper's percentage-in-target bounds; other columns pass.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "GoalMin")
                    {
                        return ValidationOfCprMinValue(columnName, GoalMin, TrueCprConfigurationHelper.CompressionDepthPercentageInTargetLower,
                                                       TrueCprConfigurationHelper.CompressionDepthPercentageInTargetUpper);
                    }

                    if (columnName == "GoalMax")
                    {
                        return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, TrueCprConfigurationHelper.CompressionDepthPercentageInTargetLower,
                                                       TrueCprConfigurationHelper.CompressionDepthPercentageInTargetUpper);
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Recoil row, created only when the recoil feature key is enabled. Otherwise this page
        /// does not touch its configuration members.
        /// </summary>
        internal class CompressionsWithFullRecoilFieldToDisplay : TrueCPRFieldToDisplay
        {
            public CompressionsWithFullRecoilFieldToDisplay(ITrueCprConfigurationSettings cprConfiguration, ITrueCprConfigurationHelper trueCprConfigurationHelper)
            {
                TrueCprConfiguration = cprConfiguration;
                TrueCprConfigurationHelper = trueCprConfigurationHelper;
                Name = LocalizableStrings.CompressionsWithFullRecoil;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return TrueCprConfiguration.IsCompressionsWithFullRecoilVisible; }
                set
                {
                    // Stored before notifying, so the cap sees the change.
                    TrueCprConfiguration.IsCompressionsWithFullRecoilVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return TrueCprConfiguration.IsCompressionsWithFullRecoilGaugeVisible; }
                set
                {
                    TrueCprConfiguration.IsCompressionsWithFullRecoilGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return TrueCprConfiguration.IsCompressionsWithFullRecoilGoalVisible; }
                set
                {
                    TrueCprConfiguration.IsCompressionsWithFullRecoilGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            public override double GoalMin
            {
                get { return TrueCprConfiguration.CompressionsWithFullRecoilMin; }
                set
                {
                    // Truncated to int when stored.
                    TrueCprConfiguration.CompressionsWithFullRecoilMin = (int)value;
                    NotifyPropertyChanged("GoalMin");
                    // The maximum is re-announced because it is validated against this minimum.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override double GoalMax
            {
                get { return TrueCprConfiguration.CompressionsWithFullRecoilMax; }
                set
                {
                    TrueCprConfiguration.CompressionsWithFullRecoilMax = (int)value;
                    NotifyPropertyChanged("GoalMax");
                }
            }

            /// <summary>
            /// Goal columns use the helper's full-recoil bounds.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "GoalMin")
                    {
                        return ValidationOfCprMinValue(columnName, GoalMin, TrueCprConfigurationHelper.CompressionsWithFullRecoilLower, TrueCprConfigurationHelper.CompressionsWithFullRecoilUpper);
                    }

                    if (columnName == "GoalMax")
                    {
                        return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, TrueCprConfigurationHelper.CompressionsWithFullRecoilLower, TrueCprConfigurationHelper.CompressionsWithFullRecoilUpper);
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Good-compressions row, always present, mapped to the GoodCompressions members and
        /// bounds.
        /// </summary>
        internal class GoodCompressionsFieldToDisplay : TrueCPRFieldToDisplay
        {
            public GoodCompressionsFieldToDisplay(ITrueCprConfigurationSettings cprConfiguration, ITrueCprConfigurationHelper trueCprConfigurationHelper)
            {
                TrueCprConfiguration = cprConfiguration;
                TrueCprConfigurationHelper = trueCprConfigurationHelper;
                Name = LocalizableStrings.GoodCompressions;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return TrueCprConfiguration.IsGoodCompressionsVisible; }
                set
                {
                    // Stored before notifying, so the cap sees the change.
                    TrueCprConfiguration.IsGoodCompressionsVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return TrueCprConfiguration.IsGoodCompressionsGaugeVisible; }
                set
                {
                    TrueCprConfiguration.IsGoodCompressionsGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }

            public override bool DisplayGoal
            {
                get { return TrueCprConfiguration.IsGoodCompressionsGoalVisible; }
                set
                {
                    TrueCprConfiguration.IsGoodCompressionsGoalVisible = value;
                    NotifyPropertyChanged("DisplayGoal");
                }
            }

            public override double GoalMin
            {
                get { return TrueCprConfiguration.GoodCompressionsMin; }
                set
                {
                    // Truncated to int when stored.
                    TrueCprConfiguration.GoodCompressionsMin = (int)value;
                    NotifyPropertyChanged("GoalMin");
                    // GoalMax is re-announced because its check uses GoalMin.
                    NotifyPropertyChanged("GoalMax");
                }
            }

            public override double GoalMax
            {
                get { return TrueCprConfiguration.GoodCompressionsMax; }
                set
                {
                    TrueCprConfiguration.GoodCompressionsMax = (int)value;
                    NotifyPropertyChanged("GoalMax");
                }
            }

            /// <summary>
            /// Goal columns use the helper's good-compressions bounds.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "GoalMin")
                    {
                        return ValidationOfCprMinValue(columnName, GoalMin, TrueCprConfigurationHelper.GoodCompressionsLower, TrueCprConfigurationHelper.GoodCompressionsUpper);
                    }

                    if (columnName == "GoalMax")
                    {
                        return ValidationOfCprMaxValue(columnName, GoalMax, GoalMin, TrueCprConfigurationHelper.GoodCompressionsLower, TrueCprConfigurationHelper.GoodCompressionsUpper);
                    }

                    return ValidationSucceeded(columnName);
                }
            }
        }

        /// <summary>
        /// Gauge-only row: goals are cleared, while the gauge flag from the base stays true.
        /// DisplayGoal is not overridden, so it keeps the base default of false and AreGoalsEnabled
        /// is false for this row.
        /// </summary>
        internal class AverageSternumHeightAtMaxRecoilHMethod : TrueCPRFieldToDisplay
        {
            public AverageSternumHeightAtMaxRecoilHMethod(ITrueCprConfigurationSettings cprConfiguration, ITrueCprConfigurationHelper trueCprConfigurationHelper)
            {
                TrueCprConfiguration = cprConfiguration;
                TrueCprConfigurationHelper = trueCprConfigurationHelper;
                Name = LocalizableStrings.AverageSternumHeightAtMaxRecoilHMethod;
                IsFieldWithGoals = false;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return TrueCprConfiguration.IsAverageSternumHeightAtMaxRecoilHMethodVisible; }
                set
                {
                    // Stored before notifying, so the cap counts this row too.
                    TrueCprConfiguration.IsAverageSternumHeightAtMaxRecoilHMethodVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return TrueCprConfiguration.IsAverageSternumHeightAtMaxRecoilHMethodGaugeVisible; }
                set
                {
                    // The only other setting this row writes to configuration.
                    TrueCprConfiguration.IsAverageSternumHeightAtMaxRecoilHMethodGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }
        }

        /// <summary>
        /// Same shape as the previous row, mapped to the XDimension members; it is added only when
        /// the physio view flag is set.
        /// </summary>
        internal class AverageSternumHeightAtMaxRecoilXDimension : TrueCPRFieldToDisplay
        {
            public AverageSternumHeightAtMaxRecoilXDimension(ITrueCprConfigurationSettings cprConfiguration, ITrueCprConfigurationHelper trueCprConfigurationHelper)
            {
                TrueCprConfiguration = cprConfiguration;
                TrueCprConfigurationHelper = trueCprConfigurationHelper;
                Name = LocalizableStrings.AverageSternumHeightAtMaxRecoilXDimension;
                IsFieldWithGoals = false;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return TrueCprConfiguration.IsAverageSternumHeightAtMaxRecoilXDimensionVisible; }
                set
                {
                    // Stored before notifying, so the cap sees the change.
                    TrueCprConfiguration.IsAverageSternumHeightAtMaxRecoilXDimensionVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return TrueCprConfiguration.IsAverageSternumHeightAtMaxRecoilXDimensionGaugeVisible; }
                set
                {
                    TrueCprConfiguration.IsAverageSternumHeightAtMaxRecoilXDimensionGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }
        }

        /// <summary>
        /// Gauge-only row for depth as a fraction of sternum height; goals are cleared and there is
        /// no indexer override.
        /// </summary>
        internal class CompressionDepthAsFractionOfSternumHeightHMethod : TrueCPRFieldToDisplay
        {
            public CompressionDepthAsFractionOfSternumHeightHMethod(ITrueCprConfigurationSettings cprConfiguration, ITrueCprConfigurationHelper trueCprConfigurationHelper)
            {
                TrueCprConfiguration = cprConfiguration;
                TrueCprConfigurationHelper = trueCprConfigurationHelper;
                Name = LocalizableStrings.CompressionDepthAsFractionOfSternumHeightHMethod;
                IsFieldWithGoals = false;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return TrueCprConfiguration.IsCompressionDepthAsFractionOfSternumHeightHMethodVisible; }
                set
                {
                    // Stored before notifying, so the cap sees the change.
                    TrueCprConfiguration.IsCompressionDepthAsFractionOfSternumHeightHMethodVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return TrueCprConfiguration.IsCompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible; }
                set
                {
                    TrueCprConfiguration.IsCompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }
        }

        /// <summary>
        /// Last of the four physio rows, mapped to the XDimension fraction members; gauge only, no
        /// goals.
        /// </summary>
        internal class CompressionDepthAsFractionOfSternumHeightXDimension : TrueCPRFieldToDisplay
        {
            public CompressionDepthAsFractionOfSternumHeightXDimension(ITrueCprConfigurationSettings cprConfiguration, ITrueCprConfigurationHelper trueCprConfigurationHelper)
            {
                TrueCprConfiguration = cprConfiguration;
                TrueCprConfigurationHelper = trueCprConfigurationHelper;
                Name = LocalizableStrings.CompressionDepthAsFractionOfSternumHeightXDimension;
                IsFieldWithGoals = false;
            }

            public override bool DisplayInIntervalStatistics
            {
                get { return TrueCprConfiguration.IsCompressionDepthAsFractionOfSternumHeightXDimensionVisible; }
                set
                {
                    // Stored before notifying, so the parent's recount includes it.
                    TrueCprConfiguration.IsCompressionDepthAsFractionOfSternumHeightXDimensionVisible = value;
                    NotifyPropertyChanged("DisplayInIntervalStatistics");
                }
            }

            public override bool DisplayGauge
            {
                get { return TrueCprConfiguration.IsCompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible; }
                set
                {
                    TrueCprConfiguration.IsCompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible = value;
                    NotifyPropertyChanged("DisplayGauge");
                }
            }
        }
    }
}
