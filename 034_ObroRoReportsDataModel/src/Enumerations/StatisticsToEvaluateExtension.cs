/*
 * Maps each StatisticsToEvaluate value to its display text for reports, using a single extension
 * method that picks one LocalizableStrings entry per value. The method keeps no state and every
 * call is independent, so any caller holding an enum value can turn it into a label.
 */
using System;
using ObroRo.ReportsDataModel.Resources;

namespace ObroRo.ReportsDataModel.Enumerations
{
    /// <summary>
    /// Localization Extensions for the <see cref="StatisticsToEvaluate"/> enumaration
    /// </summary>
    public static class StatisticsToEvaluateExtension
    {
        /// <summary>
        /// Uses the localizable strings file to translate the specified statistics value to a localized string.
        /// </summary>
        /// <param name="statisticsToEvaluate">The statistics to evaluate.</param>
        /// <returns>A string</returns>
        public static String ToLocalizedString(this StatisticsToEvaluate statisticsToEvaluate)
        {
            // Each case returns the resource entry whose name matches the enum member. A new enum
            // member therefore needs both a resource entry and a case here, or it falls through to
            // the default.
            switch (statisticsToEvaluate)
            {
                case StatisticsToEvaluate.CompressionRate:
                    return LocalizableStrings.CompressionRate;
                case StatisticsToEvaluate.CompressionsPerMinute:
                    return LocalizableStrings.CompressionsPerMinute;
                case StatisticsToEvaluate.CompressionsRatio:
                    return LocalizableStrings.CompressionsRatio;
                case StatisticsToEvaluate.CPRRatio:
                    return LocalizableStrings.CPRRatio;
                case StatisticsToEvaluate.PromptedCompressionsRatio:
                    return LocalizableStrings.PromptedCompressionsRatio;
                case StatisticsToEvaluate.PromptedCPRRatio:
                    return LocalizableStrings.PromptedCPRRatio;
                case StatisticsToEvaluate.VentilationRate:
                    return LocalizableStrings.VentilationRate;
                case StatisticsToEvaluate.VentilationsPerMinute:
                    return LocalizableStrings.VentilationsPerMinute;
                case StatisticsToEvaluate.CompressionDepth:
                    return LocalizableStrings.CompressionDepth;
                case StatisticsToEvaluate.ComressionDepthInTarget:
                    return LocalizableStrings.ComressionDepthInTarget;
                case StatisticsToEvaluate.GoodCompressions:
                    return LocalizableStrings.GoodCompressions;
                case StatisticsToEvaluate.CompressionsWithFullRecoil:
                    return LocalizableStrings.CompressionsWithFullRecoil;
                // A value with no case, including an integer cast to the enum that names no
                // member, throws ArgumentOutOfRangeException with the parameter name instead of
                // returning an empty or fallback label.
                default:
                    throw new ArgumentOutOfRangeException("statisticsToEvaluate");
            }
        }
    }
}
