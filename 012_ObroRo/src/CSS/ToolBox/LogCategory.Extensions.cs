/*
 * Maps each LogCategory value to its localized display text from LocalizableStrings.
 * LogCategoryLocalizer plugs into the generic Localizer base, so code holding only an object can
 * localize through ILocalizer. Both that path and direct callers end in the same ToLocalizedString
 * extension switch.
 */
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
        /// <summary>
        /// Delegates to the extension method below, so the localizer and direct calls return the
        /// same text.
        /// </summary>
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
            // Each case returns the LocalizableStrings property named after the category; for
            // example, Audit maps to LogCategoryAudit.
            switch (logCategory)
            {
                case LogCategory.Application:
                    return LocalizableStrings.LogCategoryApplication;
                case LogCategory.Diagnostic:
                    return LocalizableStrings.LogCategoryDiagnostic;
                case LogCategory.Audit:
                    return LocalizableStrings.LogCategoryAudit;
                case LogCategory.CodeStatDataAccess:
                    return LocalizableStrings.LogCategoryCodeStatDataAccess;
                case LogCategory.Controller:
                    return LocalizableStrings.LogCategoryController;
                case LogCategory.DataFlowAndValidation:
                    return LocalizableStrings.LogCategoryDataFlowAndValidation;
                case LogCategory.Debug:
                    return LocalizableStrings.LogCategoryDebug;
                case LogCategory.Error:
                    return LocalizableStrings.LogCategoryError;
                case LogCategory.General:
                    return LocalizableStrings.LogCategoryGeneral;
                case LogCategory.Info:
                    return LocalizableStrings.LogCategoryInfo;
                case LogCategory.None:
                    return LocalizableStrings.LogCategoryNone;
                case LogCategory.NotApplicable:
                    return LocalizableStrings.LogCategoryNotApplicable;
                case LogCategory.Other:
                    return LocalizableStrings.LogCategoryOther;
                case LogCategory.ProgramLog:
                    return LocalizableStrings.LogCategoryProgramLog;
                case LogCategory.Sdk:
                    return LocalizableStrings.LogCategorySdk;
                case LogCategory.Upload:
                    return LocalizableStrings.LogCategoryUpload;
                case LogCategory.UserError:
                    return LocalizableStrings.LogCategoryUserError;
                case LogCategory.UserInterface:
                    return LocalizableStrings.LogCategoryUserInterface;
                case LogCategory.UserRelevant:
                    return LocalizableStrings.LogCategoryUserRelevant;
                default:
                    // Any value without a case throws here, such as an integer cast to LogCategory
                    // that matches no member. A newly added enum member also throws until it gets
                    // its own case.
                    throw new ArgumentException(nameof(logCategory));
            }
        }
    }
}
