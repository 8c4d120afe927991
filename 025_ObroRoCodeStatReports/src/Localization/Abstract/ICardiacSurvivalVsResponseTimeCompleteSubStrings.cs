/*
 * Labels for the survival versus response time chart built from complete cases: the chart title,
 * axis titles, series names and comment text.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICardiacSurvivalVsResponseTimeCompleteSubStrings
    {
        string ChartLabel { get; }
        string XAxisLabel { get; }
        string YAxisLabel { get; }
        string CasesLabel { get; }
        string SurvivalLabel { get; }
        string CommentLabel { get; }
        string AsteriskLabel { get; }
    }
}
