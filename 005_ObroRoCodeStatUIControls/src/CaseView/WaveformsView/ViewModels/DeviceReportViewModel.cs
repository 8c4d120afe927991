/*
 * Shows one device report by picking a viewer container view model that matches the report's type,
 * and passes that container's status bar items on to its own listeners. The constructor checks and
 * stores the case accessor, report and UI settings. It also subscribes to the report's parent
 * device patient record so that TimeAdjustment can be announced again whenever the record changes.
 * LoadAsync, the override the lazy-loading base class defines, builds the container inside an
 * async task and hands either the container or the caught error to a completion step, which sets
 * ViewerContainerViewModel or reports a failed load. Setting that property activates the new
 * container and copies its status bar items, raising StatusBarItemsChanged; Dispose releases the
 * container and removes the record subscription.
 */
namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels {
    using System;
    using System.Windows;
    using System.Windows.Threading;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using ObroRo.CSS.ToolBox;
    using ObroRo.CSS.ToolBox.DebugUtils;
    using ObroRo.Interop.LifenetInterfaceDefs;
    using ObroRo.CodeStat.UI.Controls.BusinessLogic;
    using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
    using ObroRo.Common.Presentation.StatusBar;
    using ObroRo.Common.Presentation.UISettings;
    using ObroRo.CodeStat.Presentation.Core;
    using ObroRo.Common.Presentation.MVVMCore;
    using ObroRo.CodeStatDataModel.Entities;
    using ObroRo.CodeStatDataModel.Abstract;
    using ObroRo.CodeStatDataModel.Events;
    using ObroRo.CodeStatDataModel.Entities.Abstract;


    public class DeviceReportViewModel : LazyLoadableChildAsyncViewModel, IStatusBarItemsSource {
        #region Constructors
        public DeviceReportViewModel(IRootContext rootContext, CaseDataAccessor caseAccessor, IReportEntity reportEntity, UIPropertyBag uiSettings)
            : base(rootContext) {
            DebugHelper.TrackInstanceCreated(this);
            try {
                if (caseAccessor == null) {
                    throw new ArgumentNullException("caseAccessor");
                }
                if (reportEntity == null) {
                    throw new ArgumentNullException("reportEntity");
                }
                if (uiSettings == null) {
                    throw new ArgumentNullException("uiSettings");
                }

                _caseAccessor = caseAccessor;
                _reportEntity = reportEntity;
                _uiSettings = uiSettings;
                // The subscription keeps this instance referenced by the record until Dispose
                // removes it.
                _reportEntity.ParentDevicePatientRecord.Changed += ParentDevicePatientRecordChanged;
            }
            catch {
                // If a check or the subscription fails, Dispose runs before the rethrow, so a
                // partly built instance is still cleaned up.
                DebugHelper.LogExceptions(Dispose);
                throw;
            }
        }
        #endregion

        #region Public properties
        public ViewerContainerViewModel ViewerContainerViewModel {
            get { return _viewerContainerViewModel; }
            private set {
                // Activation and the status bar refresh happen only when the reference actually
                // changes, so assigning the same container twice does not activate it again.
                if (ChangeRefProperty("ViewerContainerViewModel", ref _viewerContainerViewModel, value)) {
                    if (value != null) {
                        value.Activate();
                    }
                    // Runs for null as well, so clearing the container also clears StatusBarItems.
                    UpdateStatusBarItems();
                }
            }
        }

        public IReportEntity ReportEntity {
            get { return _reportEntity; }
        }

        public TimeSpan TimeAdjustment {
            // The record stores the offset in days; for example 2 becomes a TimeSpan of 48 hours.
            get { return TimeSpan.FromDays(_reportEntity.ParentDevicePatientRecord.ActualTimeAdjustmentInDays); }
        }

        public UIPropertyBag UISettings {
            get { return _uiSettings; }
        }
        #endregion

        #region IStatusBarItemsSource Members
        public event EventHandler StatusBarItemsChanged;

        private void InvokeStatusBarItemsChanged() {
            // Copying the delegate to a local keeps the null check and the call on the same
            // subscriber list even if handlers are removed in between.
            var handler = StatusBarItemsChanged;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        public ReadOnlyObservableCollection<StatusBarItemViewModel> StatusBarItems {
            get { return _statusBarItems; }
            private set {
                // Listeners hear StatusBarItemsChanged only when the collection reference differs,
                // not when items inside it change.
                if (ChangeRefProperty("StatusBarItems", ref _statusBarItems, value)) {
                    InvokeStatusBarItemsChanged();
                }
            }
        }

        private void UpdateStatusBarItems() {
            // A container that does not expose status bar items leaves this view model with null
            // StatusBarItems rather than an empty collection.
            var statusBarItemsSource = _viewerContainerViewModel as IStatusBarItemsSource;
            StatusBarItems = (statusBarItemsSource != null) ? statusBarItemsSource.StatusBarItems : null;
        }
        #endregion

        private void ParentDevicePatientRecordChanged(object sender, ChangedEventArgs e) {
            // TimeAdjustment has no backing field, so any change to the record is announced for
            // bindings to read it again.
            NotifyPropertyChanged("TimeAdjustment");
        }

        #region Protected methods
        protected override void Dispose(bool disposing) {
            // Repeated Dispose calls return at once, so the container is disposed and the handler
            // removed at most once.
            if (IsDisposed) return;
            try {
                if (disposing) {
                    if (ViewerContainerViewModel != null) ViewerContainerViewModel.Dispose();
                    // _reportEntity is null only when the constructor threw on a null argument
                    // before the subscription was made.
                    if (_reportEntity != null) _reportEntity.ParentDevicePatientRecord.Changed -= ParentDevicePatientRecordChanged;
                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally {
                // The base dispose runs even if releasing the container or unsubscribing throws.
                base.Dispose(disposing);
            }
        }

        protected override void LoadAsync() {

            //  Do not set pending requests to blocking pending, there are cases 
            //  where we will wait for command to complete.
            AsyncTaskManager.RunAsyncTask(() => {
                Exception exception = null;
                ViewerContainerViewModel containerViewModel;
                try {
                    // Each report type maps to one container class and a settings sub-bag named
                    // after it, so each container kind keeps its own UI settings.
                    switch (_reportEntity.Type) {
                        case ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE:
                        case ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY:
                        case ReportType.REPORT_TYPE_TYPE85:
                            containerViewModel = new ContinuousViewContainerViewModel(RootContext, _caseAccessor, _reportEntity, UISettings.CreateSubBag("ContinuousViewContainer"));
                            break;
                        case ReportType.REPORT_TYPE_SHOCK:
                        case ReportType.REPORT_TYPE_PRINTER:
                        case ReportType.REPORT_TYPE_PACE:
                        case ReportType.REPORT_TYPE_ANALYSIS:
                        case ReportType.REPORT_TYPE_CHECK_PATIENT:
                        case ReportType.REPORT_TYPE_ALARM:
                        case ReportType.REPORT_TYPE_ANNOTATION:
                        case ReportType.REPORT_TYPE_INITIAL_RHYTHM:
                        case ReportType.REPORT_TYPE_ANALYSIS_END:
                            containerViewModel = new StaticViewContainerViewModel(RootContext, _caseAccessor, _reportEntity, UISettings.CreateSubBag("StaticViewContainer"));
                            break;
                        case ReportType.REPORT_TYPE_TWELVE_LEAD:
                            containerViewModel = new TwelveLeadViewContainerViewModel(RootContext, _caseAccessor, _reportEntity, UISettings.CreateSubBag("TwelveLeadViewContainer"));
                            break;
                        case ReportType.REPORT_TYPE_TREND_SUMMARY:
                            containerViewModel = new TrendViewContainerViewModel(RootContext, _caseAccessor, _reportEntity, UISettings.CreateSubBag("TrendViewContainer"));
                            break;
                        case ReportType.REPORT_TYPE_AUDIT:
                            containerViewModel = new AudioPlayerContainerViewModel(RootContext, _caseAccessor, _reportEntity, UISettings.CreateSubBag("AudioPlayerContainer"));
                            break;
                        case ReportType.REPORT_TYPE_TRUE_CPR:
                            containerViewModel = new TrueCPRViewContainerViewModel(RootContext, _caseAccessor, _reportEntity, UISettings.CreateSubBag("TrueCPRViewContainer"));
                            break;
                        default:
                            // Unlisted report types throw here and are caught below, ending the
                            // load with an error message instead of a container.
                            throw new InvalidOperationException(string.Format(LocalizableCaseViewStrings.ReportTypeIsNotSupportedFormatString, _reportEntity.Type));
                    }
                }
                catch (Exception error) {
                    // Errors from this switch or from a container constructor are carried in the
                    // result rather than thrown out of the task.
                    exception = error;
                    containerViewModel = null;
                }
                // The anonymous type lets the completion delegate read both Error and
                // ViewerContainerViewModel with their static types.
                return new { Error = exception, ViewerContainerViewModel = containerViewModel };
                

            }, result => {
                // A failed load leaves ViewerContainerViewModel unset and passes true with the
                // formatted message to SetLoadingFinished.
                if (result.Error != null) {
                    string message = string.Format(LocalizableCaseViewStrings.CannotLoadDeviceReportViewFormatString, AppEventLogger.GetShortExceptionMessage(result.Error));
                    SetLoadingFinished(true, message);
                }
                else {
                    // The container is assigned before SetLoadingFinished, so it is already
                    // activated and its status bar items published when loading is marked done.
                    ViewerContainerViewModel = result.ViewerContainerViewModel;
                    SetLoadingFinished();
                }
            });
        }
        #endregion

        private readonly CaseDataAccessor _caseAccessor;
        private readonly IReportEntity _reportEntity;
        /// <summary>
        /// Owned by this view model: disposed in Dispose and replaced only through the
        /// ViewerContainerViewModel setter.
        /// </summary>
        private ViewerContainerViewModel _viewerContainerViewModel;
        /// <summary>
        /// Taken from the current container, never created here.
        /// </summary>
        private ReadOnlyObservableCollection<StatusBarItemViewModel> _statusBarItems;
        private readonly UIPropertyBag _uiSettings;
    }
}
