/*
 * Defines the categories passed with log calls, such as LogCategory.Diagnostic in DebugHelper, and
 * the Localizable attribute names LogCategoryLocalizer as the localizer for its values.
 */
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CSS.ToolBox
{
    /// <summary>
    /// Category an application event log entry is written under.
    /// </summary>
    [Localizable(typeof(LogCategoryLocalizer))]
    public enum LogCategory
    {
        Application,
        /// <summary>
        /// DebugHelper and TempFileManager write their diagnostic errors and warnings under this
        /// category.
        /// </summary>
        Diagnostic,
        Audit,
        CodeStatDataAccess,
        Controller,
        DataFlowAndValidation,
        Debug,
        Error,
        General,
        Info,
        None,
        NotApplicable,
        Other,
        ProgramLog,
        Sdk,
        Upload,
        UserError,
        UserInterface,
        UserRelevant
    }
}
