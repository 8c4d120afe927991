/*
 * Enumerates patient gender values with fixed integer codes, exposed to COM and localized through
 * PatientGenderLocalizer.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("074BA656-0992-4FFC-BA4E-BD947982DAE0")]
    [ComVisible(true)]
    [Localizable(typeof(PatientGenderLocalizer))]
    public enum PatientGender
    {
        Unspecified = 0,
        Unknown = 1,
        Male = 2,
        Female = 3
    }
}
