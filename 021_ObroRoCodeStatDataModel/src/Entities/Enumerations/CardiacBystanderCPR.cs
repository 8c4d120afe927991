/*
 * Records whether bystander CPR was given, with Unspecified as the zero default; the display text
 * comes from CardiacBystanderCPRLocalizer.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("D4215979-3F25-4A09-A71F-C85DEF6541CA")]
    [ComVisible(true)]
    [Localizable(typeof(CardiacBystanderCPRLocalizer))]
    public enum CardiacBystanderCPR
    {
        Unspecified = 0,
        Yes = 1,
        No = 2
    }
}
