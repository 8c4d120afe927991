/*
 * Two read-only sets of localized labels for the cardiac survival versus response time subreports,
 * one for cases with incomplete data and one for the complete-data chart. Each is filled entirely
 * in its constructor from resource strings and the report configuration, and nothing changes
 * afterwards. The report wraps each set in a one-element array and binds it as the "Strings" data
 * source of its subreport.
 */
namespace ObroRo.CodeStat.Reports.Localization
{
    using ObroRo.CodeStat.Reports.Localization.Abstract;
    using ObroRo.CodeStat.Reports.Resources;
    using ReportsDataModel.Enumerations;
    using ReportsDataModel.ReportDataConfig.Abstract;

    internal class CardiacSurvivalVsResponseTimeIncompleteSubStrings : ICardiacSurvivalVsResponseTimeIncompleteSubStrings
    {
        public CardiacSurvivalVsResponseTimeIncompleteSubStrings(ICardiacSurvivalVsResponseTimeSummaryConfiguration reportConfiguration)
        {
            IncompleteCasesHeader = LocalizableStrings.CasesWithIncompleteData;
            LegendLabel = LocalizableStrings.IncompleteLegend;
            // Both point labels are localized together with the configuration's storage type, so
            // the same point can read differently under another storage type.
            StartPointLabel = reportConfiguration.StartPoint.ToLocalizedString(reportConfiguration.StorageType);
            EndPointLabel = reportConfiguration.EndPoint.ToLocalizedString(reportConfiguration.StorageType);
            // The outcome label comes from the configured survival target and is localized without
            // a storage type.
            OutcomePointLabel = reportConfiguration.SurivedTo.ToLocalizedString();
            PatientIdLabel = LocalizableStrings.PatientId;
            IncidentIdLabel = LocalizableStrings.IncidentId;
        }

        public string IncompleteCasesHeader { get; private set; }

        public string LegendLabel { get; private set; }

        public string StartPointLabel { get; private set; }

        public string EndPointLabel { get; private set; }

        public string OutcomePointLabel { get; private set; }

        public string PatientIdLabel { get; private set; }

        public string IncidentIdLabel { get; private set; }
    }

    internal class CardiacSurvivalVsResponseTimeCompleteSubStrings : ICardiacSurvivalVsResponseTimeCompleteSubStrings
    {
        public CardiacSurvivalVsResponseTimeCompleteSubStrings(ICardiacSurvivalVsResponseTimeSummaryConfiguration reportConfiguration)
        {
            ChartLabel = reportConfiguration.SurivedTo.ToLocalizedString();
            // Example: if the start point localizes to "Call", the end point to "Arrival" and
            // Minutes to "min", the axis reads "Call to Arrival (min)". The word "to" and the
            // parentheses are fixed in the format string.
            XAxisLabel = string.Format("{0} to {1} ({2})", reportConfiguration.StartPoint.ToLocalizedString(reportConfiguration.StorageType),
                reportConfiguration.EndPoint.ToLocalizedString(reportConfiguration.StorageType), LocalizableStrings.Minutes);

            YAxisLabel = LocalizableStrings.SurvivalRateLabel;
            CasesLabel = LocalizableStrings.NumberOfCasesLabel;
            SurvivalLabel = LocalizableStrings.SurvivingNumberLabel;
            CommentLabel = LocalizableStrings.NoDataForTimeInterval;
            // A fixed marker that is not taken from the resources, so it is the same in every
            // culture.
            AsteriskLabel = "*";
        }

        public string ChartLabel { get; private set; }

        public string XAxisLabel { get; private set; }

        public string YAxisLabel { get; private set; }

        public string CasesLabel { get; private set; }

        public string SurvivalLabel { get; private set; }

        public string CommentLabel { get; private set; }

        public string AsteriskLabel { get; private set; }
    }
}
