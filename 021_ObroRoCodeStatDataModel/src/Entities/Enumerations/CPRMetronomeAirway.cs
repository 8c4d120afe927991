/*
 * Airway setting of the CPR metronome; the zero default is NoAirway, while Unknown is 2.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("849498F0-D7E7-4DE0-9E2F-783EBB5668B8")]
    [ComVisible(true)]
    [Localizable(typeof(CPRMetronomeAirwayLocalizer))]
    public enum CPRMetronomeAirway
    {
        NoAirway = 0,
        Airway = 1,
        Unknown = 2
    }
}
