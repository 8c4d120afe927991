/*
 * Controls what CPR reports show. For each metric it holds flags for showing the value, its gauge
 * and usually its goal, plus integer Max and Min values. It also decides which report sections and
 * summary lines appear. Report defaults such as report type, view mode and quick-view time display
 * are set here too. The matching Upper/Lower bounds live in the nested helper.
 */
using System;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract
{
    [ComVisible(true)]
    [Guid("19D30BA2-3FC3-4966-9D70-D11167F9EC99")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICprConfigurationSettings : ISettingsBag
    {
        bool AddAnnotationsToCprByPeriodComments { get; set; }
        /// <summary>
        /// Compression rate gets value, gauge and goal flags, and its limits are CompressionRateMax
        /// and CompressionRateMin a few members down.
        /// </summary>
        bool IsCompressionRateVisible { get; set; }
        bool IsCompressionRateGaugeVisible { get; set; }
        bool IsCompressionRateGoalVisible { get; set; }
        /// <summary>
        /// This goal flag for compressions per minute sits apart from the other CompressionsMinute
        /// members that follow.
        /// </summary>
        bool IsCompressionsMinuteGoalVisible { get; set; }
        int CompressionRateMax { get; set; }
        int CompressionRateMin { get; set; }
        bool IsCompressionsMinuteVisible { get; set; }
        bool IsCompressionsMinuteGaugeVisible { get; set; }
        int CompressionsMinuteMax { get; set; }
        int CompressionsMinuteMin { get; set; }
        /// <summary>
        /// The ratio metrics use the same pattern: visible, gauge and goal flags, then Max and Min
        /// ints.
        /// </summary>
        bool IsCompressionsRatioVisible { get; set; }
        bool IsCompressionsRatioGaugeVisible { get; set; }
        bool IsCompressionsRatioGoalVisible { get; set; }
        int CompressionsRatioMax { get; set; }
        int CompressionsRatioMin { get; set; }
        bool IsCPRRatioVisible { get; set; }
        bool IsCPRRatioGaugeVisible { get; set; }
        bool IsCPRRatioGoalVisible { get; set; }
        int CPRRatioMax { get; set; }
        int CPRRatioMin { get; set; }
        /// <summary>
        /// DefaultCPRReportType, QuickViewDisplayTime and ReportViewMode are the only members typed
        /// neither bool nor int, apart from the helper.
        /// </summary>
        CPRReportType DefaultCPRReportType { get; set; }
        /// <summary>
        /// The prompted variants repeat the compressions ratio and CPR ratio members for prompted
        /// values.
        /// </summary>
        bool IsPromptedCompressionsRatioVisible { get; set; }
        bool IsPromptedCompressionsRatioGaugeVisible { get; set; }
        bool IsPromptedCompressionsRatioGoalVisible { get; set; }
        int PromptedCompressionsRatioMax { get; set; }
        int PromptedCompressionsRatioMin { get; set; }
        bool IsPromptedCPRRatioVisible { get; set; }
        bool IsPromptedCPRRatioGaugeVisible { get; set; }
        bool IsPromptedCPRRatioGoalVisible { get; set; }
        int PromptedCPRRatioMax { get; set; }
        int PromptedCPRRatioMin { get; set; }
        DisplayTimeMode QuickViewDisplayTime { get; set; }
        bool RequestReasonForCPRPause { get; set; }
        CPRReportViewMode ReportViewMode { get; set; }
        bool SectionIntervalTableCommentVisible { get; set; }
        /// <summary>
        /// Each Summary flag turns one line of the summary section on or off;
        /// SummaryCompressionPauseThreshold is the only int among the Summary members.
        /// </summary>
        bool SummaryCprNeededVisible { get; set; }
        bool SummaryCprDoneVisible { get; set; }
        bool SummaryCprNotDoneVisible { get; set; }
        bool SummaryCompressionsDoneVisible { get; set; }
        bool SummaryCompressionsNotDoneVisible { get; set; }
        bool SummaryCompressionsNotDefinedVisible { get; set; }
        bool SummaryCompressionCountVisible { get; set; }
        bool SummaryLongestPauseVisible { get; set; }
        bool SummaryNumberOfCompressionPausesVisible { get; set; }
        int SummaryCompressionPauseThreshold { get; set; }
        /// <summary>
        /// Ventilation rate and ventilations per minute follow the same flag-and-limit pattern as
        /// compressions.
        /// </summary>
        bool IsVentilationRateVisible { get; set; }
        bool IsVentilationRateGaugeVisible { get; set; }
        bool IsVentilationRateGoalVisible { get; set; }
        int VentilationRateMax { get; set; }
        int VentilationRateMin { get; set; }
        bool IsVentilationsMinuteVisible { get; set; }
        bool IsVentilationsMinuteGaugeVisible { get; set; }
        bool IsVentilationsMinuteGoalVisible { get; set; }
        int VentilationsMinuteMax { get; set; }
        int VentilationsMinuteMin { get; set; }

        /// <summary>
        /// Unlike its neighbours, this flag has no matching gauge, goal or limit members.
        /// </summary>
        bool IsTotalNumberOfCompressionsInIntervalsVisible { get; set;}

        // Maximum number of lines to be displayed in the comment section of a CPR report
        int MaxCommentLinesCount { get; set; }

        /// <summary>
        /// Eight Section flags follow; SectionIntervalTableCommentVisible, declared earlier,
        /// controls one more section element.
        /// </summary>
        bool SectionGaugesVisible { get; set; }
        bool SectionInitialRhythmVisible { get; set; }
        bool SectionTrendsVisible { get; set; }
        bool SectionQuickViewLegendVisible { get; set; }
        bool SectionQuickViewVisible { get; set; }
        bool SectionSummaryVisible { get; set; }
        bool SectionShockVisible { get; set; }
        bool SectionCommentsVisible { get; set; }

        /// <summary>
        /// Read-only; the helper carries the Upper/Lower pair for each metric whose Max and Min are
        /// declared here.
        /// </summary>
        ICprConfigurationHelper CprConfigurationHelper { get;}
    }
}
