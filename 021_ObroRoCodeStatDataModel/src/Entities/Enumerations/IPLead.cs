/*
 * Invasive pressure leads; their numbers, 240 to 245 and 251, equal those of LeadId's
 * InvasivePressure members, so a lead keeps the same number in both.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("B9FC8BF6-A595-4A5A-A164-8F9BF5A1B168")]
    [ComVisible(true)]
    [Localizable(typeof(IPLeadLocalizer))]
    public enum IPLead
    {
        Unspecified = 0,
        IP1 = 251,
        IP2 = 245,
        Art = 244,
        PA = 243,
        CVP = 242,
        ICP = 241,
        LAP = 240
    }
}
