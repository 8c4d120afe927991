/*
 * Checks case list logic that needs no database. StaticCaseFilterAdapter turns the selections of a
 * CaseFiltersViewModel into the ICaseFilter values and label that the case database receives, and
 * CaseSortDescriptor's comparer orders case summaries. The constructor registers the CodeStat
 * services and Dispose registers the defaults again, so tests sharing the collection don't keep
 * these services. Summaries are built from a one-row DataTable read through a data reader, in the
 * shape of a case database row. CardiacReports builds its dialog over a forwarding session that
 * answers the storage type and configuration accessor from a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseList;
using ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.Abstract;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// Case list filters and sorting (005 CaseList): the filter the case list hands to the case
    /// database, and the order of case summaries.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CaseListTests : IDisposable
    {
        public CaseListTests()
        {
            // Registration is application-wide; the collection attribute keeps these tests from
            // running alongside others that rely on the same services.
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
        }

        public void Dispose()
        {
            new DefaultServices().RegisterAll();
        }

        [Fact]
        public void SelectedFilters_GiveTheQueryOfTheCaseList()
        {
            var filters = new CaseFiltersViewModel(new PopupRootContextViewModel(), UIPropertyBag.CreateRootBag("CaseListTests"));
            // "Not reviewed" cases that contain a continuous complete report, searched for a name.
            filters.SelectedPrimaryFilter = filters.PrimaryFilters.Single(f => f.DisplayName == LocalizableCaseListStrings.CaseFilterPrimaryNotReviewed);
            filters.SelectedSecondaryFilter = filters.SecondaryFilters.Single(f => f.DisplayName == LocalizableCaseListStrings.CaseFilterSecondaryContinuousCompleteReport);
            // Leading and trailing spaces are trimmed, so the filter searches for Berg.
            filters.TextSearchCriteria = "  Berg ";

            ICaseFilter query = new StaticCaseFilterAdapter(filters);

            // Not reviewed is expressed as any status other than Completed.
            Assert.Equal(PrimaryFilterType.WithStatusOtherThanSpecified, query.PrimaryFilterType);
            Assert.Equal(CaseStatus.Completed, query.CaseStatus);
            Assert.Equal(SecondaryFilterType.ContainsReports, query.SecondaryFilterType);
            Assert.Equal(new[] { ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE }, query.ReportTypes.ToArray());
            Assert.Empty(query.EventTypes);
            Assert.Equal("Berg", query.TextSearchCriteria);
            // The label joins the primary name, the secondary name and the formatted search text
            // with the separator.
            Assert.Equal(string.Join(LocalizableCaseListStrings.CaseFilterAdapterFilterLabelFragmentSeparator,
                                     LocalizableCaseListStrings.CaseFilterPrimaryNotReviewed,
                                     LocalizableCaseListStrings.CaseFilterSecondaryContinuousCompleteReport,
                                     string.Format(LocalizableCaseListStrings.CaseFilterAdapterTextSearchCriteriaLabelFormatString, "Berg")),
                         query.Label);
        }

        [Fact]
        public void FiltersWithoutCriteria_QueryEveryCase()
        {
            var filters = new CaseFiltersViewModel(new PopupRootContextViewModel(), UIPropertyBag.CreateRootBag("CaseListTests"));
            // The first entries of both lists: all cases, secondary filter off; the most recent case.
            filters.SelectedPrimaryFilterIndex = 0;
            filters.SelectedSecondaryFilterIndex = 0;
            // all keeps the selection it was built with, even after the primary filter changes
            // below.
            ICaseFilter all = new StaticCaseFilterAdapter(filters);
            filters.SelectedPrimaryFilter = filters.PrimaryFilters.Single(f => f.DisplayName == LocalizableCaseListStrings.CaseFilterPrimaryMostRecent);
            ICaseFilter mostRecent = new StaticCaseFilterAdapter(filters);

            Assert.Equal(PrimaryFilterType.Undefined, all.PrimaryFilterType);
            Assert.Equal(SecondaryFilterType.Undefined, all.SecondaryFilterType);
            Assert.Equal(string.Empty, all.TextSearchCriteria);
            // The secondary filter that is off adds nothing to the label.
            Assert.Equal(LocalizableCaseListStrings.CaseFilterPrimaryAll, all.Label);
            Assert.Equal(PrimaryFilterType.RecentCases, mostRecent.PrimaryFilterType);
            // The most recent filter asks for one case.
            Assert.Equal(1, mostRecent.CaseCount);
        }

        [Fact]
        public void SortDescriptor_OrdersTheCaseSummaries()
        {
            // Ids 1 to 3; adler has no start time and is the only summary with attachments.
            ICaseSummaryEntity berg = Summary(1, "Berg", new DateTime(2020, 3, 1), hasAttachments: false);
            ICaseSummaryEntity adler = Summary(2, "Adler", null, hasAttachments: true);
            ICaseSummaryEntity cohen = Summary(3, "Cohen", new DateTime(2021, 5, 9), hasAttachments: false);
            var cases = new List<ICaseSummaryEntity> { berg, adler, cohen };

            // Ascending by last name.
            Assert.Equal(new[] { adler, berg, cohen }, Sorted(cases, new CaseSortDescriptor(CaseField.PatientLastName)));
            // A case without a start time counts as the earliest: last when the newest come first.
            Assert.Equal(new[] { cohen, berg, adler }, Sorted(cases, new CaseSortDescriptor(CaseField.AdjustedStartTime, true)));
            // Cases with attachments come first in ascending order.
            Assert.Same(adler, Sorted(cases, new CaseSortDescriptor(CaseField.HasAttachments)).First());
            // An undefined field is rejected when the descriptor is built, not when summaries are
            // compared.
            Assert.Throws<ArgumentOutOfRangeException>(() => new CaseSortDescriptor((CaseField)99));
        }

        [Fact]
        public void CardiacReportsDialogOpensInAHospitalDatabaseAfterAnEmsChoiceAndWithoutInterventions()
        {
            // One stored choice serves every database; this test's databases hold no intervention types.
            var settings = UIPropertyBag.CreateRootBag("CaseListTests.CardiacReports");
            var ems = CardiacReports(settings, CaseStorageType.EMS);
            Assert.Empty(ems.InterventionList);
            // The last outcome; hospital databases offer one outcome less ("Discharged from hospital").
            ems.SelectedSurvivedTo = ems.SurvivedToList.Last();

            var hospital = CardiacReports(settings, CaseStorageType.Hospital);

            // The hospital dialog is built from the settings in which the EMS dialog stored the
            // last outcome, which the hospital list lacks; it still opens, with no intervention
            // selected, since none exist.
            Assert.Equal(ems.SurvivedToList.Count - 1, hospital.SurvivedToList.Count);
            Assert.Null(hospital.SelectedIntervention);
        }

        private static CardiacReportsSettingsViewModel CardiacReports(UIPropertyBag settings, CaseStorageType storageType)
        {
            // The session answers the StorageType and ConfigurationAccessor getters from the
            // dictionary, with a configuration taken from a TestData session of the same storage
            // type.
            var session = Forwarding.Create<IDatabaseRepositorySession>(null, new Dictionary<string, object>
            {
                { "get_StorageType", storageType },
                { "get_ConfigurationAccessor", TestData.NewSession(storageType).ConfigurationAccessor },
            });
            // Both callbacks do nothing.
            return new CardiacReportsSettingsViewModel(settings, session, new PopupRootContextViewModel(), vm => { }, (vm, closed) => { });
        }

        private static ICaseSummaryEntity[] Sorted(IEnumerable<ICaseSummaryEntity> cases, CaseSortDescriptor descriptor)
        {
            // OrderBy is stable, so summaries the comparer counts as equal keep their list order.
            return cases.OrderBy(c => c, descriptor.CreateComparer()).ToArray();
        }

        /// <summary>
        /// A case summary as the case database lists it.
        /// </summary>
        private static ICaseSummaryEntity Summary(int id, string lastName, DateTime? start, bool hasAttachments)
        {
            // Columns are added in the order of the values in Rows.Add below, which fills them by
            // position.
            var table = new DataTable();
            table.Columns.Add("CaseID", typeof(int));
            foreach (var column in new[] { "PatientLastName", "PatientFirstName", "PatientMiddleName", "UserEnteredPatientID", "UserEnteredIncidentID", "DeviceID", "Notes" })
            {
                table.Columns.Add(column, typeof(string));
            }
            table.Columns.Add("CaseStatusID", typeof(int));
            table.Columns.Add("DeviceModelID", typeof(int));
            table.Columns.Add("CaseStartTime", typeof(DateTime));
            table.Columns.Add("LockingUserID", typeof(int));
            foreach (var column in new[] { "NeedsAssistance", "HasAttachments", "IsCPR", "HasAudio", "HasCPRReport" })
            {
                table.Columns.Add(column, typeof(bool));
            }
            // A null start becomes DBNull, giving a summary without a start time; LockingUserID is
            // DBNull too.
            table.Rows.Add(id, lastName, "Eva", null, "P-" + id, "I-" + id, "Unit 7", null,
                           (int)CaseStatus.New, (int)DeviceModel.LP15, (object)start ?? DBNull.Value, DBNull.Value,
                           false, hasAttachments, false, false, false);
            using (var reader = table.CreateDataReader())
            {
                // Read moves to the single row before CaseSummaryEntity reads its columns.
                reader.Read();
                return new CaseSummaryEntity(TestData.NewSession(CaseStorageType.CaseStorageFile), reader);
            }
        }
    }
}
