/*
 * Holds the CPR analysis report configuration as a bag of separately stored settings, each a
 * boolean or an integer under its own key from RegKeyValueNames, with a default from the nested
 * constants class. The constructor passes owner, root key and location to SettingsBag, then
 * InitSettings builds every setting and registers it with AddSettingToBag, so the properties work
 * only on a fully constructed instance. Each property forwards to its setting object: the getter
 * reads BooleanValue or DWordValue and the setter writes Value, and enum-typed properties are cast
 * to and from int. A helper object is created lazily on first access under a lock and registered
 * in the same bag, sharing this instance's RootKey and RegistryBranch.
 */
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis
{
	/// <summary>
	/// Each setting it owns is created with this instance as owner and handed to AddSettingToBag.
	/// The properties keep no values of their own and forward every get and set to those setting
	/// objects, so a value read back is whatever the setting object holds at that moment.
	/// </summary>
	internal class CprConfigurationSettings : SettingsBag, ICprConfigurationSettings
	{
		/// <summary>
		/// Declared outside the region but built in InitSettings after the ventilation group,
		/// together with the section flags; like every setting field here it is null until
		/// InitSettings has run.
		/// </summary>
		private DWordSetting _maxCommentLinesCount;
		#region Ventilation fields
		/// <summary>
		/// Most fields in this region come in groups of five per measure: a Visible flag, a
		/// GaugeVisible flag, a GoalVisible flag and a Max/Min integer pair. There are eight such
		/// groups (compression rate, compressions minute, compressions ratio, CPR ratio, the two
		/// prompted ratios, ventilation rate and ventilations minute); the rest are single
		/// settings.
		/// </summary>
		private BooleanSetting _addAnnotationsToCprByPeriodComments;
		private BooleanSetting _compressionRateVisible;
		private BooleanSetting _compressionRateGaugeVisible;
		private BooleanSetting _compressionRateGoalVisible;
		/// <summary>
		/// Each bound is its own setting with its own key, so changing one never moves the other; a
		/// caller changing a range sets Min and Max separately.
		/// </summary>
		private DWordSetting _compressionRateMax;
		private DWordSetting _compressionRateMin;
		private BooleanSetting _compressionsMinuteVisible;
		private BooleanSetting _compressionsMinuteGaugeVisible;
		private BooleanSetting _compressionsMinuteGoalVisible;
		private DWordSetting _compressionsMinuteMax;
		private DWordSetting _compressionsMinuteMin;
		private BooleanSetting _compressionsRatioVisible;
		private BooleanSetting _compressionsRatioGaugeVisible;
		private BooleanSetting _compressionsRatioGoalVisible;
		private DWordSetting _compressionsRatioMax;
		private DWordSetting _compressionsRatioMin;
		private BooleanSetting _cprRatioVisible;
		/// <summary>
		/// Sits among the CPR ratio fields but is a single visibility flag, with no gauge, goal or
		/// bounds of its own.
		/// </summary>
		private BooleanSetting _isTotalNumberOfCompressionsInIntervalsVisible;
		private BooleanSetting _cprRatioGaugeVisible;
		private BooleanSetting _cprRatioGoalVisible;
		private DWordSetting _cprRatioMax;
		private DWordSetting _cprRatioMin;
		/// <summary>
		/// Holds a CPRReportType stored as an integer under the DefaultCPRViewMode key, read
		/// through DefaultCPRReportType; it is separate from _reportViewMode, which holds a
		/// CPRReportViewMode.
		/// </summary>
		private DWordSetting _defaultCprViewMode;
		/// <summary>
		/// The prompted groups mirror the compressions ratio and CPR ratio groups with their own
		/// keys and defaults; for example the prompted CPR ratio defaults to bounds 90 to 100,
		/// while the plain CPR ratio defaults to 80 to 95.
		/// </summary>
		private BooleanSetting _promptedCompressionsRatioVisible;
		private BooleanSetting _promptedCompressionsRatioGaugeVisible;
		private BooleanSetting _promptedCompressionsRatioGoalVisible;
		private DWordSetting _promptedCompressionsRatioMax;
		private DWordSetting _promptedCompressionsRatioMin;
		private BooleanSetting _promptedCprRatioVisible;
		private BooleanSetting _promptedCprRatioGaugeVisible;
		private BooleanSetting _promptedCprRatioGoalVisible;
		private DWordSetting _promptedCprRatioMax;
		private DWordSetting _promptedCprRatioMin;
		/// <summary>
		/// Stores a DisplayTimeMode as its integer value.
		/// </summary>
		private DWordSetting _quickViewDisplayTime;
		/// <summary>
		/// Backs the RequestReasonForCPRPause property under the ReasonForPause key; the field, the
		/// key and the property have different names, so trace it by all three.
		/// </summary>
		private BooleanSetting _reasonForPause;
		private DWordSetting _reportViewMode;
		private BooleanSetting _sectionIntervalTableCommentVisible;
		/// <summary>
		/// By default only the compression count, longest pause and number of pauses summary
		/// entries are visible; the CPR and compressions done, not done and not defined entries
		/// start hidden.
		/// </summary>
		private BooleanSetting _summaryCprNeededVisible;
		private BooleanSetting _summaryCprDoneVisible;
		private BooleanSetting _summaryCprNotDoneVisible;
		private BooleanSetting _summaryCompressionsDoneVisible;
		private BooleanSetting _summaryCompressionsNotDoneVisible;
		private BooleanSetting _summaryCompressionsNotDefinedVisible;
		private BooleanSetting _summaryCompressionCountVisible;
		private BooleanSetting _summaryLongestPauseVisible;
		private BooleanSetting _summaryNumberOfCompressionPausesVisible;
		/// <summary>
		/// The only integer among the summary settings; the others are visibility flags.
		/// </summary>
		private DWordSetting _summaryCompressionPauseThreshold;
		/// <summary>
		/// Both ventilation groups default to hidden in every flag and to bounds of 8 to 10.
		/// </summary>
		private BooleanSetting _ventilationRateVisible;
		private BooleanSetting _ventilationRateGaugeVisible;
		private BooleanSetting _ventilationRateGoalVisible;
		private DWordSetting _ventilationRateMax;
		private DWordSetting _ventilationRateMin;
		private BooleanSetting _ventilationsMinuteVisible;
		private BooleanSetting _ventilationsMinuteGaugeVisible;
		private BooleanSetting _ventilationsMinuteGoalVisible;
		private DWordSetting _ventilationsMinuteMax;
		private DWordSetting _ventilationsMinuteMin;
		#endregion

		/// <summary>
		/// Null until the first read of CprConfigurationHelper; this class never resets it
		/// afterwards.
		/// </summary>
		private ICprConfigurationHelper _cprConfigurationHelper;
		/// <summary>
		/// A private lock object owned by this instance and used only by the CprConfigurationHelper
		/// getter, so creating the helper does not contend with other code that might lock on this
		/// instance.
		/// </summary>
		private readonly object _cprConfigurationHelperLocker = new object();

		/// <summary>
		/// Defaults used when each setting is constructed. Names mostly mirror the properties, but
		/// the Is prefix and the CPR/Cpr casing differ in places, so pair a constant with its
		/// setting through the InitSettings line, not by name alone.
		/// </summary>
		private static class CprConfigurationDefaults
		{
			public const bool ReasonForPause = false;
			/// <summary>
			/// Enum defaults are typed as their enums here and cast to int in InitSettings, because
			/// DWordSetting takes an integer default.
			/// </summary>
			public const CPRReportType DefaultCprReportType = CPRReportType.ByMinute;
			public const bool AddAnnotationsToCPRByPeriodComments = true;
			/// <summary>
			/// Default for the separate ReportViewMode setting, not for DefaultCPRReportType.
			/// </summary>
			public const CPRReportViewMode ReportViewMode = CPRReportViewMode.COMPRESSIONS_FIRST;
			
			public const bool SummaryCprNeededVisible = false;
			public const bool SummaryCprDoneVisible = false;
			public const bool SummaryCprNotDoneVisible = false;
			public const bool SummaryCompressionsDoneVisible = false;
			public const bool SummaryCompressionsNotDoneVisible = false;
			public const bool SummaryCompressionsNotDefinedVisible = false;
			public const bool SummaryCompressionCountVisible = true;
			public const bool SummaryLongestPauseVisible = true;
			public const bool SummaryNumberOfCompressionPausesVisible = true;
			/// <summary>
			/// Default for the one integer setting in the summary group.
			/// </summary>
			public const int SummaryCompressionPauseThreshold = 10;
			
			/// <summary>
			/// Among the measures, only compression rate and compressions ratio are visible by
			/// default, and their gauges match that; of the goal flags below, only compression rate
			/// is on.
			/// </summary>
			public const bool IsVentilationsMinuteVisible = false;
			public const bool IsVentilationRateVisible = false;
			public const bool IsCompressionsMinuteVisible = false;
			public const bool IsCompressionRateVisible = true;
			public const bool IsPromptedCompressionsRatioVisible = false;
			public const bool IsCompressionsRatioVisible = true;
			public const bool IsPromptedCPRRatioVisible = false;
			public const bool IsCPRRatioVisible = false;
			public const bool IsTotalNumberOfCompressionsInIntervalsVisible = false;
			
			public const bool IsVentilationsMinuteGaugeVisible = false;
			public const bool IsVentilationRateGaugeVisible = false;
			public const bool IsCompressionsMinuteGaugeVisible = false;
			public const bool IsCompressionRateGaugeVisible = true;
			public const bool IsPromptedCompressionsRatioGaugeVisible = false;
			public const bool IsCompressionsRatioGaugeVisible = true;
			public const bool IsPromptedCprRatioGaugeVisible = false;
			public const bool IsCPRRatioGaugeVisible = false;
			
			public const bool SectionIntervalTableCommentVisible = false;
			
			public const bool IsVentilationsMinuteGoalVisible = false;
			public const bool IsVentilationRateGoalVisible = false;
			public const bool IsCompressionsMinuteGoalVisible = false;
			public const bool IsCompressionRateGoalVisible = true;
			public const bool IsPromptedCompressionsRatioGoalVisible = false;
			public const bool IsCompressionsRatioGoalVisible = false;
			public const bool IsPromptedCPRRatioGoalVisible = false;
			public const bool IsCPRRatioGoalVisible = false;
			
			/// <summary>
			/// Default lower bounds, each paired with the Max constant of the same measure below;
			/// for example CompressionRateMin 100 pairs with CompressionRateMax 120, and
			/// CPRRatioMin 80 with CPRRatioMax 95.
			/// </summary>
			public const int CPRRatioMin = 80;
			public const int PromptedCPRRatioMin = 90;
			public const int CompressionsRatioMin = 80;
			public const int PromptedCompressionsRatioMin = 80;
			public const int CompressionRateMin = 100;
			public const int CompressionsMinuteMin = 80;
			public const int VentilationRateMin = 8;
			public const int VentilationsMinuteMin = 8;
			
			/// <summary>
			/// In every default pair the Max is at least the Min, for example VentilationRateMin 8
			/// to VentilationRateMax 10; three of the ratio measures default to 100 as their upper
			/// bound.
			/// </summary>
			public const int CPRRatioMax = 95;
			public const int PromptedCPRRatioMax = 100;
			public const int CompressionsRatioMax = 100;
			public const int PromptedCompressionsRatioMax = 100;
			public const int CompressionRateMax = 120;
			public const int CompressionsMinuteMax = 120;
			public const int VentilationRateMax = 10;
			public const int VentilationsMinuteMax = 10;
			
			/// <summary>
			/// Stored through a DWordSetting as (int)DisplayTimeMode.DisplayTimeActualTime.
			/// </summary>
			public const DisplayTimeMode QuickViewDisplayTime = DisplayTimeMode.DisplayTimeActualTime;
			/// <summary>
			/// Defaults for the settings declared after this class; all section flags default to
			/// visible except SectionInitialRhythmVisible and SectionQuickViewLegendVisible.
			/// </summary>
			public const int MaxCommentLinesCount = 5;
			public const bool SectionGaugesVisible = true;
			public const bool SectionInitialRhythmVisible = false;
			public const bool SectionTrendsVisible = true;
			public const bool SectionQuickViewLegendVisible = false;
			public const bool SectionQuickViewVisible = true;
			public const bool SectionSummaryVisible = true;
			public const bool SectionShockVisible = true;
			public const bool SectionCommentsVisible = true;
		}

		/// <summary>
		/// One visibility flag per report section, each created in the last part of InitSettings.
		/// </summary>
		private BooleanSetting _sectionGaugesVisible;
		private BooleanSetting _sectionInitialRhythmVisible;
		private BooleanSetting _sectionTrendsVisible;
		private BooleanSetting _sectionQuickViewLegendVisible;
		private BooleanSetting _sectionQuickViewVisible;
		private BooleanSetting _sectionSummaryVisible;
		private BooleanSetting _sectionShockVisible;
		private BooleanSetting _sectionCommentsVisible;

		/// <summary>
		/// owner, rootKey and location go straight to SettingsBag; the settings are built only
		/// after the base constructor returns.
		/// </summary>
		public CprConfigurationSettings(SettingsBag owner, RootKeys rootKey, string location)
			: base(owner, rootKey, location)
		{
			// Must run in the constructor: every property dereferences a field assigned in
			// InitSettings, so until it completes those fields are null and any property access
			// throws NullReferenceException.
			InitSettings();
		}

		/// <summary>
		/// Each line creates one setting bound to this instance, a key from RegKeyValueNames and a
		/// default from CprConfigurationDefaults, assigns it to its field and registers that same
		/// object with AddSettingToBag. Because the assignment sits inside the argument, the field
		/// and the bag entry are one object; a setting created without the AddSettingToBag wrapper
		/// would still work through its property but would not be registered in the bag.
		/// </summary>
		private void InitSettings()
		{
			AddSettingToBag(_addAnnotationsToCprByPeriodComments = new BooleanSetting(this, RegKeyValueNames.AddAnnotationsToCPRByPeriodComments, CprConfigurationDefaults.AddAnnotationsToCPRByPeriodComments));
			AddSettingToBag(_compressionRateVisible = new BooleanSetting(this, RegKeyValueNames.CompressionRate, CprConfigurationDefaults.IsCompressionRateVisible));
			AddSettingToBag(_compressionRateGaugeVisible = new BooleanSetting(this, RegKeyValueNames.CompressionRateGaugeVisible, CprConfigurationDefaults.IsCompressionRateGaugeVisible));
			AddSettingToBag(_compressionRateGoalVisible = new BooleanSetting(this, RegKeyValueNames.CompressionRateGoal, CprConfigurationDefaults.IsCompressionRateGoalVisible));
			AddSettingToBag(_compressionRateMax = new DWordSetting(this, RegKeyValueNames.CompressionRateMax, CprConfigurationDefaults.CompressionRateMax));
			AddSettingToBag(_compressionRateMin = new DWordSetting(this, RegKeyValueNames.CompressionRateMin, CprConfigurationDefaults.CompressionRateMin));
			AddSettingToBag(_compressionsMinuteVisible = new BooleanSetting(this, RegKeyValueNames.CompressionsMinute, CprConfigurationDefaults.IsCompressionsMinuteVisible));
			AddSettingToBag(_compressionsMinuteGaugeVisible = new BooleanSetting(this, RegKeyValueNames.CompressionsMinuteGaugeVisible, CprConfigurationDefaults.IsCompressionsMinuteGaugeVisible));
			AddSettingToBag(_compressionsMinuteGoalVisible = new BooleanSetting(this, RegKeyValueNames.CompressionsMinuteGoal, CprConfigurationDefaults.IsCompressionsMinuteGoalVisible));
			AddSettingToBag(_compressionsMinuteMax = new DWordSetting(this, RegKeyValueNames.CompressionsMinuteMax, CprConfigurationDefaults.CompressionsMinuteMax));
			AddSettingToBag(_compressionsMinuteMin = new DWordSetting(this, RegKeyValueNames.CompressionsMinuteMin, CprConfigurationDefaults.CompressionsMinuteMin));
			AddSettingToBag(_compressionsRatioVisible = new BooleanSetting(this, RegKeyValueNames.CompressionsRatio, CprConfigurationDefaults.IsCompressionsRatioVisible));
			AddSettingToBag(_compressionsRatioGaugeVisible = new BooleanSetting(this, RegKeyValueNames.CompressionsRatioGaugeVisible, CprConfigurationDefaults.IsCompressionsRatioGaugeVisible));
			AddSettingToBag(_compressionsRatioGoalVisible = new BooleanSetting(this, RegKeyValueNames.CompressionsRatioGoal, CprConfigurationDefaults.IsCompressionsRatioGoalVisible));
			AddSettingToBag(_compressionsRatioMax = new DWordSetting(this, RegKeyValueNames.CompressionsRatioMax, CprConfigurationDefaults.CompressionsRatioMax));
			AddSettingToBag(_compressionsRatioMin = new DWordSetting(this, RegKeyValueNames.CompressionsRatioMin, CprConfigurationDefaults.CompressionsRatioMin));
			AddSettingToBag(_cprRatioVisible = new BooleanSetting(this, RegKeyValueNames.CPRRatio, CprConfigurationDefaults.IsCPRRatioVisible));
			AddSettingToBag(_isTotalNumberOfCompressionsInIntervalsVisible = new BooleanSetting(this, RegKeyValueNames.TotalNumberOfCompressionsInIntervals, CprConfigurationDefaults.IsTotalNumberOfCompressionsInIntervalsVisible));
			AddSettingToBag(_cprRatioGaugeVisible = new BooleanSetting(this, RegKeyValueNames.CPRRatioGaugeVisible, CprConfigurationDefaults.IsCPRRatioGaugeVisible));
			AddSettingToBag(_cprRatioGoalVisible = new BooleanSetting(this, RegKeyValueNames.CPRRatioGoal, CprConfigurationDefaults.IsCPRRatioGoalVisible));
			AddSettingToBag(_cprRatioMax = new DWordSetting(this, RegKeyValueNames.CPRRatioMax, CprConfigurationDefaults.CPRRatioMax));
			AddSettingToBag(_cprRatioMin = new DWordSetting(this, RegKeyValueNames.CPRRatioMin, CprConfigurationDefaults.CPRRatioMin));
			// The CPRReportType default is cast to int for the integer setting. The key and field
			// name say view mode, but the stored number is a CPRReportType, read back through
			// DefaultCPRReportType.
			AddSettingToBag(_defaultCprViewMode = new DWordSetting(this, RegKeyValueNames.DefaultCPRViewMode, (int)CprConfigurationDefaults.DefaultCprReportType));
			AddSettingToBag(_promptedCompressionsRatioVisible = new BooleanSetting(this, RegKeyValueNames.PromptedCompressionsRatio, CprConfigurationDefaults.IsPromptedCompressionsRatioVisible));
			AddSettingToBag(_promptedCompressionsRatioGaugeVisible = new BooleanSetting(this, RegKeyValueNames.PromptedCompressionsRatioGaugeVisible, CprConfigurationDefaults.IsPromptedCompressionsRatioGaugeVisible));
			AddSettingToBag(_promptedCompressionsRatioGoalVisible = new BooleanSetting(this, RegKeyValueNames.PromptedCompressionsRatioGoal, CprConfigurationDefaults.IsPromptedCompressionsRatioGoalVisible));
			AddSettingToBag(_promptedCompressionsRatioMax = new DWordSetting(this, RegKeyValueNames.PromptedCompressionsRatioMax, CprConfigurationDefaults.PromptedCompressionsRatioMax));
			AddSettingToBag(_promptedCompressionsRatioMin = new DWordSetting(this, RegKeyValueNames.PromptedCompressionsRatioMin, CprConfigurationDefaults.PromptedCompressionsRatioMin));
			AddSettingToBag(_promptedCprRatioVisible = new BooleanSetting(this, RegKeyValueNames.PromptedCPRRatio, CprConfigurationDefaults.IsPromptedCPRRatioVisible));
			AddSettingToBag(_promptedCprRatioGaugeVisible = new BooleanSetting(this, RegKeyValueNames.PromptedCPRRatioGaugeVisible, CprConfigurationDefaults.IsPromptedCprRatioGaugeVisible));
			AddSettingToBag(_promptedCprRatioGoalVisible = new BooleanSetting(this, RegKeyValueNames.PromptedCPRRatioGoal, CprConfigurationDefaults.IsPromptedCPRRatioGoalVisible));
			AddSettingToBag(_promptedCprRatioMax = new DWordSetting(this, RegKeyValueNames.PromptedCPRRatioMax, CprConfigurationDefaults.PromptedCPRRatioMax));
			AddSettingToBag(_promptedCprRatioMin = new DWordSetting(this, RegKeyValueNames.PromptedCPRRatioMin, CprConfigurationDefaults.PromptedCPRRatioMin));
			// Enum defaults enter as their underlying int, here
			// (int)DisplayTimeMode.DisplayTimeActualTime.
			AddSettingToBag(_quickViewDisplayTime = new DWordSetting(this, RegKeyValueNames.QuickViewDisplayTime, (int)CprConfigurationDefaults.QuickViewDisplayTime));
			AddSettingToBag(_reasonForPause = new BooleanSetting(this, RegKeyValueNames.ReasonForPause, CprConfigurationDefaults.ReasonForPause));
			// A separate setting from the DefaultCPRViewMode key above; it stores a
			// CPRReportViewMode and defaults to COMPRESSIONS_FIRST.
			AddSettingToBag(_reportViewMode = new DWordSetting(this, RegKeyValueNames.ReportViewMode, (int)CprConfigurationDefaults.ReportViewMode));
			AddSettingToBag(_sectionIntervalTableCommentVisible = new BooleanSetting(this, RegKeyValueNames.SectionIntervalTableCommentVisible, CprConfigurationDefaults.SectionIntervalTableCommentVisible));
			AddSettingToBag(_summaryCprNeededVisible = new BooleanSetting(this, RegKeyValueNames.SummaryCprNeededVisible, CprConfigurationDefaults.SummaryCprNeededVisible));
			AddSettingToBag(_summaryCprDoneVisible = new BooleanSetting(this, RegKeyValueNames.SummaryCprDoneVisible, CprConfigurationDefaults.SummaryCprDoneVisible));
			AddSettingToBag(_summaryCprNotDoneVisible = new BooleanSetting(this, RegKeyValueNames.SummaryCprNotDoneVisible, CprConfigurationDefaults.SummaryCprNotDoneVisible));
			AddSettingToBag(_summaryCompressionsDoneVisible = new BooleanSetting(this, RegKeyValueNames.SummaryCompressionsDoneVisible, CprConfigurationDefaults.SummaryCompressionsDoneVisible));
			AddSettingToBag(_summaryCompressionsNotDoneVisible = new BooleanSetting(this, RegKeyValueNames.SummaryCompressionsNotDoneVisible, CprConfigurationDefaults.SummaryCompressionsNotDoneVisible));
			AddSettingToBag(_summaryCompressionsNotDefinedVisible = new BooleanSetting(this, RegKeyValueNames.SummaryCompressionsNotDefinedVisible, CprConfigurationDefaults.SummaryCompressionsNotDefinedVisible));
			AddSettingToBag(_summaryCompressionCountVisible = new BooleanSetting(this, RegKeyValueNames.SummaryCompressionCountVisible, CprConfigurationDefaults.SummaryCompressionCountVisible));
			AddSettingToBag(_summaryLongestPauseVisible = new BooleanSetting(this, RegKeyValueNames.SummaryLongestPauseVisible, CprConfigurationDefaults.SummaryLongestPauseVisible));
			AddSettingToBag(_summaryNumberOfCompressionPausesVisible = new BooleanSetting(this, RegKeyValueNames.SummaryNumberOfCompressionPausesVisible, CprConfigurationDefaults.SummaryNumberOfCompressionPausesVisible));
			// An integer setting with default 10, the only one among the summary settings.
			AddSettingToBag(_summaryCompressionPauseThreshold = new DWordSetting(this, RegKeyValueNames.SummaryCompressionPauseThreshold, CprConfigurationDefaults.SummaryCompressionPauseThreshold));
			AddSettingToBag(_ventilationRateVisible = new BooleanSetting(this, RegKeyValueNames.VentilationRate, CprConfigurationDefaults.IsVentilationRateVisible));
			AddSettingToBag(_ventilationRateGaugeVisible = new BooleanSetting(this, RegKeyValueNames.VentilationRateGaugeVisible, CprConfigurationDefaults.IsVentilationRateGaugeVisible));
			AddSettingToBag(_ventilationRateGoalVisible = new BooleanSetting(this, RegKeyValueNames.VentilationRateGoal, CprConfigurationDefaults.IsVentilationRateGoalVisible));
			AddSettingToBag(_ventilationRateMax = new DWordSetting(this, RegKeyValueNames.VentilationRateMax, CprConfigurationDefaults.VentilationRateMax));
			AddSettingToBag(_ventilationRateMin = new DWordSetting(this, RegKeyValueNames.VentilationRateMin, CprConfigurationDefaults.VentilationRateMin));
			AddSettingToBag(_ventilationsMinuteVisible = new BooleanSetting(this, RegKeyValueNames.VentilationsMinute, CprConfigurationDefaults.IsVentilationsMinuteVisible));
			AddSettingToBag(_ventilationsMinuteGaugeVisible = new BooleanSetting(this, RegKeyValueNames.VentilationsMinuteGaugeVisible, CprConfigurationDefaults.IsVentilationsMinuteGaugeVisible));
			AddSettingToBag(_ventilationsMinuteGoalVisible = new BooleanSetting(this, RegKeyValueNames.VentilationsMinuteGoal, CprConfigurationDefaults.IsVentilationsMinuteGoalVisible));
			AddSettingToBag(_ventilationsMinuteMax = new DWordSetting(this, RegKeyValueNames.VentilationsMinuteMax, CprConfigurationDefaults.VentilationsMinuteMax));
			AddSettingToBag(_ventilationsMinuteMin = new DWordSetting(this, RegKeyValueNames.VentilationsMinuteMin, CprConfigurationDefaults.VentilationsMinuteMin));

			// The settings declared outside the ventilation region are registered after it; the
			// order of the AddSettingToBag calls is the order in which settings enter the bag.
			AddSettingToBag(_maxCommentLinesCount = new DWordSetting(this, RegKeyValueNames.MaxCommentLinesCount, CprConfigurationDefaults.MaxCommentLinesCount));
			AddSettingToBag(_sectionGaugesVisible = new BooleanSetting(this, RegKeyValueNames.SectionGaugesVisible, CprConfigurationDefaults.SectionGaugesVisible));
			AddSettingToBag(_sectionInitialRhythmVisible = new BooleanSetting(this, RegKeyValueNames.SectionInitialRhythmVisible, CprConfigurationDefaults.SectionInitialRhythmVisible));
			AddSettingToBag(_sectionTrendsVisible = new BooleanSetting(this, RegKeyValueNames.SectionTrendsVisible, CprConfigurationDefaults.SectionTrendsVisible));
			AddSettingToBag(_sectionQuickViewLegendVisible = new BooleanSetting(this, RegKeyValueNames.SectionQuickViewLegendVisible, CprConfigurationDefaults.SectionQuickViewLegendVisible));
			AddSettingToBag(_sectionQuickViewVisible = new BooleanSetting(this, RegKeyValueNames.SectionQuickViewVisible, CprConfigurationDefaults.SectionQuickViewVisible));
			AddSettingToBag(_sectionSummaryVisible = new BooleanSetting(this, RegKeyValueNames.SectionSummaryVisible, CprConfigurationDefaults.SectionSummaryVisible));
			AddSettingToBag(_sectionShockVisible = new BooleanSetting(this, RegKeyValueNames.SectionShockVisible, CprConfigurationDefaults.SectionShockVisible));
			AddSettingToBag(_sectionCommentsVisible = new BooleanSetting(this, RegKeyValueNames.SectionCommentsVisible, CprConfigurationDefaults.SectionCommentsVisible));
		}

		#region Ventilation
		/// <summary>
		/// Every property in this region follows one pattern: the getter reads the typed view of
		/// its setting (BooleanValue or DWordValue) and the setter writes Value.
		/// </summary>
		public bool AddAnnotationsToCprByPeriodComments
		{
			get { return _addAnnotationsToCprByPeriodComments.BooleanValue; }
			set { _addAnnotationsToCprByPeriodComments.Value = value; }
		}

		public bool IsCompressionRateVisible
		{
			get { return _compressionRateVisible.BooleanValue; }
			set { _compressionRateVisible.Value = value; }
		}

		public bool IsCompressionRateGaugeVisible
		{
			get { return _compressionRateGaugeVisible.BooleanValue; }
			set { _compressionRateGaugeVisible.Value = value; }
		}

		public bool IsCompressionRateGoalVisible
		{
			get { return _compressionRateGoalVisible.BooleanValue; }
			set { _compressionRateGoalVisible.Value = value; }
		}

		/// <summary>
		/// Min and Max are checked against each other nowhere in this class. Writing
		/// CompressionRateMax = 90 while Min is still 100 is accepted and leaves Min above Max, so
		/// a caller that edits a range must keep the pair ordered itself.
		/// </summary>
		public int CompressionRateMax
		{
			get { return _compressionRateMax.DWordValue; }
			set { _compressionRateMax.Value = value; }
		}

		public int CompressionRateMin
		{
			get { return _compressionRateMin.DWordValue; }
			set { _compressionRateMin.Value = value; }
		}

		public bool IsCompressionsMinuteVisible
		{
			get { return _compressionsMinuteVisible.BooleanValue; }
			set { _compressionsMinuteVisible.Value = value; }
		}

		public bool IsCompressionsMinuteGaugeVisible
		{
			get { return _compressionsMinuteGaugeVisible.BooleanValue; }
			set { _compressionsMinuteGaugeVisible.Value = value; }
		}

		public bool IsCompressionsMinuteGoalVisible
		{
			get { return _compressionsMinuteGoalVisible.BooleanValue; }
			set { _compressionsMinuteGoalVisible.Value = value; }
		}

		public int CompressionsMinuteMax
		{
			get { return _compressionsMinuteMax.DWordValue; }
			set { _compressionsMinuteMax.Value = value; }
		}

		public int CompressionsMinuteMin
		{
			get { return _compressionsMinuteMin.DWordValue; }
			set { _compressionsMinuteMin.Value = value; }
		}

		public bool IsCompressionsRatioVisible
		{
			get { return _compressionsRatioVisible.BooleanValue; }
			set { _compressionsRatioVisible.Value = value; }
		}

		public bool IsCompressionsRatioGaugeVisible
		{
			get { return _compressionsRatioGaugeVisible.BooleanValue; }
			set { _compressionsRatioGaugeVisible.Value = value; }
		}

		public bool IsCompressionsRatioGoalVisible
		{
			get { return _compressionsRatioGoalVisible.BooleanValue; }
			set { _compressionsRatioGoalVisible.Value = value; }
		}

		public int CompressionsRatioMax
		{
			get { return _compressionsRatioMax.DWordValue; }
			set { _compressionsRatioMax.Value = value; }
		}

		public int CompressionsRatioMin
		{
			get { return _compressionsRatioMin.DWordValue; }
			set { _compressionsRatioMin.Value = value; }
		}

		/// <summary>
		/// Defaults to hidden, and so does its gauge and goal; only its bounds, 80 to 95, carry
		/// non-false defaults.
		/// </summary>
		public bool IsCPRRatioVisible
		{
			get { return _cprRatioVisible.BooleanValue; }
			set { _cprRatioVisible.Value = value; }
		}

		public bool IsCPRRatioGaugeVisible
		{
			get { return _cprRatioGaugeVisible.BooleanValue; }
			set { _cprRatioGaugeVisible.Value = value; }
		}

		public bool IsCPRRatioGoalVisible
		{
			get { return _cprRatioGoalVisible.BooleanValue; }
			set { _cprRatioGoalVisible.Value = value; }
		}

		public int CPRRatioMax
		{
			get { return _cprRatioMax.DWordValue; }
			set { _cprRatioMax.Value = value; }
		}

		public int CPRRatioMin
		{
			get { return _cprRatioMin.DWordValue; }
			set { _cprRatioMin.Value = value; }
		}

		/// <summary>
		/// Backed by the DefaultCPRViewMode setting, not by the ReportViewMode setting.
		/// </summary>
		public CPRReportType DefaultCPRReportType
		{
			// A C# cast from int to an enum does not validate the number, so a stored value that
			// matches no CPRReportType member comes back as an unnamed enum value rather than
			// throwing.
			get { return (CPRReportType)_defaultCprViewMode.DWordValue; }
			// Writes the enum's underlying integer, so renumbering a CPRReportType member would
			// change the meaning of numbers already stored.
			set { _defaultCprViewMode.Value = (int)value; }
		}

		public bool IsPromptedCompressionsRatioVisible
		{
			get { return _promptedCompressionsRatioVisible.BooleanValue; }
			set { _promptedCompressionsRatioVisible.Value = value; }
		}

		public bool IsPromptedCompressionsRatioGaugeVisible
		{
			get { return _promptedCompressionsRatioGaugeVisible.BooleanValue; }
			set { _promptedCompressionsRatioGaugeVisible.Value = value; }
		}

		public bool IsPromptedCompressionsRatioGoalVisible
		{
			get { return _promptedCompressionsRatioGoalVisible.BooleanValue; }
			set { _promptedCompressionsRatioGoalVisible.Value = value; }
		}

		public int PromptedCompressionsRatioMax
		{
			get { return _promptedCompressionsRatioMax.DWordValue; }
			set { _promptedCompressionsRatioMax.Value = value; }
		}

		public int PromptedCompressionsRatioMin
		{
			get { return _promptedCompressionsRatioMin.DWordValue; }
			set { _promptedCompressionsRatioMin.Value = value; }
		}

		public bool IsPromptedCPRRatioVisible
		{
			get { return _promptedCprRatioVisible.BooleanValue; }
			set { _promptedCprRatioVisible.Value = value; }
		}

		public bool IsPromptedCPRRatioGaugeVisible
		{
			get { return _promptedCprRatioGaugeVisible.BooleanValue; }
			set { _promptedCprRatioGaugeVisible.Value = value; }
		}

		public bool IsPromptedCPRRatioGoalVisible
		{
			get { return _promptedCprRatioGoalVisible.BooleanValue; }
			set { _promptedCprRatioGoalVisible.Value = value; }
		}

		public int PromptedCPRRatioMax
		{
			get { return _promptedCprRatioMax.DWordValue; }
			set { _promptedCprRatioMax.Value = value; }
		}

		public int PromptedCPRRatioMin
		{
			get { return _promptedCprRatioMin.DWordValue; }
			set { _promptedCprRatioMin.Value = value; }
		}

		public DisplayTimeMode QuickViewDisplayTime
		{
			// Same unchecked integer-to-enum round trip as DefaultCPRReportType, here with
			// DisplayTimeMode.
			get { return (DisplayTimeMode)_quickViewDisplayTime.DWordValue; }
			set { _quickViewDisplayTime.Value = (int)value; }
		}

		/// <summary>
		/// Reads and writes the ReasonForPause setting, default false, under a property name that
		/// differs from its field and key.
		/// </summary>
		public bool RequestReasonForCPRPause
		{
			get { return _reasonForPause.BooleanValue; }
			set { _reasonForPause.Value = value; }
		}

		public CPRReportViewMode ReportViewMode
		{
			// Stored as an int and cast on read without a range check; the default is
			// COMPRESSIONS_FIRST.
			get { return (CPRReportViewMode)_reportViewMode.DWordValue; }
			set { _reportViewMode.Value = (int)value; }
		}

		public bool SectionIntervalTableCommentVisible
		{
			get { return _sectionIntervalTableCommentVisible.BooleanValue; }
			set { _sectionIntervalTableCommentVisible.Value = value; }
		}

		public bool SummaryCprNeededVisible
		{
			get { return _summaryCprNeededVisible.BooleanValue; }
			set { _summaryCprNeededVisible.Value = value; }
		}

		public bool SummaryCprDoneVisible
		{
			get { return _summaryCprDoneVisible.BooleanValue; }
			set { _summaryCprDoneVisible.Value = value; }
		}

		public bool SummaryCprNotDoneVisible
		{
			get { return _summaryCprNotDoneVisible.BooleanValue; }
			set { _summaryCprNotDoneVisible.Value = value; }
		}

		public bool SummaryCompressionsDoneVisible
		{
			get { return _summaryCompressionsDoneVisible.BooleanValue; }
			set { _summaryCompressionsDoneVisible.Value = value; }
		}

		public bool SummaryCompressionsNotDoneVisible
		{
			get { return _summaryCompressionsNotDoneVisible.BooleanValue; }
			set { _summaryCompressionsNotDoneVisible.Value = value; }
		}

		public bool SummaryCompressionsNotDefinedVisible
		{
			get { return _summaryCompressionsNotDefinedVisible.BooleanValue; }
			set { _summaryCompressionsNotDefinedVisible.Value = value; }
		}

		public bool SummaryCompressionCountVisible
		{
			get { return _summaryCompressionCountVisible.BooleanValue; }
			set { _summaryCompressionCountVisible.Value = value; }
		}

		public bool SummaryLongestPauseVisible
		{
			get { return _summaryLongestPauseVisible.BooleanValue; }
			set { _summaryLongestPauseVisible.Value = value; }
		}

		public bool SummaryNumberOfCompressionPausesVisible
		{
			get { return _summaryNumberOfCompressionPausesVisible.BooleanValue; }
			set { _summaryNumberOfCompressionPausesVisible.Value = value; }
		}

		/// <summary>
		/// Integer threshold with default 10; this class sets no unit and no range and stores
		/// whatever int it is given.
		/// </summary>
		public int SummaryCompressionPauseThreshold
		{
			get { return _summaryCompressionPauseThreshold.DWordValue; }
			set { _summaryCompressionPauseThreshold.Value = value; }
		}

		public bool IsVentilationRateVisible
		{
			get { return _ventilationRateVisible.BooleanValue; }
			set { _ventilationRateVisible.Value = value; }
		}

		public bool IsVentilationRateGaugeVisible
		{
			get { return _ventilationRateGaugeVisible.BooleanValue; }
			set { _ventilationRateGaugeVisible.Value = value; }
		}

		public bool IsVentilationRateGoalVisible
		{
			get { return _ventilationRateGoalVisible.BooleanValue; }
			set { _ventilationRateGoalVisible.Value = value; }
		}

		public int VentilationRateMax
		{
			get { return _ventilationRateMax.DWordValue; }
			set { _ventilationRateMax.Value = value; }
		}

		public int VentilationRateMin
		{
			get { return _ventilationRateMin.DWordValue; }
			set { _ventilationRateMin.Value = value; }
		}

		public bool IsVentilationsMinuteVisible
		{
			get { return _ventilationsMinuteVisible.BooleanValue; }
			set { _ventilationsMinuteVisible.Value = value; }
		}

		public bool IsVentilationsMinuteGaugeVisible
		{
			get { return _ventilationsMinuteGaugeVisible.BooleanValue; }
			set { _ventilationsMinuteGaugeVisible.Value = value; }
		}

		public bool IsVentilationsMinuteGoalVisible
		{
			get { return _ventilationsMinuteGoalVisible.BooleanValue; }
			set { _ventilationsMinuteGoalVisible.Value = value; }
		}

		public int VentilationsMinuteMax
		{
			get { return _ventilationsMinuteMax.DWordValue; }
			set { _ventilationsMinuteMax.Value = value; }
		}

		public int VentilationsMinuteMin
		{
			get { return _ventilationsMinuteMin.DWordValue; }
			set { _ventilationsMinuteMin.Value = value; }
		}

		/// <summary>
		/// Declared at the end of the region but registered in InitSettings right after the CPR
		/// ratio flag; where a property sits in this file has no effect on the bag.
		/// </summary>
		public bool IsTotalNumberOfCompressionsInIntervalsVisible
		{
			get { return _isTotalNumberOfCompressionsInIntervalsVisible.BooleanValue; }
			set { _isTotalNumberOfCompressionsInIntervalsVisible.Value = value; }
		}
		#endregion

		/// <summary>
		/// Integer setting with default 5; this class accepts any int, including zero or negatives,
		/// without checking.
		/// </summary>
		public int MaxCommentLinesCount
		{
			get { return _maxCommentLinesCount.DWordValue; }
			set { _maxCommentLinesCount.Value = value; }
		}

		/// <summary>
		/// Section flags use the same forward-to-setting pattern as the properties above, each with
		/// its own key from RegKeyValueNames.
		/// </summary>
		public bool SectionGaugesVisible
		{
			get { return _sectionGaugesVisible.BooleanValue; }
			set { _sectionGaugesVisible.Value = value; }
		}

		public bool SectionInitialRhythmVisible
		{
			get { return _sectionInitialRhythmVisible.BooleanValue; }
			set { _sectionInitialRhythmVisible.Value = value; }
		}

		public bool SectionTrendsVisible
		{
			get { return _sectionTrendsVisible.BooleanValue; }
			set { _sectionTrendsVisible.Value = value; }
		}

		public bool SectionQuickViewLegendVisible
		{
			get { return _sectionQuickViewLegendVisible.BooleanValue; }
			set { _sectionQuickViewLegendVisible.Value = value; }
		}

		public bool SectionQuickViewVisible
		{
			get { return _sectionQuickViewVisible.BooleanValue; }
			set { _sectionQuickViewVisible.Value = value; }
		}

		public bool SectionSummaryVisible
		{
			get { return _sectionSummaryVisible.BooleanValue; }
			set { _sectionSummaryVisible.Value = value; }
		}

		public bool SectionShockVisible
		{
			get { return _sectionShockVisible.BooleanValue; }
			set { _sectionShockVisible.Value = value; }
		}

		public bool SectionCommentsVisible
		{
			get { return _sectionCommentsVisible.BooleanValue; }
			set { _sectionCommentsVisible.Value = value; }
		}

		/// <summary>
		/// Creates the helper on first access and returns that same instance afterwards; there is
		/// no setter, so callers cannot replace it. The helper receives this instance as owner plus
		/// the same RootKey and RegistryBranch, and is added to this bag like the other settings.
		/// </summary>
		public ICprConfigurationHelper CprConfigurationHelper
		{
			get
			{
				// Unlocked first check, so once the helper exists, later reads skip the lock
				// entirely.
				if (_cprConfigurationHelper == null)
				{
					// Serialises creation so that two threads that both see null do not each build
					// and register a helper.
					lock (_cprConfigurationHelperLocker)
					{
						// Second check inside the lock: a thread that waited finds the helper
						// already built and skips creating it, so AddSettingToBag runs only once
						// for the helper.
						if (_cprConfigurationHelper == null)
							AddSettingToBag(_cprConfigurationHelper = new CprConfigurationHelper(this, RootKey, RegistryBranch));
					}
				}
				// Every caller after the first gets the object created above.
				return _cprConfigurationHelper;
			}
		}
	}
}
