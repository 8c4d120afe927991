/*
 * Captures the filter choices of a CaseFiltersViewModel at construction time and exposes them as
 * fixed ICaseFilter values. The constructor copies the selected primary filter's type, status,
 * date and DPR-duration bounds and case count, and the secondary filter's type and report/event
 * type lists. It then builds a display label from the same inputs. BuildLabel joins the fragments
 * that EnumerateLabelFragments yields with a localized separator, and ToString and Label both
 * return that stored text. Later changes to the source view model do not reach an instance,
 * because every field is readonly and the lists are copied with ToList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    /// <summary>
    /// Wrapper class for a read-only snapshot of the query parameters from the CaseFiltersViewModel;
    /// used by the CaseListViewModel to allow temporary queries (e.g. displaying the report previews
    /// for all the rows, using a set of individual report-averaged values taken from all the cases
    /// in a given table based on the currently-active set of filters) without disturbing the
    /// permanently-selected CaseFiltersViewModel.
    /// </summary>
    public class StaticCaseFilterAdapter : ICaseFilter
    {
        private readonly PrimaryFilterType _primaryFilterType;
        private readonly SecondaryFilterType _secondaryFilterType;
        private readonly string _textSearchCriteria;
        private readonly CaseStatus _caseStatus;
        private readonly ComNullableDateTime _startedAfter;
        private readonly ComNullableDateTime _startedBefore;
        private readonly ComNullableTimeSpan _dprLongerThan;
        private readonly ComNullableTimeSpan _dprShorterThan;
        private readonly int _caseCount;

        /// <summary>
        /// Shared read-only empty list; when no secondary filter is selected, every instance's
        /// ReportTypes refers to this same instance rather than to null.
        /// </summary>
        private static readonly IList<ReportType> EmptyReportList = new List<ReportType>().AsReadOnly();
        private readonly IList<ReportType> _reportTypes = EmptyReportList;

        /// <summary>
        /// Same role as EmptyReportList, for EventTypes.
        /// </summary>
        private static readonly IList<EventType> EmptyEventList = new List<EventType>().AsReadOnly();
        private readonly IList<EventType> _eventTypes = EmptyEventList;

        private readonly string _label;

        public StaticCaseFilterAdapter(CaseFiltersViewModel caseFiltersViewModel)
        {
            // This will have names set up for localization if appropriate,
            // but it is more useful to us as a helper to set up our state.
            PrimaryFilterViewModel primaryFilter = caseFiltersViewModel.SelectedPrimaryFilter;
            // With no primary filter selected, these fields keep their default values: the first
            // enum member, default ComNullableDateTime/ComNullableTimeSpan structs, and a case
            // count of 0.
            if (primaryFilter != null)
            {
                _primaryFilterType = primaryFilter.FilterType;
                _caseStatus = primaryFilter.CaseStatus;
                // The view model's nullable start-date bounds are converted explicitly into the
                // COM-friendly nullable type the ICaseFilter interface exposes.
                _startedAfter = (ComNullableDateTime)primaryFilter.StartDateMin;
                _startedBefore = (ComNullableDateTime)primaryFilter.StartDateMax;
                _dprLongerThan = new ComNullableTimeSpan(primaryFilter.DprLongerThan);
                _dprShorterThan = new ComNullableTimeSpan(primaryFilter.DprShorterThan);
                _caseCount = primaryFilter.MostRecentCaseCount;
            }

            SecondaryFilterViewModel secondaryFilter = caseFiltersViewModel.SelectedSecondaryFilter;
            if (secondaryFilter != null)
            {
                _secondaryFilterType = secondaryFilter.FilterType;
                // ToList takes a separate copy, so edits to the secondary filter's collections
                // after this point do not change this snapshot.
                _reportTypes = secondaryFilter.ReportTypes.ToList();
                _eventTypes = secondaryFilter.EventTypes.ToList();
            }

            // Surrounding whitespace is removed here, so both the stored criteria and the label
            // fragment use the trimmed text; an all-blank search becomes empty and adds no label
            // fragment.
            _textSearchCriteria = caseFiltersViewModel.TextSearchCriteria.Trim();

            // The label is computed once from the view models, not from the copied fields, so it
            // uses their localized display names.
            _label = BuildLabel(primaryFilter, secondaryFilter, _textSearchCriteria);
        }

        /// <summary>
        /// A separator goes between fragments but not before the first; for example, a primary name
        /// "All Cases" plus text "smith" gives "All Cases", the separator, then the formatted text
        /// fragment. With no fragments, the result is an empty string.
        /// </summary>
        public static string BuildLabel(PrimaryFilterViewModel primaryFilter, SecondaryFilterViewModel secondaryFilter, string textSearchCriteria)
        {
            IEnumerable<string> fragments = EnumerateLabelFragments(primaryFilter, secondaryFilter, textSearchCriteria);
            StringBuilder label = new StringBuilder();
            foreach (string fragment in fragments)
            {
                if (label.Length > 0)
                {
                    label.Append(LocalizableCaseListStrings.CaseFilterAdapterFilterLabelFragmentSeparator);
                }

                label.Append(fragment);
            }

            return label.ToString();
        }

        /// <summary>
        /// Lazy iterator that yields up to three fragments in fixed order: primary, then secondary,
        /// then text search. Each is skipped when its source is null, empty or undefined.
        /// </summary>
        private static IEnumerable<string> EnumerateLabelFragments(PrimaryFilterViewModel primaryFilter, SecondaryFilterViewModel secondaryFilter, string textSearchCriteria)
        {
            if (primaryFilter != null && !string.IsNullOrEmpty(primaryFilter.DisplayName))
            {
                // Filters that allow a custom start-date range show both bounds in the label,
                // formatted through the localized format string; an unset bound becomes an empty
                // string.
                if (primaryFilter.CanSetCustomStartDateRange)
                {
                    yield return string.Format(LocalizableCaseListStrings.CaseFilterAdapterCustomDateRangeFilterLabelFormatString, primaryFilter.DisplayName, FormatDateForLabel(primaryFilter.StartDateMin), FormatDateForLabel(primaryFilter.StartDateMax));
                }
                else
                {
                    yield return primaryFilter.DisplayName;
                }
            }

            // A secondary filter of type Undefined adds nothing to the label even when it has a
            // display name.
            if (secondaryFilter != null && secondaryFilter.FilterType != SecondaryFilterType.Undefined && !string.IsNullOrEmpty(secondaryFilter.DisplayName))
            {
                yield return secondaryFilter.DisplayName;
            }

            if (!string.IsNullOrEmpty(textSearchCriteria))
            {
                yield return string.Format(LocalizableCaseListStrings.CaseFilterAdapterTextSearchCriteriaLabelFormatString, textSearchCriteria);
            }
        }

        /// <summary>
        /// Uses the "d" (short date) pattern of the current culture; null maps to an empty string
        /// so the format string still receives an argument.
        /// </summary>
        private static string FormatDateForLabel(DateTime? date)
        {
            if (date == null)
            {
                return string.Empty;
            }

            return date.Value.ToString("d");
        }

        public override string ToString()
        {
            return _label;
        }

        public PrimaryFilterType PrimaryFilterType { get { return _primaryFilterType; } }
        public SecondaryFilterType SecondaryFilterType { get { return _secondaryFilterType; } }
        public string TextSearchCriteria { get { return _textSearchCriteria; } }
        public CaseStatus CaseStatus { get { return _caseStatus; } }
        public ComNullableDateTime StartedAfter { get { return _startedAfter; } }
        public ComNullableDateTime StartedBefore { get { return _startedBefore; } }
        public ComNullableTimeSpan DprLongerThan { get { return _dprLongerThan; } }
        public ComNullableTimeSpan DprShorterThan { get { return _dprShorterThan; } }
        public IList<ReportType> ReportTypes { get { return _reportTypes; } }
        public IList<EventType> EventTypes { get { return _eventTypes; } }
        public int CaseCount { get { return _caseCount; } }
        public string Label { get { return _label; } }
    }
}
