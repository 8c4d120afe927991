/*
 * Finishes a CPR summary operation. It packs the statistics and case counts gathered by its base
 * class, along with the organization and database names from the repository session, into a
 * CPRSummaryReportData. It then hands that data to the case list for printing or preview,
 * according to PrintMode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportData;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
	internal sealed class PrintCPRSummaryViewModel : CPRSummaryCancellableOperationViewModelBase
	{
		public PrintCPRSummaryViewModel(IRootContext rootContext, CaseListViewModel caseListViewModel, IDatabaseRepositorySession repositorySession, IList<ICaseSummaryEntity> selectedCases, ICaseFilter caseFilter, int totalDatabaseCaseCount, ICPRSummaryCriteria criteria, PrintMode printMode)
			: base(rootContext, caseListViewModel, repositorySession, selectedCases, caseFilter, totalDatabaseCaseCount, criteria, printMode)
		{
		}

		protected override void OnIterationsFinished(Dispatcher dispatcher)
		{
			string organization = RepositorySession.ConfigurationAccessor.Settings.Organization;
			string databaseName = RepositorySession.DatabaseName;

			var reportData = new CPRSummaryReportData(ByReportStatistics, CaseFilter, Criteria, organization, databaseName, TotalDatabaseCaseCount, SelectedCaseCount, NeedsAssistanceCaseCount);

			// Dispatcher.Invoke runs the hand-off on the dispatcher's thread, so the case list
			// view model is updated there, and blocks the caller until SetSummaryReportData
			// returns.
			dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => CaseListViewModel.SetSummaryReportData(reportData, PrintMode)));
		}
	}
}
