/*
 * Column visibility switches for the CPR summary tables, one per statistic plus longest pause, and
 * a count of visible columns.
 */
namespace ObroRo.ReportsDataModel.ReportDataConfig.Abstract
{
    public interface ICPRSummaryTableConfiguration
    {
        bool IsCompressionRateVisible { get; }

        bool IsCompressionsMinuteVisible { get; }

        bool IsCompressionsRatioVisible { get; }

        bool IsCPRRatioVisible { get; }

        bool IsPromptedCompressionsRatioVisible { get; }

        bool IsPromptedCPRRatioVisible { get; }

        bool IsVentilationRateVisible { get; }

        bool IsVentilationsMinuteVisible { get; }

        bool IsCompressionDepthVisible { get; }

        bool IsInTargetDepthCompressionsVisible { get; }

        bool IsFullRecoilCompressionsVisible { get; }

        bool IsGoodCompressionsVisible { get;}

        bool IsLongestPauseVisible { get; }

        /// <summary>
        /// A separate value: nothing in this contract ties it to how many of the flags above are
        /// true.
        /// </summary>
        int VisibleColumnCount { get; }
    }
}
