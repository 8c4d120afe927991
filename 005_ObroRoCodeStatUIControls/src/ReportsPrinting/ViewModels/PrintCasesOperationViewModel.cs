/*
 * Runs print or print preview over a sequence of case summaries as an iterative, cancelable popup
 * operation. For each case, the full case entity is obtained and passed to a
 * DeviceReportsPrintingManager. That manager feeds case, device, CPR view and preview-count data
 * back to the case list view model through the callbacks given at construction. The number of
 * device reports processed for each case is collected, and when the iterations end an information
 * message is shown if none were produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Abstract;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
	public sealed class PrintCasesOperationViewModel : IterativeCancelableOperationViewModel<ICaseSummaryEntity>
	{
		private readonly IDatabaseRepositorySession _repositorySession;
		/// <summary>
		/// Holds one entry per completed iteration, in iteration order; it is read only in
		/// OnIterationsFinished.
		/// </summary>
		private readonly List<int> _numberOfProcessedDeviceReportsList = new List<int>();
		private readonly PrintMode _printMode;
		private readonly DeviceReportsPrintingManager _deviceReportsPrintingManager;
		/// <summary>
		/// When set, this single entity is used for every iteration instead of loading each case
		/// from the database.
		/// </summary>
		private readonly ICaseEntity _loadedCaseEntity;

		public PrintCasesOperationViewModel(IRootContext rootContext, CaseListViewModel caseListViewModel, IPrintCaseReportSettingsHolder caseReportsSettingsHolder, PrintMode printMode, IDatabaseRepositorySession repositorySession, IEnumerable<ICaseSummaryEntity> caseSummaryEntities, ICaseEntity loadedCaseEntity = null)
			: base(rootContext, LocalizableReportsPrintingStrings.ReportsPopupCaption, caseSummaryEntities)
		{
			if(repositorySession == null)
				throw new ArgumentNullException("repositorySession");

			if(caseListViewModel == null)
				throw new ArgumentNullException("caseListViewModel");

			if(caseReportsSettingsHolder == null)
				throw new ArgumentNullException("caseReportsSettingsHolder");

			// Unknown is rejected because the mode is handed to the printing manager and chooses
			// the progress text format.
			if(printMode == PrintMode.Unknown)
				throw new ArgumentException("caseReportsSettings");

			_repositorySession = repositorySession;
			_printMode = printMode;
			_loadedCaseEntity = loadedCaseEntity;
			_deviceReportsPrintingManager = new DeviceReportsPrintingManager(caseReportsSettingsHolder, 
																			 _printMode, 
																			 caseListViewModel.SetCaseReportData,
																			 caseListViewModel.SetDeviceReportData,
																			 caseListViewModel.SetCPRViewReportData,
                                                                             caseListViewModel.SetNumberOfReportsToPreview);
		}

		protected override string FormatProgressString(int currentItem, int totalItems)
		{
			// Print uses the printing format, and any other mode uses the preview format. For
			// example, item 3 of 10 fills the chosen format with 3 and 10.
			return string.Format(_printMode == PrintMode.Print ? LocalizableCaseListStrings.PrintingCaseProgressFormatString : LocalizableCaseListStrings.PrintPreviewCaseProgressFormatString, currentItem, totalItems);
		}

		protected override void RunIteration(ICaseSummaryEntity target, Dispatcher dispatcher)
		{
			// A preloaded entity bypasses the load and ignores target; otherwise the case is
			// loaded read-only and without a lock.
			var caseEntity = _loadedCaseEntity ?? _repositorySession.CaseDataAccessor.LoadCase(target.CasePersistentId, EntityLoadMode.ReadOnlyWithoutLock);

			var numberOfProcessedDeviceReports = _deviceReportsPrintingManager.ProcessDeviceReports(dispatcher, caseEntity);
			_numberOfProcessedDeviceReportsList.Add(numberOfProcessedDeviceReports);
		}

		protected override void OnIterationsFinished(Dispatcher dispatcher)
		{
			// All returns true for an empty list, so the message also appears when no iteration
			// completed; one case with at least one report suppresses it.
			if(_numberOfProcessedDeviceReportsList.All(numberOfProcessedDeviceReports => numberOfProcessedDeviceReports == 0))
				OnStatusDisplay(LocalizableReportsPrintingStrings.NoReportsPrinted, MessageBoxImage.Information);
		}
	}
}
