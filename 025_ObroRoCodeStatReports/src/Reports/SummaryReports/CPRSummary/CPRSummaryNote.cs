/*
 * Builds the note text for a CPR summary from its selection criteria. For the match and
 * do-not-match filters, the note is a localized prefix followed by the localized names of the
 * flags set in StatisticsToEvaluate. The names are separated by commas and the list ends with a
 * period. Any other filter gives an empty label, and IsLabelVisible then reports false. The label
 * is computed once, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Reports.SummaryReports.CPRSummary
{
    internal class CPRSummaryNote
    {
        public CPRSummaryNote(ICPRSummaryCriteria cprSummaryCriteria)
        {
            Label = BuildNoteLabel(cprSummaryCriteria);
        }
        private static string BuildNoteLabel(ICPRSummaryCriteria cprSummaryCriteria)
        {
            var builder = new StringBuilder();
            CPRSummaryCaseFilter caseFilter = cprSummaryCriteria.CaseFilter;

            Boolean appendStTypeList = false;
            // Filter values other than the two listed add nothing, so the builder stays empty and
            // no statistics are listed.
            switch (caseFilter)
            {
                case CPRSummaryCaseFilter.MatchCriteria:
                    builder.Append(Resources.LocalizableStrings.CPRSummarSelectionCriteriaMeetNote);
                    appendStTypeList = true;
                    break;
                case CPRSummaryCaseFilter.DoNotMatchCriteria:
                    builder.Append(Resources.LocalizableStrings.CPRSummarSelectionCriteriaDontMeetNote);
                    appendStTypeList = true;
                    break;
            }
            if (appendStTypeList)
            {
                //append statistics types whose value provided were meet the selection criteria
                var allStatisticsTypes = Enum.GetValues(typeof (StatisticsToEvaluate));
                StatisticsToEvaluate statisticsToEvaluate = cprSummaryCriteria.StatisticsToEvaluate;
                Int32 allStatisticsTypesCount = allStatisticsTypes.Length;
                List<String> selectedStatisticsLocalisations = new List<String>(allStatisticsTypes.Length);
                // Each enum value is tested as a flag: it counts as selected when all its bits are
                // set in the criteria. Example: if A and B are selected, only the names of A and B
                // are collected, in enum order.
                for (Int32 statTypeIndex = 0; statTypeIndex < allStatisticsTypesCount; statTypeIndex++)
                {
                    var statTypeCurr = (StatisticsToEvaluate)allStatisticsTypes.GetValue(statTypeIndex);
                    // Unspecified is skipped because masking with zero would always match.
                    if (statTypeCurr != StatisticsToEvaluate.Unspecified && (statisticsToEvaluate & statTypeCurr) == statTypeCurr)
                    {
                        selectedStatisticsLocalisations.Add(statTypeCurr.ToLocalizedString());
                    }
                }

                Int32 noteStatTypeIndex = 0;
                // Each name is followed by ", " except the last, which is followed by ".". Two
                // names give "A, B.". An empty list leaves only the prefix, with no period.
                while (noteStatTypeIndex != selectedStatisticsLocalisations.Count)
                {
                    builder.Append(selectedStatisticsLocalisations[noteStatTypeIndex]);
                    builder.Append(noteStatTypeIndex < selectedStatisticsLocalisations.Count - 1 ? ", " : ".");

                    noteStatTypeIndex++;
                }
            }
            return builder.ToString();
        }
        public String Label { get; private set; }

        /// <summary>
        /// The note is visible only when the label contains non-whitespace text. That happens only
        /// for the two filters that write a prefix.
        /// </summary>
        public Boolean IsLabelVisible { get { return !String.IsNullOrWhiteSpace(Label); } }
    }
}
