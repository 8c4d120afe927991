using System;
using ObroRo.CSS.ToolBox.Localization;
using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox
{
    /// <summary>
    ///     Converts <see cref="LogCategory" /> values to localized strings.
    /// </summary>
    public sealed class LogCategoryLocalizer : Localizer<LogCategory>
    {
        public override string ToLocalizedString(LogCategory value)
        {
            return value.ToLocalizedString();
        }
    }

    /// <summary>
    /// Class that services to convert <see cref="LogCategory"/> values to localized strings.
    /// </summary>
    static public class LogCategoryExtensions
    {
        /// <summary>
        ///     Converts a <see cref="LogCategory"/> value to its localized string representation.
        /// </summary>
        /// <returns>Localized string value of a <see cref="LogCategory"/> value.</returns>
        public static string ToLocalizedString(this LogCategory logCategory)
        {
            // Every LogCategory member needs a case here, with a matching LocalizableStrings
            // entry.
            switch (logCategory)
            {
                case LogCategory.Application:
                    return LocalizableStrings.LogCategoryApplication;
                case LogCategory.Diagnostic:
                    return LocalizableStrings.LogCategoryDiagnostic;
                case LogCategory.Audit:
                    return LocalizableStrings.LogCategoryAudit;
                default:
                    // Any other value, including an undefined cast integer, throws instead of
                    // returning text.
                    throw new ArgumentException(nameof(logCategory));
            }
        }
    }
}
