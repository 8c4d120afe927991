/*
 * Base view model for one open case. It takes its own reference to the case entity and wraps it in
 * a CaseDataAccessor, which a waveforms tab, a data-entry tab and, when the MiscCprFeedback
 * feature is enabled, a CPR tab all share. Lazily created commands check that no blocking popup or
 * async task is active, and each execute method rechecks and throws InvalidOperationException.
 * Printing gathers a settings holder and a dictionary of report entities keyed by printed type
 * from the selected tab, then runs a blocking operation through DeviceReportsPrintingManager. The
 * manager calls back into the Set*ReportData methods, each of which stores data and sets a Signal;
 * the matching reset handler clears the data and throws if printing failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStat.UI.Controls.CaseView;
using ObroRo.CodeStat.UI.Controls.CaseView.Common.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.CPRView;
using ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView;
using ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels;
using ObroRo.CodeStat.UI.Controls.MainWindow.Resources;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Abstract;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.CodeStatDataAccess.Exceptions;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CSS.ToolBox.ReferenceCounting;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetViewerConfig;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.UI.Controls.MainWindow.ViewModels
{
	/// <summary>
	/// Derived classes supply CaseTitle and raise CaseViewClosed and CaseTitleChanged through the
	/// protected Invoke methods.
	/// </summary>
	public abstract class CaseViewWorkspaceViewModel : ChildAsyncViewModel
	{
		#region Public Events

		/// <summary>
		/// Raised on a read-only close directly, or on a writable close after the close popup
		/// reports CaseClosed.
		/// </summary>
		public event EventHandler CaseViewClosed;
		public event EventHandler CaseTitleChanged;

		#endregion

		#region Public Properties

		public abstract string CaseTitle { get; }

		#endregion

		#region Constructors

		/// <summary>
		/// Throws ArgumentNullException for a null caseEntityRef or uiSettings, and
		/// ArgumentOutOfRangeException for an undefined caseViewMode. Requesting CaseViewMode.CPR
		/// while the CPR feature is off leaves no tab selected, the same as CaseViewMode.None.
		/// </summary>
		protected CaseViewWorkspaceViewModel(IRootContext rootContext, RefCounted<ICaseEntity> caseEntityRef, CaseViewMode caseViewMode, UIPropertyBag uiSettings)
			: base(rootContext)
		{
			DebugHelper.TrackInstanceCreated(this);

			// Any failure after this point disposes whatever was already built, then rethrows.
			// Dispose null-checks each field, so a partially built instance can be released.
			try
			{
				if (caseEntityRef == null)
				{
					throw new ArgumentNullException("caseEntityRef");
				}

				if (uiSettings == null)
				{
					throw new ArgumentNullException("uiSettings");
				}

				_uiSettings = uiSettings;

				// This instance holds its own reference, released last in Dispose, so the caller's
				// reference remains the caller's to release.
				_caseEntityRef = caseEntityRef.CopyReference();

				// The single accessor handed to every tab, so all of them read and edit the same
				// case entity.
				_caseAccessor = new CaseDataAccessor(_caseEntityRef.Value);

				_allowTechnicalSupport =
					ApplicationWideServices.Lookup<IConfigurationService>().Configuration
					              .FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.AllowTechnicalSupport);

				var isCprViewEnabled = ApplicationWideServices.Lookup<IConfigurationService>().Configuration
				                                     .FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.MiscCprFeedback);

				// Each tab receives its own UI settings sub-bag, named "Waveforms", "DataEntry" or
				// "CPR".
				var waveformsPresentationViewModel = new WaveformsViewModel(RootContext, _caseAccessor, UISettings.CreateSubBag("Waveforms"));
				var dataEntryViewModel = new DataEntryViewModel(RootContext, _caseAccessor, UISettings.CreateSubBag("DataEntry"));

				var cprViewModel = isCprViewEnabled ? new CPRViewModel(RootContext, _caseAccessor, UISettings.CreateSubBag("CPR")) : null;

				// Tab order is waveforms, CPR, data entry, giving three tabs with CPR enabled and
				// two without it.
				_casePresentationViewModels =
					cprViewModel != null
						? new CasePresentationViewModel[] { waveformsPresentationViewModel, cprViewModel, dataEntryViewModel }
						: new CasePresentationViewModel[] { waveformsPresentationViewModel, dataEntryViewModel };

                // Selection goes through the SelectedCasePresentationViewModel setter, so the
                // chosen tab also receives RequestLoad.
                switch (caseViewMode)
                {
                    case CaseViewMode.Waveforms:
                        SelectedCasePresentationViewModel = waveformsPresentationViewModel;
                        break;
                    case CaseViewMode.CPR:
                        if (cprViewModel != null)
                        {
                            SelectedCasePresentationViewModel = cprViewModel;
                        }
                        break;
                    case CaseViewMode.DataEntry:
                        SelectedCasePresentationViewModel = dataEntryViewModel;
                        break;
                    case CaseViewMode.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("caseViewMode");
                }

                _statusBarViewModel = new CaseViewStatusBarViewModel(_caseAccessor.CaseEntity);

                // The array is captured once, so the export model always sees exactly this one
                // case, matching the count lambda that returns 1.
                var caseEntities = new[] { _caseEntityRef.Value };

                _caseExportViewModel = new CaseExportViewModel(
                RootContext,
                () => 1,
                () => caseEntities);

                // Read once here. A later configuration change does not update it.
                IsEcgFilteringEnabled = ApplicationWideServices.Lookup<IConfigurationService>().Configuration
                                   .FeatureSpecificSettings.DeviceReportSettings.ArtifactFilterEnabled;

                _launchDisplayConfigSignal = new Signal<bool>();
                // When the view resets this signal, the handler refreshes the color scheme of the
                // active viewer.
                _launchDisplayConfigSignal.SignalReset += LaunchDisplayConfigSignal_OnSignalReset;

                _printCaseReportSignal = new Signal<bool>();
                _printDeviceReportSignal = new Signal<bool>();
                _printCPRViewReportSignal = new Signal<bool>();
                _printCurrentViewSignal= new Signal<bool>();

                // Must run after the four print signals above are created, because it subscribes
                // to their SignalReset events.
                InitializePrinting();

                // Every CPR view can ask to jump to the continuous report at a device time. That
                // request switches to the waveforms tab.
                if (cprViewModel != null)
                {
                    foreach (CPRReportViewModel report in cprViewModel.Reports)
                    {
                        foreach (CPRViewContainerViewModel view in report.ViewOptions)
                        {
                            view.NavigateToContinuousReportRequest += (sender, e) => CprViewContainerViewModel_OnNavigate(e);
                        }
                    }
                }
			}
			catch
			{
				// Releases partially built state. The bare throw then rethrows the original
				// exception with its stack trace.
				DebugHelper.LogExceptions(Dispose);

				throw;
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Runs only once. Managed cleanup happens only when disposing is true, and base.Dispose
		/// sits in finally so it runs even if a release throws. The tabs and the accessor are
		/// released before the case reference they depend on.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (IsDisposed)
			{
				return;
			}

			try
			{
				if (disposing)
				{
					if (_casePresentationViewModels != null)
					{
						foreach (var workspaceItemVM in _casePresentationViewModels)
						{
							workspaceItemVM.Dispose();
						}
					}

					if (_launchDisplayConfigSignal != null)
					{
						_launchDisplayConfigSignal.SignalReset -= LaunchDisplayConfigSignal_OnSignalReset;
					}

					if (_statusBarViewModel != null)
					{
						_statusBarViewModel.Dispose();
					}

					if (_caseExportViewModel != null)
					{
						_caseExportViewModel.Dispose();
					}

					if (_caseAccessor != null)
					{
						_caseAccessor.Dispose();
					}

					if (_caseEntityRef != null)
					{
						_caseEntityRef.Dispose();
					}

					DebugHelper.TrackInstanceDisposed(this);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Copying the delegate to a local first means a handler removed between the null check and
		/// the call cannot cause a NullReferenceException.
		/// </summary>
		protected void InvokeCaseViewClosed()
		{
			var h = CaseViewClosed;
			if (h != null)
			{
				h(this, EventArgs.Empty);
			}
		}

		protected void InvokeCaseTitleChanged()
		{
			var h = CaseTitleChanged;
			if (h != null)
			{
				h(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// A case opened read-only always counts as valid. Otherwise All stops at the first tab
		/// that fails, so later tabs are not validated.
		/// </summary>
		private bool ValidateUserInput()
		{
			return _caseAccessor.CaseEntity.EntityTreeManager.IsOpenAsWritable
				? _casePresentationViewModels.All(v => v.ValidateUserInput())
				: true;
		}

		/// <summary>
		/// Pushes each tab's pending edits into the case entity. Nothing happens when the case is
		/// read-only.
		/// </summary>
		private void ApplyChanges()
		{
			if (_caseAccessor.CaseEntity.EntityTreeManager.IsOpenAsWritable)
			{
				foreach (var workspaceItemVM in _casePresentationViewModels)
				{
					workspaceItemVM.ApplyChanges();
				}
			}
		}

		#endregion

		#region CloseCaseView

		private bool CanCloseCaseView()
		{
			return !RootContext.HasBlockingPopup
				&& !AsyncTaskManager.HasRunningTasks;
		}

		/// <summary>
		/// A closeApp of null is treated like false. For a writable case the close is handed to a
		/// blocking CloseCaseViewModel popup. A read-only case closes at once; if its entity was
		/// changed anyway, BusinessLogicException is thrown after CaseViewClosed has already been
		/// raised. The change flag is captured before that event fires.
		/// </summary>
		private void CloseCaseView(bool? closeApp)
		{
			if (!CanCloseCaseView())
			{
				throw new InvalidOperationException();
			}

			if (_caseAccessor.CaseEntity.EntityTreeManager.IsOpenAsWritable)
			{
				// Edits are applied before validation, and the validation result travels into the
				// popup as haveValidationErrors.
				ApplyChanges();

				var haveValidationErrors = !ValidateUserInput();

				// ReSharper disable once RedundantBoolCompare
				var closeApplication = closeApp == true;

				var closeCaseViewModel = new CloseCaseViewModel(_caseAccessor.CaseEntity, haveValidationErrors, closeApplication, UISettings.CreateSubBag("CloseCaseView"));

				closeCaseViewModel.Canceled += CloseCaseViewModelCanceled;
				closeCaseViewModel.CaseClosed += CloseCaseViewModelCaseClosed;

				// ReSharper disable once RedundantBoolCompare
				if (closeApp == true)
				{
					// Event handlers run in subscription order: this one runs after
					// CloseCaseViewModelCaseClosed has removed the popup and raised
					// CaseViewClosed, then closes the window only if the command allows it.
					closeCaseViewModel.CaseClosed += (p1, p2) =>
																					 {
																						 var command = RootContext.RequestWindowCloseCommand;

																						 if (command.CanExecute(null))
																						 {
																							 command.Execute(null);
																						 }
																					 };
				}

				RootContext.EnqueueBlockingPopupViewModel(closeCaseViewModel);
			}
			else
			{
				var caseEntityHasBeenChanged = _caseAccessor.CaseEntity.IsChanged();
				InvokeCaseViewClosed();

				if (caseEntityHasBeenChanged)
				{
					throw new BusinessLogicException(NonLocalizableCaseViewStrings.ReadOnlyEntityWasChanged);
				}
			}
		}

		/// <summary>
		/// The sender is the popup that was enqueued, so casting it identifies which blocking popup
		/// to remove.
		/// </summary>
		private void CloseCaseViewModelCanceled(object sender, EventArgs e)
		{
			RootContext.RemoveBlockingPopupViewModel((IBlockingPopup)sender);
		}

		private void CloseCaseViewModelCaseClosed(object sender, CaseClosedEventArgs e)
		{
			RootContext.RemoveBlockingPopupViewModel((IBlockingPopup)sender);
			InvokeCaseViewClosed();
		}

		#endregion

		#region ChangeLayout

		/// <summary>
		/// Only Portrait and Landscape are accepted, and only while the waveforms tab is selected
		/// and has finished loading.
		/// </summary>
		private bool CanChangeLayout(WaveformsViewLayout layout)
		{
			switch (layout)
			{
				case WaveformsViewLayout.Portrait:
				case WaveformsViewLayout.Landscape:

					return _selectedCasePresentationViewModel is WaveformsViewModel && _selectedCasePresentationViewModel.IsSuccessfullyLoaded;

				default:

					return false;
			}
		}

		/// <summary>
		/// The two Is*Selected properties read the tab's Layout, and their DependsOnProperty only
		/// follows selection changes. Hence the explicit notifications after Layout changes.
		/// </summary>
		private void ChangeLayout(WaveformsViewLayout layout)
		{
			if (!CanChangeLayout(layout))
			{
				throw new InvalidOperationException();
			}

			((WaveformsViewModel)_selectedCasePresentationViewModel).Layout = layout;

			NotifyPropertyChanged("IsLandscapeWaveformsViewLayoutSelected");
			NotifyPropertyChanged("IsPortraitWaveformsViewLayoutSelected");
		}

		#endregion

		#region OpenAttachmentsView

		private bool CanOpenAttachmentsView()
		{
			return !AsyncTaskManager.HasRunningTasks
				&& !RootContext.HasBlockingPopup;
		}

		/// <summary>
		/// The attachments pane lives in its own PopupRootContextViewModel. The close request
		/// removes that container, which is also the object that was enqueued.
		/// </summary>
		private void OpenAttachmentsView()
		{
			if (!CanOpenAttachmentsView())
			{
				throw new InvalidOperationException();
			}

			var popupRootContainer = new PopupRootContextViewModel();

			var attachmentsPaneVM = new AttachmentsPaneViewModel(popupRootContainer, _caseAccessor.CaseEntity.Attachments, false);
			var closablePopupVM = new ClosablePopupContainerViewModel(popupRootContainer, LocalizableMainWindowStrings.PopupWindowTitleCaseAttachments, attachmentsPaneVM);
			popupRootContainer.PopupViewModel = closablePopupVM;

			closablePopupVM.CloseRequested +=
				(s, e) => RootContext.RemoveBlockingPopupViewModel(popupRootContainer);

			RootContext.EnqueueBlockingPopupViewModel(popupRootContainer);
		}

		#endregion

		#region AnnotateInitialRhythm

		/// <summary>
		/// Also requires a writable case, the waveforms tab selected, and the InitialRhythm
		/// data-entry field not hidden in the repository configuration.
		/// </summary>
		private bool CanAnnotateInitialRhythm()
		{
			return !AsyncTaskManager.HasRunningTasks
				&& !RootContext.HasBlockingPopup
                && _caseAccessor.CaseEntity.EntityTreeManager.IsOpenAsWritable
				&& SelectedCasePresentationViewModel is WaveformsViewModel
				&& !_caseAccessor.CaseEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.InitialRhythm).IsHidden;
		}

		private void AnnotateInitialRhythm()
		{
			if (!CanAnnotateInitialRhythm())
			{
				throw new InvalidOperationException();
			}

			var popup = new InitialRhythmAnnotationViewModel(RootContext, _caseAccessor.CaseEntity);

			// The popup removes itself from the blocking queue when it raises Finished.
			popup.Finished += (s, e) => RootContext.RemoveBlockingPopupViewModel(popup);

			RootContext.EnqueueBlockingPopupViewModel(popup);
		}

		#endregion

		#region SaveCase

		/// <summary>
		/// Requires a writable case that has changed and input that validates. ValidateUserInput
		/// runs before the writable check, but it returns true for read-only cases, so the order
		/// does not change the result.
		/// </summary>
		private bool CanSaveCase()
		{
			return !RootContext.HasBlockingPopup
				&& !AsyncTaskManager.HasRunningTasks
				&& ValidateUserInput()
				&& _caseAccessor.CaseEntity.EntityTreeManager.IsOpenAsWritable
				&& _caseAccessor.CaseEntity.IsChanged();
		}

		private void SaveCase()
		{
			if (!CanSaveCase())
			{
				throw new InvalidOperationException();
			}

			// Tab edits must reach the entity before the save operation writes it out. Skipping
			// this step would save the entity without the latest edits.
			ApplyChanges();

			var operationVM = new NonCancellableBlockingOperationViewModel(
				RootContext,
				LocalizableMainWindowStrings.SaveCaseOperationLabel,
				LocalizableMainWindowStrings.SaveCaseOperationFailedLabel,
				dispatcher =>
				{
					_caseAccessor.CaseEntity.RepositorySession.CaseDataAccessor.SaveCase(_caseAccessor.CaseEntity, true);
				});

			operationVM.StartOperation();
		}

		#endregion

		#region LaunchDisplayConfig

		/// <summary>
		/// Display configuration is available only on the waveforms or CPR tab.
		/// </summary>
		private bool CanLaunchDisplayConfig()
		{
			return !AsyncTaskManager.HasRunningTasks
				&& !RootContext.HasBlockingPopup
				&& (SelectedCasePresentationViewModel is WaveformsViewModel
							|| SelectedCasePresentationViewModel is CPRViewModel);
		}

		private void LaunchDisplayConfig()
		{
			if (!CanLaunchDisplayConfig())
			{
				throw new InvalidOperationException();
			}

			// Setting the signal only hands control to the view. The refresh happens in
			// LaunchDisplayConfigSignal_OnSignalReset once the view resets it.
			_launchDisplayConfigSignal.Set();
		}

		/// <summary>
		/// A false ProcessingResult means nothing to refresh. Otherwise the selected tab's active
		/// viewer is told the color scheme changed; on the waveforms tab this waits until the
		/// device report has loaded. Single() succeeds because the constructor builds exactly one
		/// waveforms tab, and a CPR tab exists whenever it is the selected one.
		/// </summary>
		private void LaunchDisplayConfigSignal_OnSignalReset(object sender, SignalResetEventArgs<bool> e)
		{
			if (!e.ProcessingResult)
			{
				return;
			}

		    if (SelectedCasePresentationViewModel is WaveformsViewModel)
			{
				var waveformsViewModel = CasePresentationViewModels.OfType<WaveformsViewModel>().Single();
				var deviceReportVM = waveformsViewModel.SelectedDeviceReportViewModel;
				if (deviceReportVM != null)
				{
					deviceReportVM.RunWhenLoaded(
						() =>
						{
							var viewerContainerViewModel = deviceReportVM.ViewerContainerViewModel;
							if (viewerContainerViewModel != null)
							{
								viewerContainerViewModel.OnColorSchemeChanged();
							}
						});
				}
		    }
		    else if (SelectedCasePresentationViewModel is CPRViewModel)
		    {
		        var cprViewModel = CasePresentationViewModels.OfType<CPRViewModel>().Single();
		        var selectedReport = cprViewModel.SelectedReport;
		        if (selectedReport != null && selectedReport.SelectedView != null)
		        {
		            selectedReport.SelectedView.OnColorSchemeChanged();
		        }
		    }
		}

		/// <summary>
		/// Selecting the waveforms tab applies the previous tab's edits and requests a load. The
		/// report named in the event is then selected, and once loaded the viewer moves to
		/// e.DeviceTime.
		/// </summary>
		private void CprViewContainerViewModel_OnNavigate(NavigateToContinuousReportEventArgs e)
		{
			var waveformsVM = CasePresentationViewModels.OfType<WaveformsViewModel>().Single();
			SelectedCasePresentationViewModel = waveformsVM;
			waveformsVM.ReportsViewModel.SelectSingleReport(e.ReportEntity);
			var deviceReportVM = waveformsVM.SelectedDeviceReportViewModel;

			if (deviceReportVM != null)
			{
				deviceReportVM.RunWhenLoaded(() => deviceReportVM.ViewerContainerViewModel.SetCurrentWaveformPosition(e.DeviceTime, true, true));
			}
		}

        #endregion

		#region Public Properties

		/// <summary>
		/// Each command is built on first read and cached. Its action runs inside HandleExceptions,
		/// and it takes a bool? closeApp parameter.
		/// </summary>
		public ICommand CloseCaseViewCommand
		{
			get
			{
				return _closeCaseViewCommand
					?? (_closeCaseViewCommand = new DelegateCommand<bool?>(
								closeApp => HandleExceptions(() => CloseCaseView(closeApp)),
								closeApp => CanCloseCaseView()));
			}
		}

		public ICommand SaveCaseCommand
		{
			get
			{
				return _saveCaseCommand
					?? (_saveCaseCommand = new DelegateCommand(
								() => HandleExceptions(SaveCase),
								CanSaveCase));
			}
		}

		public ICommand ChangeWaveformsLayoutCommand
		{
			get
			{
				return _changeWaveformsLayoutCommand
					?? (_changeWaveformsLayoutCommand = new DelegateCommand<WaveformsViewLayout>(
								l => HandleExceptions(() => ChangeLayout(l)),
								CanChangeLayout));
			}
		}

		public ICommand OpenAttachmentsViewCommand
		{
			get
			{
				return _openAttachmentsViewCommand
					?? (_openAttachmentsViewCommand = new DelegateCommand(
								() => HandleExceptions(OpenAttachmentsView),
								CanOpenAttachmentsView));
			}
		}

		public ICommand AnnotateInitialRhythmCommand
		{
			get
			{
				return _annotateInitialRhythmCommand
					?? (_annotateInitialRhythmCommand = new DelegateCommand(
								() => HandleExceptions(AnnotateInitialRhythm),
								CanAnnotateInitialRhythm));
			}
		}

		/// <summary>
		/// Forwards the waveforms tab's own command, or null on other tabs. DependsOnProperty makes
		/// bindings re-read it when the selection changes.
		/// </summary>
		[DependsOnProperty("SelectedCasePresentationViewModel")]
		public ICommand ReAnnotateCPRDataCommand
		{
			get
			{
				var viewModel = _selectedCasePresentationViewModel as WaveformsViewModel;
				return viewModel != null
					? viewModel.ReAnnotateCPRDataCommand
					: null;
			}
		}

		[DependsOnProperty("SelectedCasePresentationViewModel")]
		public ICommand ReApplyEcgFilterCommand
		{
			get
			{
				var viewModel = _selectedCasePresentationViewModel as WaveformsViewModel;
				return viewModel != null
					? viewModel.ReApplyEcgFilterCommand
					: null;
			}
		}

		public ICommand LaunchDisplayConfigCommand
		{
			get
			{
				return _launchDisplayConfigCommand
					?? (_launchDisplayConfigCommand = new DelegateCommand(
								  () => HandleExceptions(LaunchDisplayConfig),
								  CanLaunchDisplayConfig));
			}
		}

		public CaseDataAccessor CaseAccessor
		{
			get { return _caseAccessor; }
		}

		/// <summary>
		/// Returns the tab array itself, so Add or Remove on this list throws
		/// NotSupportedException.
		/// </summary>
		public IList<LazyLoadableChildAsyncViewModel> CasePresentationViewModels
		{
			get { return _casePresentationViewModels; }
		}

		/// <summary>
		/// The value must be null or one of the tabs, otherwise ArgumentOutOfRangeException is
		/// thrown. Only a real change applies the previous tab's edits and requests a load of the
		/// new one. For example, switching from data entry to waveforms applies data-entry edits
		/// and loads waveforms, while setting waveforms again does nothing.
		/// </summary>
		public CasePresentationViewModel SelectedCasePresentationViewModel
		{
			get { return _selectedCasePresentationViewModel; }

			set
			{
				if (value != null && CasePresentationViewModels.IndexOf(value) < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				var prevCasePresentationViewModel = _selectedCasePresentationViewModel;

				if (ChangeRefProperty("SelectedCasePresentationViewModel", ref _selectedCasePresentationViewModel, value))
				{
					if (prevCasePresentationViewModel != null)
					{
						prevCasePresentationViewModel.ApplyChanges();
					}

					if (value != null)
					{
						value.RequestLoad();
					}
				}
			}
		}

		public UIPropertyBag UISettings
		{
			get { return _uiSettings; }
		}

		[DependsOnProperty("SelectedCasePresentationViewModel")]
		public bool IsLandscapeWaveformsViewLayoutSelected
		{
			get
			{
				var viewModel = _selectedCasePresentationViewModel as WaveformsViewModel;
				return viewModel != null
					? viewModel.Layout == WaveformsViewLayout.Landscape
					: false;
			}
		}

		[DependsOnProperty("SelectedCasePresentationViewModel")]
		public bool IsPortraitWaveformsViewLayoutSelected
		{
			get
			{
				var viewModel = _selectedCasePresentationViewModel as WaveformsViewModel;
				return viewModel != null
					? viewModel.Layout == WaveformsViewLayout.Portrait
					: false;
			}
		}

		#endregion

		#region Private Fields

		private readonly UIPropertyBag _uiSettings;
		/// <summary>
		/// The reference this instance owns, released in Dispose.
		/// </summary>
		private readonly RefCounted<ICaseEntity> _caseEntityRef;
		private readonly CaseDataAccessor _caseAccessor;
		/// <summary>
		/// Two or three tabs, fixed at construction.
		/// </summary>
		private readonly CasePresentationViewModel[] _casePresentationViewModels;
		/// <summary>
		/// Null after construction with CaseViewMode.None, or with CPR mode while the CPR feature
		/// is disabled.
		/// </summary>
		private CasePresentationViewModel _selectedCasePresentationViewModel;
		private readonly CaseViewStatusBarViewModel _statusBarViewModel;
		private readonly CaseExportViewModel _caseExportViewModel;
		private readonly bool _allowTechnicalSupport;

		/// <summary>
		/// Command caches, filled on first read of their properties.
		/// </summary>
		private DelegateCommand<bool?> _closeCaseViewCommand;
		private DelegateCommand _saveCaseCommand;
		private DelegateCommand<WaveformsViewLayout> _changeWaveformsLayoutCommand;
		private DelegateCommand _openAttachmentsViewCommand;
		private DelegateCommand _annotateInitialRhythmCommand;

		private DelegateCommand _launchDisplayConfigCommand;
		private readonly Signal<bool> _launchDisplayConfigSignal;

		#endregion

		#region Printing

		#region Printing

		public CaseViewStatusBarViewModel StatusBarViewModel
		{
			get { return _statusBarViewModel; }
		}

		public CaseExportViewModel CaseExportViewModel
		{
			get { return _caseExportViewModel; }
		}

		/// <summary>
		/// Exposed so the view can react to Set and report back through a reset.
		/// </summary>
		public Signal<bool> LaunchDisplayConfigSignal
		{
			get { return _launchDisplayConfigSignal; }
		}

		public bool IsEcgFilteringEnabled { get; private set; }

		public bool AllowTechnicalSupport
		{
			get { return _allowTechnicalSupport; }
		}

		#endregion

		#region Printing Settings

		/// <summary>
		/// Print mode starts at Preview. Each print signal's reset handler clears its data and
		/// reports failure.
		/// </summary>
		private void InitializePrinting()
		{
			PrintMode = PrintMode.Preview;

			_printCaseReportSignal.SignalReset += PrintCaseReportSignal_OnSignalReset;
			_printDeviceReportSignal.SignalReset += PrintDeviceReportSignal_OnSignalReset;
			_printCPRViewReportSignal.SignalReset += PrintCPRViewReportSignal_OnSignalReset;
			_printCurrentViewSignal.SignalReset += PrintCurrentViewSignalSignalReset;
		}

		/// <summary>
		/// Builds one print job from the quick-report dialog's flags. In preview mode the blocking
		/// operation is hosted on the dialog's own RootContext, and in print mode on this
		/// workspace's. Entries go into a dictionary through Add, which throws ArgumentException if
		/// two sections produce the same printed-type key.
		/// </summary>
		private void ProcessQuickReports(QuickReportViewModel quickReportViewModel, PrintMode printMode, Action onPreviewClosed)
		{
			var deviceReportEntities = new Dictionary<LNPrintedReportType, IReportEntity>();
			var rootContext = (printMode == PrintMode.Preview) ? quickReportViewModel.RootContext : RootContext;
			var printCaseReportSettingsHolder = new PrintCaseReportSettingsHolder();

			if (quickReportViewModel.CurrentReport)
			{
				PrintCurrentReport(printCaseReportSettingsHolder, ref deviceReportEntities);
			}

			if (quickReportViewModel.EventLog)
			{
				var waveformsViewModel = SelectedCasePresentationViewModel as WaveformsViewModel;
				if (waveformsViewModel != null)
				{
					// The event log's time zero is taken from the waveforms tab's time-zero event
					// when one exists. Otherwise the holder keeps its own value.
					var zeroEvent = waveformsViewModel.EventsViewModel.TimeZeroEvent;
					if (zeroEvent != null)
					{
						printCaseReportSettingsHolder.EventLogTimeZero = zeroEvent.AdjustedEventTime;
					}
				}

				printCaseReportSettingsHolder.IsEventLogReportReportSelected = true;
			}

			if (quickReportViewModel.TestLog)
			{
				var waveformsVM = SelectedCasePresentationViewModel as WaveformsViewModel;
				var cprVM = SelectedCasePresentationViewModel as CPRViewModel;

				// Both casts are of the same selected tab, so at most one of cprVM and waveformsVM
				// is non-null. The report comes from whichever tab is showing.
				IReportEntity report = null;
				// При печати нескольких тестлоговых отчетов в качестве текущего выбранного отчета будет браться тот,
				// что извлечен из последней View
				if (cprVM != null && cprVM.SelectedReport != null)
				{
					report = cprVM.SelectedReport.ReportEntity;
				}
				else if (waveformsVM != null && waveformsVM.SelectedDeviceReportViewModel != null)
				{
					report = waveformsVM.SelectedDeviceReportViewModel.ReportEntity;
				}

				if (report != null)
				{
					var mainReport = report;
					// A TrueCPR test log prints the sibling REPORT_TYPE_TRUE_CPR_SYSTEM report under that
					// report's own printed type. Nothing is queued when there is no such sibling.
					// SingleOrDefault throws if there is more than one.
					if (mainReport.Type == ReportType.REPORT_TYPE_TRUE_CPR)
					{
						var offlineLNDDAReport = mainReport.ParentDevicePatientRecord.Reports.SingleOrDefault(it => it.Type == ReportType.REPORT_TYPE_TRUE_CPR_SYSTEM);
						if (offlineLNDDAReport != null)
						{
							deviceReportEntities.Add(offlineLNDDAReport.Type.ToLNPrintedReportType(), offlineLNDDAReport);
						}
					}
					else
					{
						// For a non-TrueCPR report, a REPORT_TYPE_TEST_LOG sibling in the same
						// device patient record is preferred; otherwise the selected report itself
						// is queued. Either way the key is LN_TESTLOG_REPORTS. SingleOrDefault
						// throws if more than one sibling matches.
						var actualReportWithCPRSummary = mainReport.ParentDevicePatientRecord.Reports.SingleOrDefault(it => it.Type == ReportType.REPORT_TYPE_TEST_LOG);
						if (actualReportWithCPRSummary != null)
						{
							mainReport = actualReportWithCPRSummary; // This is required to print Test Log with disabled CPR Summary View
						}

						deviceReportEntities.Add(LNPrintedReportType.LN_TESTLOG_REPORTS, mainReport);
					}
				}
				else
				{
					// With no report selected, as on the data-entry tab, no entity is queued.
					// Instead the test-log printed type is marked selected in the settings holder.
					printCaseReportSettingsHolder.SetLNDeviceReportTypeSelected(LNPrintedReportType.LN_TESTLOG_REPORTS, true);
				}
			}

			ProcessCaseReports(printCaseReportSettingsHolder, printMode, rootContext, deviceReportEntities, onPreviewClosed);
		}

		/// <summary>
		/// Tries the waveforms tab, then the CPR tab, then data entry. The &amp;&amp;
		/// short-circuits, so the first source that returns true is the only one used.
		/// </summary>
		private void PrintCurrentReport(PrintCaseReportSettingsHolder printCaseReportSettings, ref Dictionary<LNPrintedReportType, IReportEntity> deviceReportsPrintQueue)
		{
			if (!PrintCurrentReportFromWaveformsView(printCaseReportSettings, ref deviceReportsPrintQueue) && !PrintCurrentReportFromCPRView(printCaseReportSettings, deviceReportsPrintQueue))
			{
				PrintCurrentReportFromDataEntryView(printCaseReportSettings);
			}
		}

		/// <summary>
		/// Returns false when the waveforms tab is not selected or it has no report. Otherwise it
		/// copies the viewer's print settings into the holder, queues the report and returns true.
		/// </summary>
		private bool PrintCurrentReportFromWaveformsView(PrintCaseReportSettingsHolder printCaseReportSettings,
																										 ref Dictionary<LNPrintedReportType, IReportEntity> deviceReportsPrintQueue)
		{
			// The type stays Unknown for REPORT_TYPE_TEST_LOG, REPORT_TYPE_TRUE_CPR_SYSTEM and REPORT_TYPE_AUDIT, or when
			// the viewer container is not of the expected type. The report is still queued under
			// that key unless it is a static report.
			var lngReportType = LNPrintedReportType.Unknown;

			var waveformsPresentationVM = SelectedCasePresentationViewModel as WaveformsViewModel;

			// Checking if "Waveforms" tab is open
			if (waveformsPresentationVM == null)
			{
				return false;
			}

			var deviceReportVM = waveformsPresentationVM.SelectedDeviceReportViewModel;

			// Checking if any device report is selected
			if (deviceReportVM == null)
			{
				return false;
			}

			IReportEntity reportEntity = deviceReportVM.ReportEntity;

			switch (reportEntity.Type)
			{
				case ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE:
				case ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY:
				case ReportType.REPORT_TYPE_TYPE85:

					var continuousViewerContainerVM = deviceReportVM.ViewerContainerViewModel as ContinuousViewContainerViewModel;
					if (continuousViewerContainerVM != null)
					{
						printCaseReportSettings.ContinuousSweepSpeed = continuousViewerContainerVM.SweepSpeedSelectionViewModel.SweepSpeed;
						printCaseReportSettings.ContinuousEcgFilterId = continuousViewerContainerVM.EcgFilterId;
						printCaseReportSettings.ContinuousEcgFilterName = continuousViewerContainerVM.EcgFilterName;
						printCaseReportSettings.ContinuousImpedanceViewMode = continuousViewerContainerVM.ImpedanceViewMode;

						var isCprSummaryReport = continuousViewerContainerVM.IsContinuousSummaryViewSelected;

						// The same continuous viewer prints as LN_CONTSUMMARY_REPORTS when its
						// summary view is selected, and as LN_CONTINUOUS_REPORTS otherwise.
						lngReportType = isCprSummaryReport
															? LNPrintedReportType.LN_CONTSUMMARY_REPORTS
															: LNPrintedReportType.LN_CONTINUOUS_REPORTS;

						// Both assignments are deferred LINQ queries. They read scales and shown
						// channels when enumerated, not at this point.
						printCaseReportSettings.ScaleInfos =
							continuousViewerContainerVM.ScaleSelectionViewModels.Select(vm => vm.SelectedScale.Value);

						printCaseReportSettings.SelectedContinuousRegions =
							continuousViewerContainerVM.ChannelControlViewModels.Where(channelViewModel => channelViewModel.IsShown)
							                           .Select(region => region.Channel);

						printCaseReportSettings.IsContinuousWithCVEventsSelected = continuousViewerContainerVM.AreCPREventsShown;
					}

					break;

				case ReportType.REPORT_TYPE_TWELVE_LEAD:
					// Unlike the other viewer types, a missing twelve-lead container throws
					// ArgumentException instead of skipping the settings.
					var twelveLeadViewModel = deviceReportVM.ViewerContainerViewModel as TwelveLeadViewContainerViewModel;
					if (twelveLeadViewModel == null)
					{
						throw new ArgumentException("twelveLeadViewModel");
					}

					printCaseReportSettings.TwelveLeadFormat = twelveLeadViewModel.SelectedTwelveLeadFormat.Value;
					printCaseReportSettings.TwelveLeadType = twelveLeadViewModel.SelectedTwelveLeadType.Value;
					lngReportType = LNPrintedReportType.LN_TWELVELEAD_REPORTS;
					break;

				case ReportType.REPORT_TYPE_TRUE_CPR:
					var trueCPRViewContainerVM = deviceReportVM.ViewerContainerViewModel as TrueCPRViewContainerViewModel;
					if (trueCPRViewContainerVM != null)
					{
						printCaseReportSettings.SelectedTrueCPRChannels = trueCPRViewContainerVM.TrueCPRChannelSelectionViewModel.SelectedChannels;
						printCaseReportSettings.ContinuousSweepSpeed = trueCPRViewContainerVM.SweepSpeedSelectionViewModel.SelectedSweepSpeed.Value;
						printCaseReportSettings.TrueCPRViewer = trueCPRViewContainerVM.TrueCPRViewer;
						lngReportType = LNPrintedReportType.LNPrintedReport_TrueCpr_Continuous;
					}
					break;

				case ReportType.REPORT_TYPE_STANDARD:
					lngReportType = LNPrintedReportType.LN_CODESUMMARY_REPORTS;
					break;

				case ReportType.REPORT_TYPE_TEST_LOG:
				case ReportType.REPORT_TYPE_TRUE_CPR_SYSTEM:
				case ReportType.REPORT_TYPE_AUDIT:
					break;
			}

			// Runs after the switch, so a static report is always queued under Static, whatever
			// key the switch chose.
			if (ReportTypeHelper.IsStaticReport(reportEntity.Type))
			{
				lngReportType = LNPrintedReportType.Static;
			}

			// The dictionary is still empty here when reached from PrintCurrentReport, so this
			// first Add cannot collide.
			deviceReportsPrintQueue.Add(lngReportType, deviceReportVM.ReportEntity);
			return true;
		}

		/// <summary>
		/// Returns false unless the CPR tab has both a selected report and a selected view. The
		/// view type is enabled in the holder together with the tab's patient-info and dials
		/// settings, then mapped to a printed type. ByPeriod, ByMinute and TrueCPR map to their own
		/// keys, and any other type stays Unknown.
		/// </summary>
		private bool PrintCurrentReportFromCPRView(PrintCaseReportSettingsHolder printCaseReportSettings, Dictionary<LNPrintedReportType, IReportEntity> deviceReportPrintQueue)
		{
			var cprPresentationVM = SelectedCasePresentationViewModel as CPRViewModel;

			if (cprPresentationVM == null)
			{
				return false;
			}

			var cprReportVM = cprPresentationVM.SelectedReport;

			if (cprReportVM == null || cprReportVM.SelectedView == null)
			{
				return false;
			}

            var reportType = cprReportVM.SelectedView.Type;

		    printCaseReportSettings.SetCprReportPrintSettings(reportType, true);
			printCaseReportSettings.SetSuppressPatientInfo(reportType, cprPresentationVM.SuppressPatientInfo);
			printCaseReportSettings.SetShowCPRDials(reportType, cprPresentationVM.ShowCPRDials);

			LNPrintedReportType lngReportType = LNPrintedReportType.Unknown;

			switch (reportType)
			{
				case CPRReportType.ByPeriod:
					lngReportType = LNPrintedReportType.LN_CPRTIMESUMMARY_REPORTS;
					break;
				case CPRReportType.ByMinute:
					lngReportType = LNPrintedReportType.LN_CPRSUMMARY_REPORTS;
					break;
				case CPRReportType.TrueCPR:
					lngReportType = LNPrintedReportType.LN_COMPRESSIONSUMMARY_REPORTS;
					break;
			}

			deviceReportPrintQueue.Add(lngReportType, cprReportVM.ReportEntity);

			return true;
		}

		/// <summary>
		/// Data entry queues no entity. It only flags the case report in the holder.
		/// </summary>
		private void PrintCurrentReportFromDataEntryView(PrintCaseReportSettingsHolder printCaseReportSettings)
		{
			var dataEntryPresentationVM = SelectedCasePresentationViewModel as DataEntryViewModel;

			// При наличии открытой View Data Entry осуществлять ее печать 
			if (dataEntryPresentationVM != null)
			{
				printCaseReportSettings.IsCaseReportReportSelected = true;
			}
		}

		/// <summary>
		/// Runs the print or preview as a non-cancellable blocking operation on the given root
		/// context. The manager receives the four setter callbacks through which rendered data
		/// flows back into this view model.
		/// </summary>
		private void ProcessCaseReports(IPrintCaseReportSettingsHolder printCaseCaseReportSettingsHolder, PrintMode printMode, IRootContext rootContext, IDictionary<LNPrintedReportType, IReportEntity> reportEntities, Action onPreviewClosed)
		{
			var deviceReportsPrinter = new DeviceReportsPrintingManager(printCaseCaseReportSettingsHolder, printMode, SetCaseReportData, SetDeviceReportData, SetCPRViewReportData, SetNumberOfReportsToPreview);

			// Read here, on the thread calling this method, and passed to every Process call
			// inside the operation.
			var currentDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

			var operationVM = new NonCancellableBlockingOperationViewModel(
				rootContext,
				LocalizableCaseListStrings.LoadingSummaryReportDataOperationTitle,
				LocalizableCaseListStrings.LoadingSummaryReportDataOperationFailedTitle,
				dispatcher =>
				{
					if (reportEntities != null)
					{
						// Each queued entity is processed and its printed type then cleared in the
						// holder, before ProcessDeviceReports runs over the whole case. With null
						// reportEntities, as on the case-reports settings path, only that final
						// call runs.
						deviceReportsPrinter.SetNumberOfReportsToPreview(reportEntities.Count);
						foreach (var deviceReportType in reportEntities.Keys)
						{
							deviceReportsPrinter.ProcessDeviceReport(currentDispatcher, deviceReportType, reportEntities[deviceReportType]);
							printCaseCaseReportSettingsHolder.SetLNDeviceReportTypeSelected(deviceReportType, false);
						}
					}

					deviceReportsPrinter.ProcessDeviceReports(currentDispatcher, CaseAccessor.CaseEntity);
				});

			operationVM.StartOperation();

			if (onPreviewClosed != null)
			{
				// onPreviewClosed runs when the blocking operation reports Finished.
				operationVM.Finished += (s, e) => onPreviewClosed();
			}
		}

		/// <summary>
		/// Callback used by the printing manager. It stores the data and mode, then sets the
		/// signal; the view prints or previews and resets it, and
		/// PrintCaseReportSignal_OnSignalReset clears the data again.
		/// </summary>
		public void SetCaseReportData(ICaseReportData reportData, PrintMode printMode)
		{
			CaseReportData = reportData;
			PrintMode = printMode;
			_printCaseReportSignal.Set();
		}

		public void SetDeviceReportData(IDeviceReportData reportData, PrintMode printMode)
		{
			DeviceReportData = reportData;
			PrintMode = printMode;
			_printDeviceReportSignal.Set();
		}

		public void SetCPRViewReportData(ICPRViewReportData reportData, PrintMode printMode)
		{
			CPRViewReportData = reportData;
			PrintMode = printMode;
			_printCPRViewReportSignal.Set();
		}

		/// <summary>
		/// Carries no report data, only Preview mode and the signal, so what gets printed is
		/// decided on the view side.
		/// </summary>
		private void SetCurrentViewData()
		{
			PrintMode = PrintMode.Preview;
			_printCurrentViewSignal.Set();
		}

		/// <summary>
		/// A false ProcessingResult becomes a ResuscitationSuiteException carrying the localized
		/// "cannot be printed" message.
		/// </summary>
		private static void PrintCurrentViewSignalSignalReset(object sender,
			SignalResetEventArgs<bool> e)
		{
			if (!e.ProcessingResult)
			{
				throw new ResuscitationSuiteException(LocalizableCaseListStrings.ReportCannotBePrinted);
			}
		}

		/// <summary>
		/// The data is cleared before the result is checked, so a failed print does not leave stale
		/// data bound.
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

		private void PrintCaseReportSignal_OnSignalReset(object sender, SignalResetEventArgs<bool> e)
		{
			CaseReportData = null;
			if (!e.ProcessingResult)
			{
				throw new ResuscitationSuiteException(LocalizableCaseListStrings.ReportCannotBePrinted);
			}
		}

		#endregion

		#region Commands

		/// <summary>
		/// Uses the stricter CanPrintingFromToolBar. The dialog and current-view commands only need
		/// CanPrint.
		/// </summary>
		public ICommand PrintingFromToolBarCommand
		{
			get
			{
				return _printingFromToolBarCommand
					?? (_printingFromToolBarCommand = new DelegateCommand(
								() => HandleExceptions(PrintingFromToolBar),
								CanPrintingFromToolBar));
			}
		}

		public ICommand PrintCaseReportsCommand
		{
			get
			{
				return _printCaseReportsCommand
					?? (_printCaseReportsCommand = new DelegateCommand(
								() => HandleExceptions(PrintCaseReports),
								CanPrint));
			}
		}

		public ICommand PrintCurrentViewCommand
		{
			get
			{
				return _printCurrentViewCommand
					?? (_printCurrentViewCommand = new DelegateCommand(
								() => HandleExceptions(PrintCurrentView),
								CanPrint));
			}
		}

		#endregion

		#region PrintingFromToolBar

		private bool CanPrintingFromToolBar()
		{
			// These are casts of one selected tab, so at most one of the three is non-null.
			var waveformsVM = SelectedCasePresentationViewModel as WaveformsViewModel;
			var cprVM = SelectedCasePresentationViewModel as CPRViewModel;
			var dataEntryVM = SelectedCasePresentationViewModel as DataEntryViewModel;

			// From the toolbar, data entry is always printable. A waveforms report is printable if
			// selected, free of long gaps and not REPORT_TYPE_AUDIT. The CPR tab is printable once a
			// report and a view are selected.
			return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks
			       && (dataEntryVM != null || ((waveformsVM != null) && (waveformsVM.SelectedDeviceReportViewModel != null)
			                                   && (!ReportMergeHelper.ContainsLongGaps(waveformsVM.SelectedDeviceReportViewModel.ReportEntity))
			                                   && (waveformsVM.SelectedDeviceReportViewModel.ReportEntity.Type != ReportType.REPORT_TYPE_AUDIT)) || ((cprVM != null)
			                                                                                                                                     && (cprVM.SelectedReport
			                                                                                                                                         != null)
			                                                                                                                                     && (cprVM.SelectedReport.SelectedView
			                                                                                                                                         != null)));
		}

		private bool CanPrint()
		{
			return !RootContext.HasBlockingPopup
			       && !AsyncTaskManager.HasRunningTasks;
		}

		/// <summary>
		/// Returns without error when no printer is available. Otherwise it queues the current
		/// report and always previews on this workspace's RootContext, with no preview-closed
		/// callback.
		/// </summary>
		private void PrintingFromToolBar()
		{
			if (!ApplicationWideServices.Lookup<IPrintingSettingsService>().EnsureIsPrinterAvailable())
			{
				return;
			}

			var deviceReportEntities = new Dictionary<LNPrintedReportType, IReportEntity>();
			var printCaseReportSettingsHolder = new PrintCaseReportSettingsHolder();

			PrintCurrentReport(printCaseReportSettingsHolder, ref deviceReportEntities);

			ProcessCaseReports(printCaseReportSettingsHolder, PrintMode.Preview, RootContext, deviceReportEntities, null);
		}

		/// <summary>
		/// Opens the report settings dialog. WaveformReportsSections[0] is the quick-report section
		/// and [1] the case-reports section. Print passes no callback, while preview forwards the
		/// dialog's onPreviewClosed.
		/// </summary>
		private void PrintCaseReports()
		{
			if (!CanPrint())
			{
				throw new InvalidOperationException();
			}

			// Asking for printer settings if no printer was selected
			if (!ApplicationWideServices.Lookup<IPrintingSettingsService>().EnsureIsPrinterAvailable())
			{
				return;
			}

			var popupRootContainer = new PopupRootContextViewModel();

			var caseViewReportsVM = new CaseViewReportsSettingsViewModel(
				UISettings.CreateSubBag("CaseViewReportsSettings"),
				popupRootContainer,
				_caseEntityRef.Value,
				settings => ProcessReport(settings, PrintMode.Print, null),
				(settings, onPreviewClosed) => ProcessReport(settings, PrintMode.Preview, onPreviewClosed));

			var quickReportVM = (QuickReportViewModel)caseViewReportsVM.WaveformReportsSections[0];

			// Repeats the toolbar's waveforms test: a report is selected, it is not an audit
			// report, and it has no long gaps. On other tabs the flag is left unchanged.
			var waveformsPresentationVM = SelectedCasePresentationViewModel as WaveformsViewModel;
			if (waveformsPresentationVM != null)
			{
				quickReportVM.IsCurrentReportPrintable = waveformsPresentationVM.SelectedDeviceReportViewModel != null
				                                         && waveformsPresentationVM.SelectedDeviceReportViewModel.ReportEntity.Type != ReportType.REPORT_TYPE_AUDIT
				                                         && !ReportMergeHelper.ContainsLongGaps(waveformsPresentationVM.SelectedDeviceReportViewModel.ReportEntity);
			}

			// Both sections' PopupClosed and the container's CloseRequested remove the same popup
			// container.
			caseViewReportsVM.WaveformReportsSections[0].PopupClosed += (s, e) => RootContext.RemoveBlockingPopupViewModel(popupRootContainer);
			caseViewReportsVM.WaveformReportsSections[1].PopupClosed += (s, e) => RootContext.RemoveBlockingPopupViewModel(popupRootContainer);

			RemoveUnavailableEcgChannels(caseViewReportsVM);

			var popupVM = new ClosablePopupContainerViewModel(popupRootContainer, LocalizableReportsPrintingStrings.WaveformReportsDialogCaption, caseViewReportsVM);
			popupRootContainer.PopupViewModel = popupVM;

			popupVM.CloseRequested += (s, e) => RootContext.RemoveBlockingPopupViewModel(popupRootContainer);

			RootContext.EnqueueBlockingPopupViewModel(popupRootContainer);
		}

		/// <summary>
		/// Dispatches on the settings type. The case-reports path queues no individual entities.
		/// Any other settings type throws InvalidOperationException.
		/// </summary>
		private void ProcessReport(ReportSettingsViewModelBase settingsVm, PrintMode mode, Action onPreviewClosed)
		{
			if (settingsVm is QuickReportViewModel)
			{
				ProcessQuickReports((QuickReportViewModel)settingsVm, mode, onPreviewClosed);
			}
			else if (settingsVm is CaseReportsSettingsViewModel)
			{
				var caseReportsVM = (CaseReportsSettingsViewModel)settingsVm;
				ProcessCaseReports(caseReportsVM.PrintCaseReportSettingsHolder, mode, caseReportsVM.RootContext, null, onPreviewClosed);
			}
			else
			{
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Removes from the case-reports section every region whose channel the continuous viewer
		/// marks as unable to be shown. Single throws unless exactly one region matches the
		/// channel.
		/// </summary>
		private void RemoveUnavailableEcgChannels(CaseViewReportsSettingsViewModel caseViewReportsSettingsViewModel)
		{
			// получить viewmodel waveformsview
			var waveformsPresentationVM = SelectedCasePresentationViewModel as WaveformsViewModel;

			if (waveformsPresentationVM == null)
			{
				return;
			}

			// получить viewmodel отчета
			var deviceReportVM = waveformsPresentationVM.SelectedDeviceReportViewModel;

			if (deviceReportVM == null)
			{
				return;
			}

			IReportEntity reportEntity = deviceReportVM.ReportEntity;

			// Only Continuous and Analysis reports are covered here, not REPORT_TYPE_TYPE85.
			if ((reportEntity.Type == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE)
					|| (reportEntity.Type == ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY))
			{
				var continuousViewerContainerVM = deviceReportVM.ViewerContainerViewModel as ContinuousViewContainerViewModel;

				if (continuousViewerContainerVM != null)
				{
					var continuousReportAvailableRegions = ((CaseReportsSettingsViewModel)caseViewReportsSettingsViewModel.WaveformReportsSections[1]).Regions;

					foreach (var channelViewModel in continuousViewerContainerVM.ChannelControlViewModels)
					{
						if (!channelViewModel.CanBeShown)
						{
							continuousReportAvailableRegions.Remove(
								continuousReportAvailableRegions.Single(channelSelectionVm => channelSelectionVm.RegionId == channelViewModel.Channel));
						}
					}
				}
			}
		}

		/// <summary>
		/// Requires an available printer, then hands off to the view through the current-view
		/// signal in Preview mode.
		/// </summary>
		private void PrintCurrentView()
		{
			if (!CanPrint())
			{
				throw new InvalidOperationException();
			}

			// Asking for printer settings if no printer was selected
			if (!ApplicationWideServices.Lookup<IPrintingSettingsService>().EnsureIsPrinterAvailable())
			{
				return;
			}

			SetCurrentViewData();
		}

		#endregion

		#region Private Fields

		private DelegateCommand _printingFromToolBarCommand;
		private DelegateCommand _printCaseReportsCommand;
		private DelegateCommand _printCurrentViewCommand;
		private PrintMode _printMode;
		/// <summary>
		/// Set through SetNumberOfReportsToPreview, which the printing manager calls with the
		/// number of queued entities.
		/// </summary>
		private int _numberOfReportsToPreview;

		#endregion

		#region Public Properties

		/// <summary>
		/// Non-null only between the manager's callback and the view's signal reset. Changes raise
		/// property notification for bindings.
		/// </summary>
		public ICaseReportData CaseReportData
		{
            get { return _caseReportData; }
			private set 
            {
                ChangeRefProperty("CaseReportData", ref _caseReportData, value);
            }
		}

		public IDeviceReportData DeviceReportData
		{
            get { return _deviceReportData; }
			private set 
            {
                ChangeRefProperty("DeviceReportData", ref _deviceReportData, value);
            }
		}

        public ICPRViewReportData CPRViewReportData
        {
            get { return _cprViewReportData; }
            private set
            {
                ChangeRefProperty("CPRViewReportData", ref _cprViewReportData, value);
            }
        }

		public PrintMode PrintMode
		{
			get { return _printMode; }
			private set 
            {
                ChangeValueProperty("PrintMode", ref _printMode, value);
            }
		}

		public int NumberOfReportsToPreview
		{
			get { return _numberOfReportsToPreview; }
			private set 
            {
                ChangeValueProperty("NumberOfReportsToPreview", ref _numberOfReportsToPreview, value);
            }
		}

		/// <summary>
		/// Public so it can be passed to DeviceReportsPrintingManager as a callback.
		/// </summary>
		public void SetNumberOfReportsToPreview(int numberOfReportsToPreview)
		{
			NumberOfReportsToPreview = numberOfReportsToPreview;
		}

		#endregion

		#region Private Fields

		private ICaseReportData _caseReportData;
        private IDeviceReportData _deviceReportData;
		private ICPRViewReportData _cprViewReportData;
		private readonly Signal<bool> _printCurrentViewSignal;
        private readonly Signal<bool> _printCaseReportSignal;
        private readonly Signal<bool> _printDeviceReportSignal;
	    private readonly Signal<bool> _printCPRViewReportSignal;
		#endregion

		#region Public properties

		/// <summary>
		/// The view listens to these signals, processes the matching data and resets them with its
		/// result.
		/// </summary>
		public Signal<bool> PrintCurrentViewSignal
		{
			get { return _printCurrentViewSignal; }
		}

        public Signal<bool> PrintCPRViewReportSignal
        {
            get { return _printCPRViewReportSignal; }
        }

        public Signal<bool> PrintCaseReportSignal
        {
            get { return _printCaseReportSignal; }
        }

		public Signal<bool> PrintDeviceReportSignal
		{
			get { return _printDeviceReportSignal; }
		}

		#endregion

		#endregion Printing
	}
}
