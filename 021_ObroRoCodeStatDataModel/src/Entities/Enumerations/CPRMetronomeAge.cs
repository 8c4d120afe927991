/*
 * Age setting of the CPR metronome, with Adult as 0 and Youth as 1, and display text from its
 * localizer.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("E32BA4BB-1F5F-4C9D-A5DF-000EFDCA176B")]
    [ComVisible(true)]
    [Localizable(typeof(CPRMetronomeAgeLocalizer))]
    public enum CPRMetronomeAge
    {
        Adult = 0,
        Youth = 1
    }
}
