/*
 * Survival and outcome labels shared by case report outcome sections, which
 * ICaseReportOutcomeSummaryEMSSubStrings extends. Unlike most case report strings, it does not
 * inherit CaptionLabel.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICaseReportOutcomeSubStringsBase
    {
        string SurvivalInfoLabel { get; }
        string AdmittedLabel { get; }
        string DischargeAliveLabel { get; }
        string AliveAtOnYear { get; }
        string DateOfDeathLabel { get; }
        string TimeOfDeathLabel { get; }
        string QualityOfLifeLabel { get; }
        string CPCLabel { get; }
        string OPCLabel { get; }
    }
}
