using ObroRo.CSS.ToolBox.Localization;
using ObroRo.CodeStatDataModel.Resources;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{

    /// <summary>
    /// Localizer for the reasons for the backpad to be out of position.
    /// </summary>
    public sealed class BackPadOutOfPositionReasonLocalizer : Localizer<BackPadOutOfPositionReason>
    {
        public override string ToLocalizedString(BackPadOutOfPositionReason value)
        {
            // Delegates to the ToLocalizedString extension for BackPadOutOfPositionReason.
            return value.ToLocalizedString();
        }
    }
}
