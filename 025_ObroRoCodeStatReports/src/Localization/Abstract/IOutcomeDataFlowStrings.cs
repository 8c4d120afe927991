/*
 * Hospital and one-year outcome labels, inherited by both ICardiacArrestSubStrings and
 * ICardiacMIDataFlowSubStrings.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface IOutcomeDataFlowStrings
    {
        string ExpiredInHospitalLabel { get; }
        string DischargeAliveLabel { get; }
        string ExpiredWithinOneYearLabel { get; }
        string AliveAtOneYear { get; }
    }
}
