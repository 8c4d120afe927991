/*
 * Labels for the incomplete cases in the survival versus response time report, with start, end and
 * outcome point columns and case ids.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICardiacSurvivalVsResponseTimeIncompleteSubStrings
    {
        string IncompleteCasesHeader { get; }
        string LegendLabel { get; }
        string StartPointLabel { get; }
        string EndPointLabel { get; }
        string OutcomePointLabel { get; }
        string PatientIdLabel { get; }
        string IncidentIdLabel { get; }
    }
}
