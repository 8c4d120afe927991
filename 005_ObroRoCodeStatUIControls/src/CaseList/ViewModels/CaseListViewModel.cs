/*
 * Keeps the list of cases shown to the user in step with a database repository session and exposes
 * the commands that act on that list. Summaries are loaded with the current filter selection,
 * wrapped in CaseViewModel objects, sorted, and tracked together with the user's selection;
 * repository events about saves, unlocks, loads, deletions and new cases become single-case
 * reloads or removals instead of full refreshes. Cases is read and written both by UI code and by
 * background task lambdas, so every access goes through _caseListLocker. Refreshing and sorting
 * build a whole new collection in the background and swap it in on completion, carrying the
 * selection over by persistent id. Printing stores report data and a PrintMode, then sets one of
 * five Signal<bool> objects; when the consumer resets a signal, its handler clears that data and
 * throws if processing failed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Common.FeatureKey.Abstract;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.Common.Presentation.EventArgs;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using System.Windows.Input;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting;
using ObroRo.CodeStat.UI.CaseMerge.ViewModels;
using ObroRo.CodeStat.UI.ImportAssistant.Model;
using ReportData = ObroRo.ReportsDataModel.ReportData;
using ReportsDataModel = ObroRo.ReportsDataModel;
using System.Windows.Xps;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Reporting;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CodeStat.UI.Controls.CaseView.NewCaseCreation.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.NewCaseCreation;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ICaseEntity = ObroRo.CodeStatDataModel.Entities.Abstract.ICaseEntity;
using ICaseSummaryEntity = ObroRo.CodeStatDataModel.Entities.Abstract.ICaseSummaryEntity;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseList.ViewModels
{
	public partial class CaseListViewModel : ChildAsyncViewModel
	{
		/// <summary>
		/// Created from the database session in the constructor and used only as the loader for
		/// patient summary, case list, response summary and cardiac report data.
		/// </summary>
		private readonly IReportsDataRepositorySession _reportsRepositorySession;
		/// <summary>
		/// Guards _cases and its Selected collection for UI code and background task lambdas alike.
		/// Monitor locks are reentrant, so a handler that holds this lock can still call
		/// GetCaseById or the Cases getter, which lock it again on the same thread.
		/// </summary>
		private readonly object _caseListLocker = new Object();
		/// <summary>
		/// This field is not reordered in place: refresh and sort build a new
		/// CaseViewModelCollection and assign it through the Cases setter, which moves the change
		/// handlers across and disposes view models that were dropped.
		/// </summary>
		private CaseViewModelCollection _cases = new CaseViewModelCollection();
		/// <summary>
		/// Starts on AdjustedStartTime with the second argument true; a descriptor whose KeyField
		/// is CaseField.None makes SortCasesAsync return at once, so the list keeps the order it
		/// already has.
		/// </summary>
		private CaseSortDescriptor _caseSortDescriptor = new CaseSortDescriptor(CaseField.AdjustedStartTime, true);
		/// <summary>
		/// SetSummaryReportData sets this to 1; any other value arrives through
		/// SetNumberOfReportsToPreview.
		/// </summary>
		private int _numberOfReportsToPreview;
		/// <summary>
		/// Read once in InitializePrinting and gates the summary, response and cardiac print
		/// commands through CanPrintSummaryReport.
		/// </summary>
		private bool _isReportsSystemAllowed;
		/// <summary>
		/// Read once in InitializePrinting from the same feature trait as _isCprFeatureEnabled and
		/// only adds a condition to CanPrintCprSummaryReport.
		/// </summary>
		private bool _isCPRSummaryReportAllowed;
		/// <summary>
		/// Holds summary report data only while _printSummaryReportSignal is set; the reset handler
		/// puts it back to null.
		/// </summary>
		private ReportData.Abstract.ISummaryReportData _summaryReportData;
		private ReportData.Abstract.ICaseReportData _caseReportData;
		private ReportData.Abstract.IDeviceReportData _deviceReportData;
		private ReportData.Abstract.ICPRViewReportData _cprViewReportData;
		/// <summary>
		/// These five signals are created in the constructor before InitializePrinting attaches
		/// their reset handlers, so the handlers are never attached to a null field.
		/// </summary>
		private readonly Signal<bool> _printCurrentViewSignal;
		private readonly Signal<bool> _printSummaryReportSignal;
		private readonly Signal<bool> _printCaseReportSignal;
		private readonly Signal<bool> _printDeviceReportSignal;
		private readonly Signal<bool> _printCPRViewReportSignal;
		/// <summary>
		/// Set just before a signal is raised so that whoever reacts to the signal can read the
		/// mode together with the report data.
		/// </summary>
		private PrintMode _printMode;
		private DelegateCommand _printCaseReports;
		private DelegateCommand _printPatientSummaryCommand;
		private DelegateCommand _printCPRSummaryCommand;
		private DelegateCommand _printResponseSummaryCommand;
		private DelegateCommand _printCardiacSummaryReport;
		private DelegateCommand _printCaseListReport;
		private DelegateCommand _printEventLogCommand;
		private DelegateCommand _printScreenCommand;

		/// <summary>
		/// Parent bag for the per-feature sub-bags "CaseMerge", "CaseFilters" and the report
		/// settings popups, so each popup keeps its own remembered settings.
		/// </summary>
		private readonly UIPropertyBag _uiSettings;
		/// <summary>
		/// Fixed at construction; the feature key is not consulted again, so CanViewCaseCpr keeps
		/// the value seen when this view model was built.
		/// </summary>
		private readonly bool _isCprFeatureEnabled;
		private readonly UIPropertyBag _caseMergeUiSettings;
		private readonly IDatabaseRepositorySession _repositorySession;
		private readonly StatusViewModel _statusViewModel;
		private readonly CaseFiltersViewModel _filtersViewModel;
		private readonly CaseExportViewModel _caseExportViewModel;
		/// <summary>
		/// Fixed at construction in the same way and checked by CanImportCases.
		/// </summary>
		private readonly bool _isImportEnabled;
		private DelegateCommand _refreshCasesCommand;
		private DelegateCommand _deleteCasesCommand;
		private DelegateCommand _viewCaseCommentsCommand;
		private DelegateCommand _viewCaseAttachmentsCommand;
		private DelegateCommand _viewCaseReportsCommand;
		private DelegateCommand _viewCaseAllDetailsCommand;
		private DelegateCommand _viewCaseWaveformsCommand;
		private DelegateCommand _viewCprCommand;
		private DelegateCommand _viewDataEntryCommand;
		private DelegateCommand _mergeCasesCommand;
		private DelegateCommand _excludeCasesCommand;
		private DelegateCommand _selectAllCommand;
		private DelegateCommand _collapseDetailsForAllCasesCommand;
		private DelegateCommand _selectNewCasesFilterCommand;
		private DelegateCommand _selectNeedsAssistanceCasesFilterCommand;
		private DelegateCommand _importCasesCommand;
		private DelegateCommand _newCaseCreationCommand;
		/// <summary>
		/// Set by ShowCaseMergeView and cleared by ShowCaseMergeSignalReset, so it is non-null only
		/// while the merge dialog is pending or shown.
		/// </summary>
		private CaseMergeViewModel _caseMergeViewModel;
		private readonly Signal<DialogLauncherResult> _showCaseMergeSignal;
		private DelegateCommand<CaseViewModel> _showImportAssistantCommand;
		private DelegateCommand<CaseViewModel> _showUnlockAssistantCommand;
		/// <summary>
		/// Filter snapshot used by the last refresh. It stays null until the first refresh
		/// completes its background step, which keeps every summary and case list report disabled
		/// through CanGatherReportData.
		/// </summary>
		private ICaseFilter _appliedCaseFilter;

		/// <summary>
		/// Raised by InvokeViewCaseRequested with this view model's repository session, a
		/// persistent case id and the view mode to open.
		/// </summary>
		public event EventHandler<ViewCaseRequestedEventArgs> ViewCaseRequested;

		/// <summary>
		/// The constructor validates its arguments, subscribes to repository events, builds the
		/// child view models and signals, wires printing, and only then starts the first refresh,
		/// because RefreshCasesAsync reads FiltersViewModel and Cases.
		/// </summary>
		public CaseListViewModel(IRootContext rootContext, IDatabaseRepositorySession repositorySession,
		                         UIPropertyBag uiSettings)
			: base(rootContext)
		{
			// Both arguments are dereferenced immediately below, so a null is rejected here with
			// the parameter name instead of failing later inside a background task.
			if (repositorySession == null)
				throw new ArgumentNullException("repositorySession");
			if (uiSettings == null)
				throw new ArgumentNullException("uiSettings");

			_repositorySession = repositorySession;
			// One reports session is created per list view model and kept for its whole lifetime.
			_reportsRepositorySession = _repositorySession.CreateReportsDataRepositorySession();
			_uiSettings = uiSettings;
			// The merge dialog and the import assistant share this "CaseMerge" sub-bag.
			_caseMergeUiSettings = uiSettings.CreateSubBag("CaseMerge");
			// The chained lookup throws if any link in the configuration chain is null; nothing
			// here catches that, so construction fails in that case.
			_isCprFeatureEnabled = ApplicationWideServices.Lookup<IConfigurationService>()
			                                              .Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo
			                                              .IsEnabled(TraitTypeEnum.EnableCPRAddInFeature);
			_isImportEnabled = ApplicationWideServices.Lookup<IConfigurationService>()
			                                          .Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo
			                                          .IsEnabled(TraitTypeEnum.Import);

			// Each of these six subscriptions is undone in Dispose; keeping the two lists in step
			// prevents a disposed list from being called by the session.
			_repositorySession.CaseSaved += RepositorySession_OnCaseSaved;
			_repositorySession.CaseUnlocked += RepositorySession_OnCaseUnlocked;
			_repositorySession.CaseSaveFailed += RepositorySession_OnCaseSaveFailed;
			_repositorySession.CaseLoaded += RepositorySession_OnCaseLoaded;
			_repositorySession.CaseDeleted += RepositorySession_OnCaseDeleted;
			_repositorySession.NewCaseCreated += RepositorySession_OnNewCaseCreated;

			_statusViewModel = new StatusViewModel(_repositorySession);
			// SelectedFilterChanged on this child is the main trigger for RefreshCasesAsync.
			_filtersViewModel = new CaseFiltersViewModel(RootContext, _uiSettings.CreateSubBag("CaseFilters"));
			_filtersViewModel.SelectedFilterChanged += FiltersViewModelSelectedFilterChanged;
			// The export view model receives two delegates rather than values, so it always sees
			// the current selection. The count delegate reads Cases.Selected.Count directly, while
			// the entity delegate copies to an array under the lock so the caller gets a snapshot
			// that later list changes cannot alter.
			_caseExportViewModel = new CaseExportViewModel(RootContext,
			                                               () => Cases.Selected.Count,
			                                               () =>
			                                               {
			                                               	lock (_caseListLocker)
			                                               	{
			                                               		return Cases.Selected.Select(c => c.CaseSummaryEntity).ToArray();
			                                               	}
			                                               });

			// The reset handler disposes the merge view model and reports a failed launch.
			_showCaseMergeSignal = new Signal<DialogLauncherResult>();
			_showCaseMergeSignal.SignalReset += ShowCaseMergeSignalReset;

			// All five print signals must exist before InitializePrinting runs, because that
			// method attaches their reset handlers.
			_printSummaryReportSignal = new Signal<bool>();
			_printCaseReportSignal = new Signal<bool>();
			_printDeviceReportSignal = new Signal<bool>();
			_printCPRViewReportSignal = new Signal<bool>();
			_printCurrentViewSignal = new Signal<bool>();

			// Sets PrintMode to Preview and reads the report feature flags before any print
			// command can be evaluated.
			InitializePrinting();
			// The first load; if the filters view model does not yet report every filter as
			// selected, this does nothing and the list stays empty until a filter change arrives.
			RefreshCasesAsync();
		}

		/// <summary>
		/// Runs the cleanup only once and only for an explicit dispose; the finally block makes
		/// sure the base class is disposed even when a child's Dispose throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (IsDisposed)
				return;

			try
			{
				if (disposing)
				{
					// Detaches from the repository session first so no reload or removal can start
					// on a list that is being torn down.
					_repositorySession.CaseSaved -= RepositorySession_OnCaseSaved;
					_repositorySession.CaseUnlocked -= RepositorySession_OnCaseUnlocked;
					_repositorySession.CaseSaveFailed -= RepositorySession_OnCaseSaveFailed;
					_repositorySession.CaseLoaded -= RepositorySession_OnCaseLoaded;
					_repositorySession.CaseDeleted -= RepositorySession_OnCaseDeleted;
					_repositorySession.NewCaseCreated -= RepositorySession_OnNewCaseCreated;

					_statusViewModel.Dispose();

					_filtersViewModel.SelectedFilterChanged -= FiltersViewModelSelectedFilterChanged;
					_filtersViewModel.Dispose();

					_caseExportViewModel.Dispose();

					_showCaseMergeSignal.SignalReset -= ShowCaseMergeSignalReset;

					// Going through the setter detaches both collection handlers, disposes every
					// case view model (none is kept because the new value is null) and resets the
					// status counts to zero.
					Cases = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Linear search under the lock. SingleOrDefault returns null when no case has the id and
		/// throws if two view models share it, so the list must never hold a case twice.
		/// </summary>
		private CaseViewModel GetCaseById(int casePersistentId)
		{
			lock (_caseListLocker)
			{
				return Cases.SingleOrDefault(vm => vm.CaseSummaryEntity.CasePersistentId == casePersistentId);
			}
		}

		/// <summary>
		/// A failed save only closes that case's detailed view; the summary is not reloaded.
		/// </summary>
		private void RepositorySession_OnCaseSaveFailed(object sender, CaseSaveFailedEventArgs e)
		{
			CaseViewModel caseVM = GetCaseById(e.CasePersistentId);
			if (caseVM != null)
			{
				caseVM.IsDetailedViewSelected = false;
			}
		}

		/// <summary>
		/// Saves and loads pass the new revision so an open details view can be updated; an unlock
		/// passes null because there is no new revision for the details.
		/// </summary>
		private void RepositorySession_OnCaseSaved(object sender, CaseSavedEventArgs e)
		{
			UpdateCaseDetails(e.CasePersistentId, e.CaseRevision);
		}

		private void RepositorySession_OnCaseUnlocked(object sender, CaseUnlockedEventArgs e)
		{
			UpdateCaseDetails(e.CasePersistentId, null);
		}

		private void RepositorySession_OnCaseLoaded(object sender, CaseLoadedEventArgs e)
		{
			UpdateCaseDetails(e.CasePersistentId, e.CaseRevision);
		}

		/// <summary>
		/// Starts the background summary reload and then updates the details view right away with
		/// the revision, without waiting for the reload. A null revision or a case without an open
		/// details view only gets the summary reload.
		/// </summary>
		private void UpdateCaseDetails(int casePersistentId, byte[] newRevision)
		{
			ReloadCaseSummaryAsync(casePersistentId, false);
			CaseViewModel caseVM = GetCaseById(casePersistentId);
			if (caseVM != null && caseVM.DetailsViewModel != null && newRevision != null)
			{
				caseVM.DetailsViewModel.Update(newRevision);
			}
		}

		/// <summary>
		/// Removal happens under the lock so a concurrent refresh or sort cannot be building its
		/// copy from this collection at the same moment.
		/// </summary>
		private void RepositorySession_OnCaseDeleted(object sender, CaseDeletedEventArgs e)
		{
			lock (_caseListLocker)
			{
				CaseViewModel caseVM = GetCaseById(e.CasePersistentId);
				if (caseVM != null)
				{
					Cases.Remove(caseVM);
				}
			}
		}

		/// <summary>
		/// Passing true lets the reload insert the case, since a new case is not yet in the list.
		/// </summary>
		private void RepositorySession_OnNewCaseCreated(object sender, CodeStatDataAccess.NewCaseCreatedEventArgs e)
		{
			ReloadCaseSummaryAsync(e.CasePersistentId, true);
		}

		/// <summary>
		/// The background step loads one summary; the completion step, under the lock, removes the
		/// case if it no longer exists, swaps the summary into an existing view model, or, when
		/// addIfNotExists is true, adds a new view model, re-sorts and selects it. If the case is
		/// absent and addIfNotExists is false, the loaded summary is dropped.
		/// </summary>
		public void ReloadCaseSummaryAsync(int casePersistentId, bool addIfNotExists)
		{
			AsyncTaskManager.RunAsyncTask(
				() =>
				{
					// Both branches return the same anonymous type, so the completion step can
					// tell a deleted case from a loaded one without another try block.
					try
					{
						return new {Deleted = false, Summary = _repositorySession.LoadCaseSummary(casePersistentId)};
					}
					catch (EntityDoesNotExistException)
					{
						// Only a missing entity is turned into a deletion; any other exception
						// from LoadCaseSummary is not caught here.
						return new {Deleted = true, Summary = (ICaseSummaryEntity) null};
					}
				},
				result =>
				{
					lock (_caseListLocker)
					{
						CaseViewModel caseVM = GetCaseById(casePersistentId);
						if (result.Deleted)
						{
							if (caseVM != null)
							{
								Cases.Remove(caseVM);
							}
						}
						else if (caseVM != null)
						{
							// The existing view model is kept and only its summary replaced, so
							// its selection and details state survive the reload.
							caseVM.CaseSummaryEntity = result.Summary;
						}
						else if (addIfNotExists)
						{
							// The new case is added without checking it against
							// _appliedCaseFilter.
							CaseViewModel newCaseVM = new CaseViewModel(RootContext, _repositorySession, result.Summary);
							Cases.Add(newCaseVM);
							// The sort runs later as its own task and copies the selection by
							// persistent id; the selection below is set while this lock is still
							// held, so a sort task on another thread cannot read the selection
							// before it is set.
							SortCasesAsync();
							Cases.Selected.Replace(EnumerableExtensions.ToSingleElementEnumerable(newCaseVM));
						}
					}
				},
				null, true, false);
		}

		/// <summary>
		/// Returns at once while not every filter is selected. Otherwise the background step builds
		/// a fresh collection from the repository and the completion step swaps it in, clears the
		/// excluded count and starts a sort.
		/// </summary>
		private void RefreshCasesAsync()
		{
			if (!FiltersViewModel.AreAllFiltersSelected)
				return;

			// The operation blocks the UI with a progress popup titled by the two localized
			// strings and cannot be cancelled.
			var refreshOperation = new NonCancellableBlockingOperationViewModel<CaseViewModelCollection>(
				RootContext,
				LocalizableCaseListStrings.RefreshingCasesOperationTitle,
				LocalizableCaseListStrings.RefreshingCasesOperationFailedTitle,
				dispatcher =>
				{
					lock (_caseListLocker)
					{
						// The filter is captured here, at refresh time, so later reports use the
						// same filter that produced the visible list even if the user changes the
						// filter afterwards.
						_appliedCaseFilter = new StaticCaseFilterAdapter(FiltersViewModel);
						var caseSummaries = _repositorySession.ListCases(_appliedCaseFilter);
						IEnumerable<CaseViewModel> caseViewModels =
							caseSummaries.Select(summary => new CaseViewModel(RootContext, _repositorySession, summary));
						// AllowMultiDetailed is copied so a refresh does not change how many cases
						// may show details at once.
						var newCases = new CaseViewModelCollection(caseViewModels) {AllowMultiDetailed = Cases.AllowMultiDetailed};
						// Selection is carried over by persistent id, not by reference, because
						// every view model here is new. Example: ids 7 and 12 selected, and the
						// refresh returns 12 and 30, so only 12 stays selected.
						newCases.SelectCasesById(Cases.Selected.Select(c => c.CaseSummaryEntity.CasePersistentId));
						return newCases;
					}
				},
				result =>
				{
					// The old view models are disposed by the setter, because none of them is
					// contained in the freshly built collection.
					Cases = result;
					// A refresh reloads every case the filter matches, including ones the user
					// excluded, so the excluded count starts again at zero.
					StatusViewModel.ExcludedCaseCount = 0;
					SortCasesAsync();
				});
			refreshOperation.StartOperation();
		}

		/// <summary>
		/// Sorts by building a reordered copy that holds the same view model instances; the setter
		/// therefore disposes none of them, and only the order and selection ties are rebuilt.
		/// </summary>
		private void SortCasesAsync()
		{
			if (_caseSortDescriptor.KeyField == CaseField.None)
				return;

			AsyncTaskManager.RunAsyncTask(
				() =>
				{
					lock (_caseListLocker)
					{
						var sortedCases =
							new CaseViewModelCollection(Cases.OrderBy(caseVM => caseVM.CaseSummaryEntity,
							                                          _caseSortDescriptor.CreateComparer()))
							{AllowMultiDetailed = Cases.AllowMultiDetailed};
						sortedCases.SelectCasesById(Cases.Selected.Select(c => c.CaseSummaryEntity.CasePersistentId));
						return sortedCases;
					}
				},
				result => { Cases = result; },
				null, true, false);
		}

		/// <summary>
		/// Single throws unless exactly one case is selected; every caller is guarded by a Can*
		/// check that requires a count of 1.
		/// </summary>
		private CaseViewModel GetSingleSelectedCase()
		{
			lock (_caseListLocker)
			{
				return Cases.Selected.Single();
			}
		}

		private void FiltersViewModelSelectedFilterChanged(object sender, EventArgs e)
		{
			RefreshCasesAsync();
		}

		/// <summary>
		/// Asks for confirmation, using the singular message for one case and the formatted plural
		/// message otherwise, then hands a snapshot of the selection to a delete operation. The
		/// list itself is not edited here; entries leave it through RepositorySession_OnCaseDeleted
		/// or a refresh.
		/// </summary>
		private void DeleteSelectedCasesAsync()
		{
			// Each action repeats its Can* check and throws InvalidOperationException if called
			// while disabled, so direct calls cannot bypass the conditions the command enforces.
			if (!CanDeleteCases())
				throw new InvalidOperationException();

			CaseViewModel[] selectedCases = Cases.Selected.ToArray();
			string message = selectedCases.Length == 1
			                 	? LocalizableCaseListStrings.RequestDeleteSingleCase
			                 	: string.Format(LocalizableCaseListStrings.RequestDeleteMultipleCasesFormatString,
			                 	                selectedCases.Length);
			// Any answer other than Yes, including closing the box, cancels without deleting
			// anything.
			MessageBoxResult answer = OnRequestDisplay(message, MessageBoxButton.YesNo, MessageBoxImage.Question);
			if (answer != MessageBoxResult.Yes)
				return;

			DeleteCasesOperationViewModel deleteOperation;
			lock (_caseListLocker)
			{
				deleteOperation = new DeleteCasesOperationViewModel(RootContext, _repositorySession, selectedCases);
			}
			deleteOperation.StartOperation();
		}

		/// <summary>
		/// Silently does nothing unless exactly one case is selected; the appearance value only
		/// chooses which panes open.
		/// </summary>
		private void ViewSelectedCaseDetails(CaseDetailsAppearance details)
		{
			lock (_caseListLocker)
			{
				if (Cases.Selected.Count == 1)
				{
					Cases.Selected[0].ShowDetails(details);
				}
			}
		}

		private void ViewSelectedCaseWaveforms()
		{
			if (!CanViewCaseWaveforms())
				throw new InvalidOperationException();

			ViewSelectedCase(CaseViewMode.Waveforms);
		}

		private void ViewSelectedCaseCpr()
		{
			if (!CanViewCaseCpr())
				throw new InvalidOperationException();

			ViewSelectedCase(CaseViewMode.CPR);
		}

		private void ViewSelectedCaseDataEntry()
		{
			if (!CanViewDataEntry())
				throw new InvalidOperationException();

			ViewSelectedCase(CaseViewMode.DataEntry);
		}

		/// <summary>
		/// Does not open the case itself; it raises ViewCaseRequested and leaves the navigation to
		/// the subscriber.
		/// </summary>
		private void ViewSelectedCase(CaseViewMode viewMode)
		{
			CaseViewModel selectedCase = GetSingleSelectedCase();
			InvokeViewCaseRequested(selectedCase.CaseSummaryEntity.CasePersistentId, viewMode);
		}

		/// <summary>
		/// Shows the new-case popup; both outcomes remove it, and acceptance also asks for the new
		/// case in data entry mode. The list learns of the case through the NewCaseCreated event,
		/// whose handler reloads and adds it.
		/// </summary>
		private void CreateNewCase()
		{
			NewCaseCreationViewModel newCaseVM = new NewCaseCreationViewModel(_repositorySession);
			newCaseVM.Canceled += (s, e) => RootContext.RemoveBlockingPopupViewModel(newCaseVM);
			newCaseVM.Accepted += (s, e) =>
			{
				RootContext.RemoveBlockingPopupViewModel(newCaseVM);
				InvokeViewCaseRequested(e.CasePersistentId, CaseViewMode.DataEntry);
			};
			RootContext.EnqueueBlockingPopupViewModel(newCaseVM);
		}

		/// <summary>
		/// Loads both selected cases writable and locked, in the background, and then shows the
		/// merge dialog on the UI thread. The top case is the one that comes first in the list, not
		/// the one selected first: with selections at index 5 and then index 2, the case at index 2
		/// becomes the top case.
		/// </summary>
		private void MergeSelectedCases()
		{
			if (!CanMergeCases())
				throw new InvalidOperationException();

			IList<CaseViewModel> selectedCases;
			lock (_caseListLocker)
			{
				selectedCases = Cases.Selected.ToArray();
			}
			// The selection may change between CanMergeCases and the snapshot above, so the count
			// is checked again on the copy.
			if (selectedCases.Count != 2)
				throw new InvalidOperationException();

			int firstIndex = Cases.IndexOf(selectedCases[0]);
			int secondIndex = Cases.IndexOf(selectedCases[1]);
			CaseViewModel topCaseVM = firstIndex < secondIndex ? selectedCases[0] : selectedCases[1];
			CaseViewModel bottomCaseVM = firstIndex < secondIndex ? selectedCases[1] : selectedCases[0];
			// Captured on the calling thread so the completion step can marshal ShowCaseMergeView
			// back to that thread's dispatcher.
			Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

			var loadOperation = new NonCancellableBlockingOperationViewModel<CaseMergeViewModel>(
				RootContext,
				LocalizableCaseListStrings.LoadingCasesForMergeOperationTitle,
				LocalizableCaseListStrings.LoadingCasesForMergeOperationFailedTitle,
				taskDispatcher =>
				{
					// The nested try blocks fix ownership: if loading the bottom case fails, the
					// top case is disposed; if building the merge view model fails, the bottom
					// case is disposed and the rethrow reaches the outer catch, which disposes the
					// top case too.
					ICaseEntity topCase = topCaseVM.CaseSummaryEntity.RepositorySession.CaseDataAccessor.LoadCase(
						topCaseVM.CaseSummaryEntity.CasePersistentId, EntityLoadMode.WritableWithLock);
					try
					{
						ICaseEntity bottomCase = bottomCaseVM.CaseSummaryEntity.RepositorySession.CaseDataAccessor.LoadCase(
							bottomCaseVM.CaseSummaryEntity.CasePersistentId, EntityLoadMode.WritableWithLock);
						try
						{
							var mergeVM = new CaseMergeViewModel(RootContext, _repositorySession, topCase, bottomCase,
							                                     LocalizableCaseListStrings.CaseMergeTopCaseTitle,
							                                     LocalizableCaseListStrings.CaseMergeBottomCaseTitle,
							                                     _caseMergeUiSettings);
							// On success both entities belong to the merge view model; its
							// Disposed event releases them, and the finally disposes the bottom
							// case even when disposing the top case throws.
							mergeVM.Disposed += (s, e) =>
							{
								try
								{
									topCase.Dispose();
								}
								finally
								{
									bottomCase.Dispose();
								}
							};
							return mergeVM;
						}
						catch
						{
							bottomCase.Dispose();
							throw;
						}
					}
					catch
					{
						topCase.Dispose();
						throw;
					}
				},
				vm => dispatcher.BeginInvoke(new Action(() => ShowCaseMergeView(vm))));
			loadOperation.StartOperation();
		}

		/// <summary>
		/// The property is set before the signal so that anything reacting to the signal already
		/// finds the merge view model.
		/// </summary>
		private void ShowCaseMergeView(CaseMergeViewModel mergeVM)
		{
			CaseMergeViewModel = mergeVM;
			ShowCaseMergeSignal.Set();
		}

		/// <summary>
		/// If a merge is still running when the dialog closes, disposal is deferred until
		/// IsMergeInProgress turns false; otherwise the view model is disposed now. The property is
		/// cleared either way, and a failed launch is reported only after this cleanup.
		/// </summary>
		private void ShowCaseMergeSignalReset(object sender, SignalResetEventArgs<DialogLauncherResult> e)
		{
			CaseMergeViewModel vm = CaseMergeViewModel;
			if (vm != null)
			{
				EventHandlerExtensions.RegisterPropertyChangedHandler(
					vm,
					ReflectionHelper.GetPropertyName(vm, x => x.IsMergeInProgress),
					() =>
					{
						if (!vm.IsMergeInProgress)
						{
							vm.Dispose();
						}
					});
				if (!vm.IsMergeInProgress)
				{
					vm.Dispose();
				}
				CaseMergeViewModel = null;
			}

			if (!DialogLauncherResultExtensions.IsSucceeded(e.ProcessingResult))
			{
				throw new ResuscitationSuiteException(NonLocalizableCaseListStrings.UnableToShowCaseMergeView);
			}
		}

		/// <summary>
		/// The ref call can replace a null targetCase with the single selected case, so the launch
		/// below always uses a resolved case.
		/// </summary>
		private void ShowImportAssistant(CaseViewModel targetCase)
		{
			if (!CanShowImportAssistant(ref targetCase))
				throw new InvalidOperationException();

			// LaunchImportAssistant runs inside a non-cancellable blocking operation that has no
			// completion action.
			var launchOperation = new NonCancellableBlockingOperationViewModel(
				RootContext,
				LocalizableCaseListStrings.LoadingCasesForImportAssistantTitle,
				LocalizableCaseListStrings.LoadingCasesForImportAssistantFailedTitle,
				(Dispatcher dispatcher) =>
				ImportAssistantLauncher.LaunchImportAssistant(RootContext, dispatcher, _repositorySession,
				                                              targetCase.CaseSummaryEntity.CasePersistentId,
				                                              _caseMergeUiSettings),
				(Action) null);
			launchOperation.StartOperation();
		}

		/// <summary>
		/// The assistant gets its own popup root context so its own popups stay inside that
		/// container. Closing it removes the container and reloads the case summary so the list
		/// shows the new lock state.
		/// </summary>
		private void ShowUnlockAssistant(CaseViewModel targetCase)
		{
			if (!CanShowUnlockAssistant(ref targetCase))
				throw new InvalidOperationException();

			var popupRootContainer = new PopupRootContextViewModel();
			CaseUnlockAssistantViewModel unlockAssistantVm = new CaseUnlockAssistantViewModel(popupRootContainer,
			                                                                                  _repositorySession,
			                                                                                  targetCase.CaseSummaryEntity);
			popupRootContainer.PopupViewModel = unlockAssistantVm;
			unlockAssistantVm.CloseRequested += (s, e) =>
			{
				RootContext.RemoveBlockingPopupViewModel(popupRootContainer);
				ReloadCaseSummaryAsync(targetCase.CaseSummaryEntity.CasePersistentId, false);
			};
			RootContext.EnqueueBlockingPopupViewModel(popupRootContainer);
		}

		/// <summary>
		/// Removes the selected cases from this list only, not from the database, and counts each
		/// one. Example: excluding three cases adds 3 to ExcludedCaseCount; the next refresh brings
		/// them back and resets the count.
		/// </summary>
		private void ExcludeSelectedCases()
		{
			if (!CanExcludeCases())
				throw new InvalidOperationException();

			lock (_caseListLocker)
			{
				CaseViewModel[] selectedCases = Cases.Selected.ToArray();
				// The selection is cleared before the cases are removed, so the removal loop never
				// meets a case that is still selected.
				Cases.Selected.Clear();
				foreach (CaseViewModel caseVM in selectedCases)
				{
					Cases.Remove(caseVM);
					StatusViewModel.ExcludedCaseCount += 1;
				}
			}
		}

		/// <summary>
		/// CanSelectAll is false when every case is already selected, including an empty list,
		/// where 0 equals 0.
		/// </summary>
		private void SelectAll()
		{
			if (!CanSelectAll())
				throw new InvalidOperationException();

			lock (_caseListLocker)
			{
				Cases.Selected.Replace(Cases);
			}
		}

		/// <summary>
		/// The loop runs under the lock so a refresh or sort cannot swap the collection between
		/// reading DetailedViewCases and collapsing them.
		/// </summary>
		private void CollapseDetailsForAllCases()
		{
			if (!CanCollapseDetailsForAllCases())
				throw new InvalidOperationException();

			lock (_caseListLocker)
			{
				var detailedCases = Cases.DetailedViewCases;
				foreach (CaseViewModel caseVM in detailedCases)
				{
					caseVM.IsDetailedViewSelected = false;
				}
			}
		}

		/// <summary>
		/// Shortcut that switches the filters to new-status cases with no secondary filter.
		/// </summary>
		private void SelectNewCasesFilter()
		{
			if (!CanSelectNewCasesFilter())
				throw new InvalidOperationException();

			SelectPrimaryFilterAndRefresh(f => f.FilterType == PrimaryFilterType.ByStatus && f.CaseStatus == CaseStatus.New);
		}

		private void SelectNeedsAssistanceCasesFilter()
		{
			if (!CanSelectNeedsAssistanceCasesFilter())
				throw new InvalidOperationException();

			SelectPrimaryFilterAndRefresh(f => f.FilterType == PrimaryFilterType.NeedsAssistance);
		}

		/// <summary>
		/// Exactly one primary filter must match the predicate and exactly one secondary filter
		/// must be Undefined, otherwise Single throws. If setting either filter reports a change,
		/// the refresh is left to the filter-change notification; if nothing changed, the list is
		/// refreshed directly so the command still reloads.
		/// </summary>
		private void SelectPrimaryFilterAndRefresh(Func<PrimaryFilterViewModel, bool> predicate)
		{
			PrimaryFilterViewModel primaryFilter = FiltersViewModel.PrimaryFilters.Where(filter => predicate(filter)).Single();
			SecondaryFilterViewModel secondaryFilter =
				FiltersViewModel.SecondaryFilters.Where(filter => filter.FilterType == SecondaryFilterType.Undefined).Single();

			bool primaryChanged = FiltersViewModel.SetSelectedPrimaryFilter(primaryFilter, false);
			bool secondaryChanged = FiltersViewModel.SetSelectedSecondaryFilter(secondaryFilter, false);
			if (primaryChanged || secondaryChanged)
			{
				FiltersViewModel.InvokeSelectedFilterChanged();
				return;
			}
			RefreshCasesAsync();
		}

		/// <summary>
		/// Asks the view for files through an event; a null result means the dialog was cancelled.
		/// Each chosen path becomes a FileInfo for the import operation.
		/// </summary>
		private void ImportCasesAsync()
		{
			if (!CanImportCases())
				throw new InvalidOperationException();

			var filesRequest = new MultipleFilesForOpenRequestedEventArgs(LocalizableCaseListStrings.ImportCasesOpenFileFilter, true);
			OnMultipleFilesForOpenRequested(filesRequest);
			if (filesRequest.Result == null)
				return;

			List<FileInfo> files = filesRequest.Result.Select(fileName => new FileInfo(fileName)).ToList();
			var importOperation = new ImportCasesOperationViewModel(RootContext, _repositorySession, files);
			importOperation.StartOperation();
		}

		/// <summary>
		/// The handler is copied to a local before the null check so an unsubscribe between the
		/// check and the call cannot leave a null delegate to invoke.
		/// </summary>
		private void InvokeViewCaseRequested(int caseId, CaseViewMode mode)
		{
			EventHandler<ViewCaseRequestedEventArgs> handler = ViewCaseRequested;
			if (handler != null)
			{
				handler(this, new ViewCaseRequestedEventArgs(_repositorySession, caseId, mode));
			}
		}

		/// <summary>
		/// Each command is created once on first access and cached; the action runs through
		/// HandleExceptions and CanRefreshCases decides whether it is enabled.
		/// </summary>
		public ICommand RefreshCasesCommand
		{
			get
			{
				return _refreshCasesCommand ??
				       (_refreshCasesCommand =
				        new DelegateCommand(() => HandleExceptions(RefreshCasesAsync), CanRefreshCases));
			}
		}

		/// <summary>
		/// Unlike the other commands, refresh stays available while async tasks are running and
		/// only a blocking popup disables it.
		/// </summary>
		private bool CanRefreshCases()
		{
			return !RootContext.HasBlockingPopup;
		}

		public ICommand DeleteCasesCommand
		{
			get
			{
				return _deleteCasesCommand ??
				       (_deleteCasesCommand =
				        new DelegateCommand(() => HandleExceptions(DeleteSelectedCasesAsync), CanDeleteCases));
			}
		}

		/// <summary>
		/// Deleting also requires a writable repository and at least one selected case.
		/// </summary>
		private bool CanDeleteCases()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && !IsReadOnlyMode &&
			       Cases.Selected.Count > 0;
		}

		public ICommand ViewCaseCommentsCommand
		{
			get
			{
				return _viewCaseCommentsCommand ??
				       (_viewCaseCommentsCommand =
				        new DelegateCommand(
				        	() => HandleExceptions(() => ViewSelectedCaseDetails(CaseDetailsAppearance.ShowDetailsWithExpandedCommentsPane)),
				        	CanViewCaseComments));
			}
		}

		private bool CanViewCaseComments()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && Cases.Selected.Count == 1;
		}

		public ICommand ViewCaseAttachmentsCommand
		{
			get
			{
				return _viewCaseAttachmentsCommand ??
				       (_viewCaseAttachmentsCommand =
				        new DelegateCommand(
				        	() => HandleExceptions(() => ViewSelectedCaseDetails(CaseDetailsAppearance.ShowDetailsWithExpandedAttachmentsPane)),
				        	CanViewCaseAttachments));
			}
		}

		private bool CanViewCaseAttachments()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && Cases.Selected.Count == 1;
		}

		public ICommand ViewCaseReportsCommand
		{
			get
			{
				return _viewCaseReportsCommand ??
				       (_viewCaseReportsCommand =
				        new DelegateCommand(
				        	() => HandleExceptions(() => ViewSelectedCaseDetails(CaseDetailsAppearance.ShowDetailsWithExpandedReportsPane)),
				        	CanViewCaseReports));
			}
		}

		private bool CanViewCaseReports()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && Cases.Selected.Count == 1;
		}

		public ICommand ViewAllCaseDetailsCommand
		{
			get
			{
				return _viewCaseAllDetailsCommand ??
				       (_viewCaseAllDetailsCommand =
				        new DelegateCommand(
				        	() => HandleExceptions(() => ViewSelectedCaseDetails(CaseDetailsAppearance.ShowDetailsWithAllPanesExpanded)),
				        	CanViewAllCaseDetails));
			}
		}

		private bool CanViewAllCaseDetails()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && Cases.Selected.Count == 1;
		}

		public ICommand ViewCaseWaveformsCommand
		{
			get
			{
				return _viewCaseWaveformsCommand ??
				       (_viewCaseWaveformsCommand =
				        new DelegateCommand(() => HandleExceptions(ViewSelectedCaseWaveforms), CanViewCaseWaveforms));
			}
		}

		private bool CanViewCaseWaveforms()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && Cases.Selected.Count == 1;
		}

		public ICommand ViewCprCommand
		{
			get
			{
				return _viewCprCommand ??
				       (_viewCprCommand =
				        new DelegateCommand(() => HandleExceptions(ViewSelectedCaseCpr), CanViewCaseCpr));
			}
		}

		/// <summary>
		/// Requires the CPR feature from construction time, no popup or running task, exactly one
		/// selected case, and that case's HasCPRReport.
		/// </summary>
		private bool CanViewCaseCpr()
		{
			if (_isCprFeatureEnabled && !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks &&
			    Cases.Selected.Count == 1)
			{
				return Cases.Selected.Any(caseViewModel => caseViewModel.HasCPRReport);
			}
			return false;
		}

		public ICommand ViewDataEntryCommand
		{
			get
			{
				return _viewDataEntryCommand ??
				       (_viewDataEntryCommand =
				        new DelegateCommand(() => HandleExceptions(ViewSelectedCaseDataEntry), CanViewDataEntry));
			}
		}

		private bool CanViewDataEntry()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && Cases.Selected.Count == 1;
		}

		public ICommand MergeCasesCommand
		{
			get
			{
				return _mergeCasesCommand ??
				       (_mergeCasesCommand =
				        new DelegateCommand(() => HandleExceptions(MergeSelectedCases), CanMergeCases));
			}
		}

		/// <summary>
		/// Merging requires a writable repository and exactly two selected cases.
		/// </summary>
		private bool CanMergeCases()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && !IsReadOnlyMode &&
			       Cases.Selected.Count == 2;
		}

		public ICommand ExcludeCasesCommand
		{
			get
			{
				return _excludeCasesCommand ??
				       (_excludeCasesCommand =
				        new DelegateCommand(() => HandleExceptions(ExcludeSelectedCases), CanExcludeCases));
			}
		}

		/// <summary>
		/// Exclusion works in read-only mode as well, because it does not touch the database.
		/// </summary>
		private bool CanExcludeCases()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && Cases.Selected.Count > 0;
		}

		public ICommand SelectAllCommand
		{
			get
			{
				return _selectAllCommand ??
				       (_selectAllCommand =
				        new DelegateCommand(() => HandleExceptions(SelectAll), CanSelectAll));
			}
		}

		private bool CanSelectAll()
		{
			// Disabled when every case is already selected, which includes the empty list.
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks &&
			       Cases.Count != Cases.Selected.Count;
		}

		public ICommand CollapseDetailsForAllCasesCommand
		{
			get
			{
				return _collapseDetailsForAllCasesCommand ??
				       (_collapseDetailsForAllCasesCommand =
				        new DelegateCommand(() => HandleExceptions(CollapseDetailsForAllCases), CanCollapseDetailsForAllCases));
			}
		}

		/// <summary>
		/// Enabled only while at least one case shows its detailed view.
		/// </summary>
		private bool CanCollapseDetailsForAllCases()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && Cases.DetailedViewCases.Count > 0;
		}

		public ICommand SelectNewCasesFilterCommand
		{
			get
			{
				return _selectNewCasesFilterCommand ??
				       (_selectNewCasesFilterCommand =
				        new DelegateCommand(() => HandleExceptions(SelectNewCasesFilter), CanSelectNewCasesFilter));
			}
		}

		private bool CanSelectNewCasesFilter()
		{
			// The availability flags come from StatusViewModel, so these shortcuts are offered
			// only when it reports such cases.
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && StatusViewModel.NewCasesAvailable;
		}

		public ICommand SelectNeedsAssistanceCasesFilterCommand
		{
			get
			{
				return _selectNeedsAssistanceCasesFilterCommand ??
				       (_selectNeedsAssistanceCasesFilterCommand =
				        new DelegateCommand(() => HandleExceptions(SelectNeedsAssistanceCasesFilter),
				                            CanSelectNeedsAssistanceCasesFilter));
			}
		}

		private bool CanSelectNeedsAssistanceCasesFilter()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks &&
			       StatusViewModel.NeedsAssistanceCasesAvailable;
		}

		public ICommand ImportCasesCommand
		{
			get
			{
				return _importCasesCommand ??
				       (_importCasesCommand =
				        new DelegateCommand(() => HandleExceptions(ImportCasesAsync), CanImportCases));
			}
		}

		private bool CanImportCases()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && !IsReadOnlyMode && _isImportEnabled;
		}

		public ICommand ShowImportAssistantCommand
		{
			get
			{
				// The command parameter may be null; the ref calls then resolve the single
				// selected case, but in the CanExecute lambda that resolved value goes into the
				// lambda's own copy of the parameter and is discarded.
				return _showImportAssistantCommand ??
				       (_showImportAssistantCommand =
				        new DelegateCommand<CaseViewModel>(c => HandleExceptions(() => ShowImportAssistant(c)),
				                                           c => CanShowImportAssistant(ref c)));
			}
		}

		/// <summary>
		/// When caseVM is null and exactly one case is selected, writes that case back through the
		/// ref parameter; the result is true only for a case whose NeedsAssistance is set.
		/// </summary>
		private bool CanShowImportAssistant(ref CaseViewModel caseVM)
		{
			if (RootContext.HasBlockingPopup || AsyncTaskManager.HasRunningTasks || IsReadOnlyMode)
				return false;

			if (caseVM == null)
			{
				lock (_caseListLocker)
				{
					if (Cases.Selected.Count == 1)
					{
						caseVM = Cases.Selected[0];
					}
				}
			}
			return caseVM != null && caseVM.NeedsAssistance;
		}

		public ICommand ShowUnlockAssistantCommand
		{
			get
			{
				return _showUnlockAssistantCommand ??
				       (_showUnlockAssistantCommand =
				        new DelegateCommand<CaseViewModel>(c => HandleExceptions(() => ShowUnlockAssistant(c)),
				                                           c => CanShowUnlockAssistant(ref c)));
			}
		}

		/// <summary>
		/// Same resolution as CanShowImportAssistant, but true only for a case that is read-only
		/// because of a lock.
		/// </summary>
		private bool CanShowUnlockAssistant(ref CaseViewModel caseVM)
		{
			if (RootContext.HasBlockingPopup || AsyncTaskManager.HasRunningTasks || IsReadOnlyMode)
				return false;

			if (caseVM == null)
			{
				lock (_caseListLocker)
				{
					if (Cases.Selected.Count == 1)
					{
						caseVM = Cases.Selected[0];
					}
				}
			}
			return caseVM != null && caseVM.IsReadOnlyDueToLock;
		}

		public ICommand CreateNewCaseCommand
		{
			get
			{
				return _newCaseCreationCommand ??
				       (_newCaseCreationCommand =
				        new DelegateCommand(() => HandleExceptions(CreateNewCase), CanCreateNewCase));
			}
		}

		private bool CanCreateNewCase()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && !IsReadOnlyMode;
		}

		/// <summary>
		/// Asked of the repository every time it is read, so commands follow a change in
		/// writability at their next re-evaluation.
		/// </summary>
		public bool IsReadOnlyMode
		{
			get { return !_repositorySession.IsRepositoryWritable(); }
		}

		public StatusViewModel StatusViewModel
		{
			get { return _statusViewModel; }
		}

		public CaseFiltersViewModel FiltersViewModel
		{
			get { return _filtersViewModel; }
		}

		public CaseExportViewModel CaseExportViewModel
		{
			get { return _caseExportViewModel; }
		}

		/// <summary>
		/// The getter locks only to read the reference; callers that enumerate the collection
		/// outside the lock can still race with changes made under it.
		/// </summary>
		public CaseViewModelCollection Cases
		{
			get
			{
				lock (_caseListLocker)
				{
					return _cases;
				}
			}
			private set
			{
				lock (_caseListLocker)
				{
					CaseViewModelCollection oldCases = _cases;
					// Every view model in the outgoing collection that the new collection does not
					// hold is disposed when the list is replaced, and both change handlers move to
					// the new collection.
					// ChangeRefProperty returns false for an unchanged reference, so assigning the
					// same collection again does nothing.
					if (ChangeRefProperty("Cases", ref _cases, value))
					{
						if (oldCases != null)
						{
							oldCases.CollectionChanged -= CasesCollectionChanged;
							oldCases.Selected.CollectionChanged -= SelectedCasesCollectionChanged;
							foreach (CaseViewModel caseVM in oldCases)
							{
								if (_cases == null || !_cases.Contains(caseVM))
									caseVM.Dispose();
							}
						}
						if (_cases != null)
						{
							_cases.CollectionChanged += CasesCollectionChanged;
							_cases.Selected.CollectionChanged += SelectedCasesCollectionChanged;
						}
						// Counts are set directly here because swapping the collection raises no
						// CollectionChanged on either the old or the new collection.
						StatusViewModel.TotalCaseListCaseCount = _cases == null ? 0 : _cases.Count;
						StatusViewModel.SelectedCaseCount = _cases == null ? 0 : _cases.Selected.Count;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the status total in step with additions and removals made to the current
		/// collection.
		/// </summary>
		private void CasesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			CaseViewModelCollection cases = Cases;
			StatusViewModel.TotalCaseListCaseCount = cases != null ? cases.Count : 0;
		}

		/// <summary>
		/// Keeps the status selected count in step with changes to the current selection.
		/// </summary>
		private void SelectedCasesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			CaseViewModelCollection cases = Cases;
			StatusViewModel.SelectedCaseCount = cases != null ? cases.Selected.Count : 0;
		}

		/// <summary>
		/// Setting a different descriptor starts a background sort, so Cases changes some time
		/// after the setter returns.
		/// </summary>
		public CaseSortDescriptor AsyncCaseSortDescriptor
		{
			get { return _caseSortDescriptor; }
			set
			{
				if (ChangeValueProperty("AsyncCaseSortDescriptor", ref _caseSortDescriptor, value))
				{
					SortCasesAsync();
				}
			}
		}

		public UIPropertyBag UISettings
		{
			get { return _uiSettings; }
		}

		public CaseMergeViewModel CaseMergeViewModel
		{
			get { return _caseMergeViewModel; }
			private set { ChangeRefProperty("CaseMergeViewModel", ref _caseMergeViewModel, value); }
		}

		public Signal<DialogLauncherResult> ShowCaseMergeSignal
		{
			get { return _showCaseMergeSignal; }
		}

		/// <summary>
		/// Used as the report data setter for LaunchReport, so loaded data always goes to preview.
		/// </summary>
		private void PreviewPatientsSummaryReport(IPatientsSummaryReportData reportData)
		{
			SetSummaryReportData(reportData, PrintMode.Preview);
		}

		private void PreviewCaseListReport(ICaseListReportData reportData)
		{
			SetSummaryReportData(reportData, PrintMode.Preview);
		}

		/// <summary>
		/// The loader runs in the background with every listed case, the applied filter and the
		/// total database case count; the result is shown in preview.
		/// </summary>
		private void PrintPatientSummary()
		{
			LaunchReport<IPatientsSummaryReportData>(RootContext,
			                                         (caseSummaries, caseFilter, totalCaseCount) =>
			                                         _reportsRepositorySession.GetPatientSummaryReportData(caseSummaries, caseFilter, totalCaseCount),
			                                         PreviewPatientsSummaryReport);
		}

		private void PrintCaseListReport()
		{
			LaunchReport<ICaseListReportData>(RootContext,
			                                  (caseSummaries, caseFilter, totalCaseCount) =>
			                                  _reportsRepositorySession.GetCaseListReportData(caseSummaries, caseFilter, totalCaseCount),
			                                  PreviewCaseListReport);
		}

		/// <summary>
		/// Printing starts in Preview mode, and each signal's reset handler clears its report data
		/// and turns a failed result into an exception.
		/// </summary>
		private void InitializePrinting()
		{
			var featureKeyInfo = ApplicationWideServices.Lookup<IConfigurationService>()
			                                            .Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo;
			_isReportsSystemAllowed = featureKeyInfo.IsEnabled(TraitTypeEnum.ReportsSystem);
			_isCPRSummaryReportAllowed = featureKeyInfo.IsEnabled(TraitTypeEnum.EnableCPRAddInFeature);

			PrintMode = PrintMode.Preview;
			_printSummaryReportSignal.SignalReset += PrintSummaryReportSignal_OnSignalReset;
			_printCaseReportSignal.SignalReset += PrintCaseReportSignal_OnSignalReset;
			_printDeviceReportSignal.SignalReset += PrintDeviceReportSignal_OnSignalReset;
			_printCPRViewReportSignal.SignalReset += PrintCPRViewReportSignal_OnSignalReset;
			_printCurrentViewSignal.SignalReset += PrintCurrentViewSignalSignalReset;
		}


		/// <summary>
		/// All print commands share this creation pattern and differ only in the launch method and
		/// the Can* check.
		/// </summary>
		public ICommand PrintScreenCommand
		{
			get
			{
				return _printScreenCommand ??
				       (_printScreenCommand =
				        new DelegateCommand(() => HandleExceptions(ProcessCurrentView), CanPrintScreen));
			}
		}

		public ICommand PrintEventLogCommand
		{
			get
			{
				return _printEventLogCommand ??
				       (_printEventLogCommand =
				        new DelegateCommand(() => HandleExceptions(LaunchEventLogPopup), CanPrintCaseReports));
			}
		}

		public ICommand PrintCaseReportsCommand
		{
			get
			{
				return _printCaseReports ??
				       (_printCaseReports =
				        new DelegateCommand(() => HandleExceptions(LaunchCaseReportsPopup), CanPrintCaseReports));
			}
		}

		public ICommand PrintCPRSummaryCommand
		{
			get
			{
				return _printCPRSummaryCommand ??
				       (_printCPRSummaryCommand =
				        new DelegateCommand(() => HandleExceptions(LaunchCPRSummaryReportPopup), CanPrintCprSummaryReport));
			}
		}

		public ICommand PrintPatientSummaryCommand
		{
			get
			{
				return _printPatientSummaryCommand ??
				       (_printPatientSummaryCommand =
				        new DelegateCommand(() => HandleExceptions(PrintPatientSummary), CanPrintSummaryReport));
			}
		}

		public ICommand PrintResponseSummaryCommand
		{
			get
			{
				return _printResponseSummaryCommand ??
				       (_printResponseSummaryCommand =
				        new DelegateCommand(() => HandleExceptions(LaunchResponseSummaryReportPopup),
				                            CanPrintSummaryReport));
			}
		}

		public ICommand PrintCardiacSummaryCommand
		{
			get
			{
				return _printCardiacSummaryReport ??
				       (_printCardiacSummaryReport =
				        new DelegateCommand(() => HandleExceptions(LaunchCardiacReportsPopup), CanPrintSummaryReport));
			}
		}

		public ICommand PrintCaseListCommand
		{
			get
			{
				return _printCaseListReport ??
				       (_printCaseListReport =
				        new DelegateCommand(() => HandleExceptions(PrintCaseListReport), CanPrintCaseListReport));
			}
		}

		/// <summary>
		/// Nothing happens unless a printer is available; the current view is always previewed
		/// first.
		/// </summary>
		private void ProcessCurrentView()
		{
			if (ApplicationWideServices.Lookup<IPrintingSettingsService>().EnsureIsPrinterAvailable())
			{
				PrintMode = PrintMode.Preview;
				_printCurrentViewSignal.Set();
			}
		}

		/// <summary>
		/// After a printer check, shows the event log settings popup; printing and previewing both
		/// go through PrintEventLog, with preview passing its close callback along.
		/// </summary>
		private void LaunchEventLogPopup()
		{
			if (ApplicationWideServices.Lookup<IPrintingSettingsService>().EnsureIsPrinterAvailable())
			{
				var popupRootContainer = new PopupRootContextViewModel();
				EventLogSettingsViewModel eventLogVm = new EventLogSettingsViewModel(
					UISettings.CreateSubBag("EventLogSettings"),
					popupRootContainer,
					s => PrintEventLog(s.RootContext, PrintMode.Print, null),
					(s, onClosed) => PrintEventLog(s.RootContext, PrintMode.Preview, onClosed));
				eventLogVm.PopupClosed += (s, e) => RootContext.RemoveBlockingPopupViewModel(popupRootContainer);
				popupRootContainer.PopupViewModel = eventLogVm;
				RootContext.EnqueueBlockingPopupViewModel(popupRootContainer);
			}
		}

		/// <summary>
		/// Prints the event log as a case report in which only the event log report is selected,
		/// for the selected cases and without a preloaded case entity.
		/// </summary>
		private void PrintEventLog(IRootContext rootContext, PrintMode mode, Action onPreviewClosed)
		{
			ProcessCaseReports(rootContext,
			                   new PrintCaseReportSettingsHolder {IsEventLogReportReportSelected = true}, mode, null,
			                   onPreviewClosed);
		}

		/// <summary>
		/// Shared by the case report and event log commands: at least one selected case and no
		/// popup or running task.
		/// </summary>
		private bool CanPrintCaseReports()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && Cases.Selected.Count > 0;
		}

		private bool CanPrintScreen()
		{
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks;
		}

		/// <summary>
		/// With several selected cases the settings popup gets no case entity. With exactly one,
		/// the configuration is synchronized and the case is loaded read-only without a lock, so
		/// the popup can offer options for that specific case. Single relies on the at-least-one
		/// check in CanPrintCaseReports.
		/// </summary>
		private void LaunchCaseReportsPopup()
		{
			if (ApplicationWideServices.Lookup<IPrintingSettingsService>().EnsureIsPrinterAvailable())
			{
				var popupRootContainer = new PopupRootContextViewModel();
				CaseReportsSettingsViewModel caseReportsVm;
				if (Cases.Selected.Count > 1)
				{
					caseReportsVm = new CaseReportsSettingsViewModel(UISettings.CreateSubBag("CaseReportsSettings"),
					                                                 popupRootContainer, PrintCaseReport,
					                                                 PreviewCaseReport);
				}
				else
				{
					ICaseSummaryEntity singleSelectedCase = Cases.Selected.Select(it => it.CaseSummaryEntity).Single();
					singleSelectedCase.RepositorySession.ConfigurationAccessor.SynchronizeAll(
						SynchronizationOptions.Default);
					ICaseEntity loadedCaseEntity = singleSelectedCase.RepositorySession.CaseDataAccessor.LoadCase(
						singleSelectedCase.CasePersistentId, EntityLoadMode.ReadOnlyWithoutLock);
					caseReportsVm = new CaseReportsSettingsViewModel(UISettings.CreateSubBag("CaseReportsSettings"),
					                                                 popupRootContainer, loadedCaseEntity, PrintCaseReport,
					                                                 PreviewCaseReport);
				}
				caseReportsVm.PopupClosed += (s, e) => RootContext.RemoveBlockingPopupViewModel(popupRootContainer);
				popupRootContainer.PopupViewModel = caseReportsVm;
				RootContext.EnqueueBlockingPopupViewModel(popupRootContainer);
			}
		}

		/// <summary>
		/// The delegate only ever receives the CaseReportsSettingsViewModel it was registered with,
		/// so the cast matches that popup.
		/// </summary>
		private void PrintCaseReport(ReportSettingsViewModelBase settingsVm)
		{
			CaseReportsSettingsViewModel caseReportsVm = (CaseReportsSettingsViewModel) settingsVm;
			ProcessCaseReports(caseReportsVm.RootContext, caseReportsVm.PrintCaseReportSettingsHolder, PrintMode.Print,
			                   caseReportsVm.CaseEntity);
		}

		private void PreviewCaseReport(ReportSettingsViewModelBase settingsVm, Action onPreviewClosed)
		{
			CaseReportsSettingsViewModel caseReportsVm = (CaseReportsSettingsViewModel) settingsVm;
			ProcessCaseReports(caseReportsVm.RootContext, caseReportsVm.PrintCaseReportSettingsHolder, PrintMode.Preview,
			                   caseReportsVm.CaseEntity, onPreviewClosed);
		}


		/// <summary>
		/// Hands the settings, mode and selected cases to a print operation; a preview close
		/// callback runs when that operation raises Finished.
		/// </summary>
		private void ProcessCaseReports(IRootContext rootContext,
		                                IPrintCaseReportSettingsHolder printCaseReportSettingsHolder,
		                                PrintMode printMode, ICaseEntity loadedCaseEntity = null,
		                                Action onPreviewClosed = null)
		{
			// A deferred LINQ query over Cases.Selected, evaluated when the print operation
			// enumerates it, so it reflects the selection at that moment rather than at this call.
			IEnumerable<ICaseSummaryEntity> caseSummaryEntities = Cases.Selected.Select(it => it.CaseSummaryEntity);
			var printOperation = new PrintCasesOperationViewModel(rootContext, this, printCaseReportSettingsHolder, printMode,
			                                                      _repositorySession, caseSummaryEntities, loadedCaseEntity);
			printOperation.StartOperation();
			if (onPreviewClosed != null)
			{
				printOperation.Finished += (s, e) => onPreviewClosed();
			}
		}

		/// <summary>
		/// Static because it touches no instance state; the current view signal carries no report
		/// data to clear.
		/// </summary>
		private static void PrintCurrentViewSignalSignalReset(object sender, SignalResetEventArgs<bool> e)
		{
			if (!e.ProcessingResult)
			{
				throw new ResuscitationSuiteException(LocalizableCaseListStrings.ReportCannotBePrinted);
			}
		}


		/// <summary>
		/// The data is cleared before the result is checked, so a failed print cannot leave stale
		/// data for the next request.
		/// </summary>
		private void PrintCPRViewReportSignal_OnSignalReset(object sender, SignalResetEventArgs<bool> e)
		{
			CPRViewReportData = null;
			if (!e.ProcessingResult)
			{
				throw new ResuscitationSuiteException(LocalizableCaseListStrings.ReportCannotBePrinted);
			}
		}

		private void PrintDeviceReportSignal_OnSignalReset(object sender, SignalResetEventArgs<bool> e)
		{
			DeviceReportData = null;
			if (!e.ProcessingResult)
			{
				throw new ResuscitationSuiteException(LocalizableCaseListStrings.ReportCannotBePrinted);
			}
		}

		private void PrintSummaryReportSignal_OnSignalReset(object sender, SignalResetEventArgs<bool> e)
		{
			SummaryReportData = null;
			if (!e.ProcessingResult)
			{
				throw new ResuscitationSuiteException(LocalizableCaseListStrings.ReportCannotBePrinted);
			}
		}

		private void PrintCaseReportSignal_OnSignalReset(object sender, SignalResetEventArgs<bool> e)
		{
			CaseReportData = null;
			if (!e.ProcessingResult)
			{
				throw new ResuscitationSuiteException(LocalizableCaseListStrings.ReportCannotBePrinted);
			}
		}

		/// <summary>
		/// Summary, response and cardiac reports also need the reports system feature and
		/// gatherable data.
		/// </summary>
		private bool CanPrintSummaryReport()
		{
			return !RootContext.HasBlockingPopup
			       && !AsyncTaskManager.HasRunningTasks
			       && _isReportsSystemAllowed
			       && CanGatherReportData();
		}

		/// <summary>
		/// The CPR summary adds the CPR add-in feature flag on top of the summary checks.
		/// </summary>
		private bool CanPrintCprSummaryReport()
		{
			return CanPrintSummaryReport()
			       && _isCPRSummaryReportAllowed;
		}

		/// <summary>
		/// The case list report does not depend on the reports system feature.
		/// </summary>
		private bool CanPrintCaseListReport()
		{
			return !RootContext.HasBlockingPopup
			       && !AsyncTaskManager.HasRunningTasks
			       && CanGatherReportData();
		}

		/// <summary>
		/// Needs a completed refresh for the filter, no summary report still pending on its signal,
		/// and at least one case in the list.
		/// </summary>
		private bool CanGatherReportData()
		{
			return _appliedCaseFilter != null
			       && !_printSummaryReportSignal.IsSet
			       && Cases.Count > 0;
		}

		/// <summary>
		/// Snapshots every case in the list, not only the selected ones, and returns the filter of
		/// the last refresh. Excluded cases are no longer in the list, so they are left out of the
		/// reports.
		/// </summary>
		private IEnumerable<ICaseSummaryEntity> GatherReportData(out ICaseFilter filter)
		{
			if (!CanGatherReportData())
				throw new InvalidOperationException();

			lock (_caseListLocker)
			{
				filter = _appliedCaseFilter;
				IEnumerable<ICaseSummaryEntity> allCases = Cases.Select(vm => vm.CaseSummaryEntity).ToArray();
				return allCases;
			}
		}

		/// <summary>
		/// Gathers the data and synchronizes configuration on the calling thread, then runs the
		/// loader in a blocking operation with the total database case count and passes its result
		/// to the setter on completion.
		/// </summary>
		private void LaunchReport<TReportData>(IRootContext rootContext,
		                                       Func<IEnumerable<ICaseSummaryEntity>, ICaseFilter, int, TReportData>
		                                       	reportDataLoader,
		                                       Action<TReportData> reportDataSetter, Action onPreviewClosed = null)
		{
			ICaseFilter filter;
			IEnumerable<ICaseSummaryEntity> allCases = GatherReportData(out filter);
			_repositorySession.ConfigurationAccessor.SynchronizeAll(SynchronizationOptions.Default);
			var loadOperation =
				new NonCancellableBlockingOperationViewModel<TReportData>(rootContext, LocalizableCaseListStrings.LoadingSummaryReportDataOperationTitle,
				                                                          LocalizableCaseListStrings.LoadingSummaryReportDataOperationFailedTitle,
				                                                          dispatcher =>
				                                                          reportDataLoader(allCases, filter,
				                                                                           StatusViewModel.TotalDatabaseCaseCount),
				                                                          reportDataSetter);
			loadOperation.StartOperation();
			if (onPreviewClosed != null)
			{
				loadOperation.Finished += (s, e) => onPreviewClosed();
			}
		}



		/// <summary>
		/// Stores the data and mode before setting the signal, so a consumer reacting to the signal
		/// reads both; summary reports always preview a single report.
		/// </summary>
		public void SetSummaryReportData(ReportData.Abstract.ISummaryReportData reportData, PrintMode printMode)
		{
			NumberOfReportsToPreview = 1;
			SummaryReportData = reportData;
			PrintMode = printMode;
			_printSummaryReportSignal.Set();
		}

		/// <summary>
		/// Same order as SetSummaryReportData, but NumberOfReportsToPreview is left as it is.
		/// </summary>
		public void SetCaseReportData(ReportData.Abstract.ICaseReportData reportData, PrintMode printMode)
		{
			CaseReportData = reportData;
			PrintMode = printMode;
			_printCaseReportSignal.Set();
		}

		public void SetDeviceReportData(ReportData.Abstract.IDeviceReportData reportData, PrintMode printMode)
		{
			DeviceReportData = reportData;
			PrintMode = printMode;
			_printDeviceReportSignal.Set();
		}

		public void SetCPRViewReportData(ReportData.Abstract.ICPRViewReportData reportData, PrintMode printMode)
		{
			CPRViewReportData = reportData;
			PrintMode = printMode;
			_printCPRViewReportSignal.Set();
		}


		/// <summary>
		/// Builds the CPR summary settings popup; print and preview go through
		/// ProcessCPRSummaryReport, and its XML request goes to OutputToXmlCPRSummaryReport.
		/// </summary>
		private void LaunchCPRSummaryReportPopup()
		{
			var popupRootContainer = new PopupRootContextViewModel();
			CPRSummaryReportSettingsViewModel cprSummaryReportSettings = new CPRSummaryReportSettingsViewModel(
				UISettings.CreateSubBag("CPRSummaryReportSettings"),
				popupRootContainer,
				PrintCprSummary,
				PreviewCprSummary);
			cprSummaryReportSettings.PopupClosed += (s, e) => RootContext.RemoveBlockingPopupViewModel(popupRootContainer);
			cprSummaryReportSettings.OutputToXMLRequest += OutputToXmlCPRSummaryReport;
			popupRootContainer.PopupViewModel = cprSummaryReportSettings;
			RootContext.EnqueueBlockingPopupViewModel(popupRootContainer);
		}

		/// <summary>
		/// The sender must be the CPR summary settings view model, whose selections become the
		/// criteria for the XML output.
		/// </summary>
		private void OutputToXmlCPRSummaryReport(object sender, EventArgs e)
		{
			ICaseFilter filter;
			var allCases = GatherReportData(out filter).ToList();
			_repositorySession.ConfigurationAccessor.SynchronizeAll(SynchronizationOptions.Default);
			CPRSummaryReportSettingsViewModel cprSummaryReportSettings = (CPRSummaryReportSettingsViewModel) sender;
			// The XML output uses PrintMode.Unknown.
			var outputXml = new OutputToXmlCPRSummaryViewModel(RootContext,
			                                                                   this, _repositorySession, allCases, filter,
			                                                                   StatusViewModel.TotalDatabaseCaseCount,
			                                                                   CreateCPRSummaryCriteria(
			                                                                   	cprSummaryReportSettings),
			                                                                   PrintMode.Unknown);
			outputXml.StartOperation();
		}

		private void PreviewCprSummary(ReportSettingsViewModelBase settingsVm, Action onPreviewClosed)
		{
			ProcessCPRSummaryReport((CPRSummaryReportSettingsViewModel) settingsVm,
			                        PrintMode.Preview, onPreviewClosed);
		}

		private void PrintCprSummary(ReportSettingsViewModelBase settingsVm)
		{
			ProcessCPRSummaryReport((CPRSummaryReportSettingsViewModel) settingsVm,
			                        PrintMode.Print);
		}

		/// <summary>
		/// Preview runs in the settings popup's root context, so its progress shows inside the
		/// popup; printing runs in this list's root context.
		/// </summary>
		private void ProcessCPRSummaryReport(CPRSummaryReportSettingsViewModel cprSummaryReportSettings,
		                                     PrintMode printMode,
		                                     Action onPreviewClosed = null)
		{
			ICaseFilter filter;
			List<ICaseSummaryEntity> allCases = GatherReportData(out filter).ToList();
			_repositorySession.ConfigurationAccessor.SynchronizeAll(SynchronizationOptions.Default);
			IRootContext rootContext = printMode == PrintMode.Preview
			                           	? cprSummaryReportSettings.RootContext
			                           	: RootContext;
			PrintCPRSummaryViewModel printCprSummary = new PrintCPRSummaryViewModel(rootContext,
			                               this, _repositorySession, allCases, filter,
			                               StatusViewModel.TotalDatabaseCaseCount,
			                               CreateCPRSummaryCriteria(cprSummaryReportSettings),
			                               printMode);
			printCprSummary.StartOperation();
			if (onPreviewClosed != null)
			{
				printCprSummary.Finished += (s, e) => onPreviewClosed();
			}
		}

		/// <summary>
		/// ORs together the flags of every checked statistic, starting from Unspecified. Example:
		/// checked items A and B give Unspecified | A | B; with nothing checked the result is
		/// Unspecified.
		/// </summary>
		private static ObroRo.CodeStatDataAccess.Reporting.CPRSummaryCriteria CreateCPRSummaryCriteria(
			CPRSummaryReportSettingsViewModel cprSummaryReportSettings)
		{
			StatisticsToEvaluate checkedStatisticsToEvaluate =
				cprSummaryReportSettings.CPRStatisticsList.Where(
					cprStatisticsToEvaluateItem => cprStatisticsToEvaluateItem.IsStatisticsToEvaluateChecked).Aggregate(
						StatisticsToEvaluate.Unspecified,
						(current, cprStatisticsToEvaluateItem) =>
						current | cprStatisticsToEvaluateItem.StatisticsToEvaluate);

			return new CPRSummaryCriteria
			{
				CaseFilter = cprSummaryReportSettings.SelectedCPRSummaryCaseFilter.Value,
				StatisticsToEvaluate = checkedStatisticsToEvaluate
			};
		}

		/// <summary>
		/// After a printer check, shows the response summary settings popup with its own
		/// "ResponseSummaryReportSettings" sub-bag.
		/// </summary>
		private void LaunchResponseSummaryReportPopup()
		{
			if (ApplicationWideServices.Lookup<IPrintingSettingsService>().EnsureIsPrinterAvailable())
			{
				var popupRootContainer = new PopupRootContextViewModel();
				ResponseSummaryReportSettingsViewModel responseSummaryReportSettingsViewModel =
					new ResponseSummaryReportSettingsViewModel(_repositorySession,
					                                           UISettings.CreateSubBag(
					                                           	"ResponseSummaryReportSettings"),
					                                           popupRootContainer, PrintResponseSummary, PreviewResponseSummary);
				responseSummaryReportSettingsViewModel.PopupClosed += (s, e) => RootContext.RemoveBlockingPopupViewModel(popupRootContainer);
				popupRootContainer.PopupViewModel = responseSummaryReportSettingsViewModel;
				RootContext.EnqueueBlockingPopupViewModel(popupRootContainer);
			}
		}

		private void PrintResponseSummary(ReportSettingsViewModelBase settingsVm)
		{
			ProcessResponseSummaryReport((ResponseSummaryReportSettingsViewModel)settingsVm, PrintMode.Print);
		}

		private void PreviewResponseSummary(ReportSettingsViewModelBase settingsVm, Action onPreviewClosed)
		{
			ProcessResponseSummaryReport((ResponseSummaryReportSettingsViewModel) settingsVm, PrintMode.Preview, onPreviewClosed);
		}

		/// <summary>
		/// Takes the two response time goals from the time-of-day part of the chosen DateTime
		/// values, with zero when no value is set. Example: a call receipt value at 00:08:00 gives
		/// an eight-minute goal.
		/// </summary>
		private void ProcessResponseSummaryReport(
			ResponseSummaryReportSettingsViewModel reportSettingsViewModel,
			PrintMode printMode,
			Action onPreviewClosed = null)
		{
			if (reportSettingsViewModel == null)
				throw new ArgumentNullException("reportSettingsViewModel");

			TimeSpan callReceiptToArriveSceneGoal = reportSettingsViewModel.CallReceiptTime.HasValue
			                                        	? reportSettingsViewModel.CallReceiptTime.Value.TimeOfDay
			                                        	: TimeSpan.Zero;
			TimeSpan vehicleDispatchToArriveSceneGoal = reportSettingsViewModel.VehicleDispatchTime.HasValue
			                                            	? reportSettingsViewModel.VehicleDispatchTime.Value.TimeOfDay
			                                            	: TimeSpan.Zero;

			// As with the other reports, preview shows its progress in the settings popup and
			// printing uses this list's root context.
			IRootContext rootContext = printMode == PrintMode.Preview
				? reportSettingsViewModel.RootContext
				: RootContext;
			LaunchReport<IResponseSummaryReportData>(rootContext,
			                                         (caseSummary, caseFilter, totalCaseCount) =>
			                                         _reportsRepositorySession.CreateResponseSummaryReportData(caseSummary,
			                                                                                                   caseFilter,
			                                                                                                   totalCaseCount,
			                                                                                                   callReceiptToArriveSceneGoal,
			                                                                                                   vehicleDispatchToArriveSceneGoal),
			                                         (reportData) => SetSummaryReportData(reportData, printMode),
			                                         onPreviewClosed);
		}

		/// <summary>
		/// Builds the cardiac reports settings popup; print and preview both go through
		/// ProcessCardiacReports.
		/// </summary>
		private void LaunchCardiacReportsPopup()
		{
			var popupRootContainer = new PopupRootContextViewModel();
			CardiacReportsSettingsViewModel cardiacReportsSettingsViewModel =
				new CardiacReportsSettingsViewModel(
					UISettings.CreateSubBag("CardiacReportsSettings"),
					_repositorySession,
					popupRootContainer, PrintCardiacReport, PreviewCardiacReport);

			cardiacReportsSettingsViewModel.PopupClosed += (s, e) => RootContext.RemoveBlockingPopupViewModel(popupRootContainer);
			popupRootContainer.PopupViewModel = cardiacReportsSettingsViewModel;
			RootContext.EnqueueBlockingPopupViewModel(popupRootContainer);
		}

		private void PrintCardiacReport(ReportSettingsViewModelBase settingsVm)
		{
			ProcessCardiacReports((CardiacReportsSettingsViewModel)settingsVm, PrintMode.Print);
		}

		private void PreviewCardiacReport(ReportSettingsViewModelBase settingsVm, Action onPreviewClosed)
		{
			ProcessCardiacReports((CardiacReportsSettingsViewModel) settingsVm, PrintMode.Preview, onPreviewClosed);
		}

		/// <summary>
		/// Reads every selection from the settings popup and collects the checked report types in
		/// the fixed order arrest, survival, myocardial; with nothing checked the list passed on is
		/// empty.
		/// </summary>
		private void ProcessCardiacReports(
			CardiacReportsSettingsViewModel cardiacReportsSettingsViewModel,
			PrintMode printMode,
			Action onPreviewClosed = null)
		{
			if (cardiacReportsSettingsViewModel == null)
				throw new ArgumentNullException("CardiacReportsSettingsViewModel");

			// Configuration is synchronized before the case data is gathered and before the print
			// operation is built.
			_repositorySession.ConfigurationAccessor.SynchronizeAll(
					SynchronizationOptions.Default);

			var reportTypes = new List<CardiacReportsType>();

			ICaseFilter caseFilter;
			// The same checks as GatherReportData apply here: it throws InvalidOperationException
			// if no refresh has completed or the list is empty.
			var allCases = GatherReportData(out caseFilter);

			var initialRhythm = cardiacReportsSettingsViewModel.SelectedInitialRhythm.Value;
			var cardiacBystanderCPR = cardiacReportsSettingsViewModel.SelectedCardiacBystanderCPR.Value;
			var survivedTo = cardiacReportsSettingsViewModel.SelectedSurvivedTo.Value;
			var responseTimeStartPoint = cardiacReportsSettingsViewModel.SelectedResponseTimeStartPoint.Value;
			var responseTimeEndPoint = cardiacReportsSettingsViewModel.SelectedResponseTimeEndPoint.Value;
			var interventionOfInterest = cardiacReportsSettingsViewModel.SelectedIntervention.Value;
			var stElevation = cardiacReportsSettingsViewModel.SelectedSTElevation.Value;

			if (cardiacReportsSettingsViewModel.IsCardiacReportsFlowDiagramChecked)
				reportTypes.Add(CardiacReportsType.CardiacArrestReport);

			if (cardiacReportsSettingsViewModel.IsSurvivalResponseTimeChecked)
				reportTypes.Add(CardiacReportsType.CardiacSurvivalReport);

			if (cardiacReportsSettingsViewModel.IsMyocardialReportsFlowDiagramChecked)
				reportTypes.Add(CardiacReportsType.CardiacMyocardialReport);

			IRootContext rootContext = printMode == PrintMode.Preview
			                           	? cardiacReportsSettingsViewModel.RootContext
			                           	: RootContext;
			var printOperation = new PrintCardiacReportsOperationViewModel(rootContext, this, _reportsRepositorySession,
			                                                               initialRhythm, cardiacBystanderCPR,
			                                                               survivedTo, responseTimeStartPoint,
			                                                               responseTimeEndPoint, interventionOfInterest,
			                                                               stElevation,
			                                                               reportTypes,
			                                                               caseFilter, allCases,
			                                                               StatusViewModel.TotalDatabaseCaseCount,
			                                                               printMode);
			printOperation.StartOperation();

			if (onPreviewClosed != null)
			{
				printOperation.Finished += (s, e) => onPreviewClosed();
			}
		}
		
		/// <summary>
		/// Report data properties have private setters; they are filled only by the Set*ReportData
		/// methods and cleared by the reset handlers.
		/// </summary>
		public ReportData.Abstract.ISummaryReportData SummaryReportData
		{
			get { return _summaryReportData; }
			private set { ChangeRefProperty("SummaryReportData", ref _summaryReportData, value); }
		}

		public ReportData.Abstract.ICaseReportData CaseReportData
		{
			get { return _caseReportData; }
			private set { ChangeRefProperty("CaseReportData", ref _caseReportData, value); }
		}

		public ReportData.Abstract.IDeviceReportData DeviceReportData
		{
			get { return _deviceReportData; }
			private set { ChangeRefProperty("DeviceReportData", ref _deviceReportData, value); }
		}

		public ReportData.Abstract.ICPRViewReportData CPRViewReportData
		{
			get { return _cprViewReportData; }
			private set { ChangeRefProperty("CPRViewReportData", ref _cprViewReportData, value); }
		}

		/// <summary>
		/// Private setter: changed only by the Set*ReportData methods, ProcessCurrentView and
		/// InitializePrinting.
		/// </summary>
		public PrintMode PrintMode
		{
			get { return _printMode; }
			private set { ChangeValueProperty("PrintMode", ref _printMode, value); }
		}

		public int NumberOfReportsToPreview
		{
			get { return _numberOfReportsToPreview; }
			private set { ChangeValueProperty("NumberOfReportsToPreview", ref _numberOfReportsToPreview, value); }
		}

		/// <summary>
		/// Public way to set the preview count, whose property setter is private.
		/// </summary>
		public void SetNumberOfReportsToPreview(int numberOfReportsToPreview)
		{
			NumberOfReportsToPreview = numberOfReportsToPreview;
		}

		/// <summary>
		/// Each signal is set by this class and reset by its consumer; the reset fires the matching
		/// handler from InitializePrinting.
		/// </summary>
		public Signal<bool> PrintCurrentViewSignal
		{
			get { return _printCurrentViewSignal; }
		}

		public Signal<bool> PrintCPRViewReportSignal
		{
			get { return _printCPRViewReportSignal; }
		}

		public Signal<bool> PrintSummaryReportSignal
		{
			get { return _printSummaryReportSignal; }
		}

		public Signal<bool> PrintCaseReportSignal
		{
			get { return _printCaseReportSignal; }
		}

		public Signal<bool> PrintDeviceReportSignal
		{
			get { return _printDeviceReportSignal; }
		}
	}
}
