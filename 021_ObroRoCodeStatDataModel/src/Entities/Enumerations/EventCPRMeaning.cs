/*
 * Meanings a CPR-related event can carry, with display text from EventCPRMeaningLocalizer; members
 * marked with StringAlias also carry an alternate string, such as "END ROSC" for EndROSC.
 */
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("8130B30B-8B1F-4DDB-B2DD-85344595A02E")]
    [ComVisible(true)]
    [Localizable(typeof(EventCPRMeaningLocalizer))]
    public enum EventCPRMeaning
    {
        None = 0,
        Disabled = 1,
        /// <summary>
        /// Values jump from 1 to 10 and from 15 to 19, so the numbers 2 to 9 and 16 to 18 name no
        /// member.
        /// </summary>
        [StringAlias("ROSC")]
        ROSC = 10,
        [StringAlias("END ROSC")]
        EndROSC = 11,
        [StringAlias("START")]
        Start = 12,
        [StringAlias("STOP")]
        Stop = 13,
        [StringAlias("PERIOD START")]
        CPRPeriodStart = 14,
        [StringAlias("PERIOD STOP")]
        CPRPeriodStop = 15,
        PowerOn = 19,
        [StringAlias("USIR")]
        InitialRhythm = 20,
        /// <summary>
        /// Shock and UserEnteredShock have no StringAlias, and neither do None, Disabled or
        /// PowerOn.
        /// </summary>
        Shock = 21,
        UserEnteredShock = 22,
        // CPR coaching annotations the case view (005) offers as quick annotations; they have no
        // alias and no display text of their own.
        CompressionsAdjustPadPosition = 23,
        ShockRemovePadsFromVictim = 24,
        ShockContinueCPRWhilePlacingPads = 25,
        CompressionsPushHarderFaster = 26,
        CompressionsPositionNotOptimal = 27,
        CompressionsRateOptimal = 28
    }
}
