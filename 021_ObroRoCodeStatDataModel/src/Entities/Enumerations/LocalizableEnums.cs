using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Localization;
using System;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// Localizer for <see cref="OutcomePerformanceCategory"/>.
    /// </summary>
    public sealed class OutcomePerformanceCategoryLocalizer : Localizer<OutcomePerformanceCategory>
    {
        /// <summary>
        /// Converts the given <see cref="OutcomePerformanceCategory"/> value to its localized representation as a string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The localized representation as a string.</returns>
        public override string ToLocalizedString(OutcomePerformanceCategory value)
        {
            // Delegates to the extension, so both paths give the same text.
            return value.ToLocalizedString();
        }
    }

    /// <summary>
    /// This class provides the localized string for the <see cref="ObroRo.CodeStatDataModel.Entities.Enumerations.OutcomePerformanceCategory"/>
    /// </summary>
    public static class OutcomePerformanceCategoryExtension
    {
        /// <summary>
        /// Convert to the localized <see cref="string"/> value
        /// </summary>        
        public static string ToLocalizedString(this OutcomePerformanceCategory performanceCategory)
        {
            // Every enum member needs a case here. A new member or a cast integer reaches the
            // default and throws.
            switch (performanceCategory)
            {
                case OutcomePerformanceCategory.Unspecified:
                    return LocalizableStrings.PerformanceCategoryUnspecified;
                case OutcomePerformanceCategory.Category1:
                    return LocalizableStrings.PerformanceCategory1;
                case OutcomePerformanceCategory.Category2:
                    return LocalizableStrings.PerformanceCategory2;
                case OutcomePerformanceCategory.Category3:
                    return LocalizableStrings.PerformanceCategory3;
                case OutcomePerformanceCategory.Category4:
                    return LocalizableStrings.PerformanceCategory4;
                case OutcomePerformanceCategory.Category5:
                    return LocalizableStrings.PerformanceCategory5;
                default:
                    throw new ArgumentException("performanceCategory");
            }
        }
    }
}
