/*
 * Answers for survival to admission: after Unspecified at 0 come Yes, No and Unknown, then three
 * further dispositions numbered 4 to 6.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("79BDFDF8-88B7-4632-9C3C-9C9D4A42517E")]
    [ComVisible(true)]
    [Localizable(typeof(OutcomeSurvivedToAdmissionLocalizer))]
    public enum OutcomeSurvivedToAdmission
    {
        Unspecified = 0,
        Yes = 1,
        No = 2,
        Unknown = 3,
        TransportedToICU = 4,
        ExtendedCare = 5,
        NotRepEventOutcome = 6
    }
}
