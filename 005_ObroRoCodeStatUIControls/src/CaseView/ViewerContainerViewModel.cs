using System;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.Common.Presentation;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;

namespace ObroRo.CodeStat.UI.Controls.CaseView
{
    /// <summary>
    /// Base class for a view model for <see cref="WaveformsView.ViewerContainerControl"/>.
    /// </summary>
    public abstract class ViewerContainerViewModel : ChildAsyncViewModel
    {
        #region Class fields

        readonly CaseDataAccessor _caseAccessor;
        readonly IReportEntity _reportEntity;
        readonly IDeviceEpisodeReference _deviceEpisode;
        readonly UIPropertyBag _uiSettings;
        TimeSpan _timeAdjustment;
        DelegateCommand _editPrimaryEventCommand;
        string _errorText;
        NamedCommand _quickFixErrorCommand;
        #endregion

        /// <summary>
        /// Create default instance.
        /// </summary>
        /// <param name="rootContext">UI context for popups</param>
        /// <param name="caseAccessor">Accessor for case data</param>
        /// <param name="reportEntity">ReportEntity opened for editing</param>
        /// <param name="uiSettings">Property bag containing UI settings</param>
        protected ViewerContainerViewModel(IRootContext rootContext, CaseDataAccessor caseAccessor, IReportEntity reportEntity, UIPropertyBag uiSettings)
            : base(rootContext)
        {
        	// Paired with TrackInstanceDisposed in Dispose.
        	DebugHelper.TrackInstanceCreated(this);
            
            // On any failure the partly built instance is disposed before rethrowing. Dispose
            // tolerates null fields, so the episode reference and the Changed subscription are
            // released whatever step failed.
            try
            {
                if(caseAccessor == null)
                    throw new ArgumentNullException("caseAccessor"); //do not localize
                if(reportEntity == null)
                    throw new ArgumentNullException("reportEntity"); //do not localize
                if(uiSettings == null)
                    throw new ArgumentNullException("uiSettings"); //do not localize

                _caseAccessor = caseAccessor;
                _reportEntity = reportEntity;
                _uiSettings = uiSettings;
                // May return null; every use checks for it.
                _deviceEpisode = _reportEntity.CreateDeviceEpisodeReference();
                // Stored in days as a fraction; for example 0.5 gives 12 hours.
                _timeAdjustment = TimeSpan.FromDays(_reportEntity.ParentDevicePatientRecord.ActualTimeAdjustmentInDays);

                if(_deviceEpisode != null)
                    _deviceEpisode.CreateValueForcibly();

                // Removed in Dispose. Without it, later edits to the record would not reach
                // TimeAdjustment.
                _reportEntity.ParentDevicePatientRecord.Changed += ParentDevicePatientRecordChanged;
            }
            catch
            {
                DebugHelper.LogExceptions(Dispose);
                throw;
            }
        }

        void ParentDevicePatientRecordChanged(object sender, ChangedEventArgs e)
        {
            // Recomputed on any change of the record; OnTimeAdjustmentChanged only fires if the
            // resulting value differs.
            TimeAdjustment = TimeSpan.FromDays(_reportEntity.ParentDevicePatientRecord.ActualTimeAdjustmentInDays);
        }

        #region Commands

        /// <summary>
        /// Gets the command initiating edition of primary event.
        /// It can be executed if there is an existing primary event, no async task is executing
        /// and no other popup is blocking UI, otherwise nothing will happen.
        /// </summary>
        public ICommand EditPrimaryEventCommand
        {
            get
            {
                // Created once on first access; exceptions from the edit are routed through
                // HandleExceptions.
                return _editPrimaryEventCommand ?? (_editPrimaryEventCommand =
                    new DelegateCommand(() => HandleExceptions(EditPrimaryEvent), CanEditPrimaryEvent));
            }
        }

        bool CanEditPrimaryEvent()
        {
            // Editing is refused while async work runs, while another blocking popup is up, or
            // when there is no primary event.
            return !AsyncTaskManager.HasRunningTasks
                && !RootContext.HasBlockingPopup
                && ReportEntity.GetPrimaryEvent() != null;
        }

        void EditPrimaryEvent()
        {
            // Checked again because the state can change between CanExecute and Execute.
            if (!CanEditPrimaryEvent())
                throw new InvalidOperationException();

            StartEventEditing(ReportEntity.GetPrimaryEvent(), null);
        }

        /// <summary>
        /// Edits eventToEdit when given, otherwise creates a new event at newEventDeviceTime.
        /// Passing neither throws ArgumentException.
        /// </summary>
        protected void StartEventEditing(ICaseEventEntity eventToEdit, DateTime? newEventDeviceTime)
        {
            if (eventToEdit == null && !newEventDeviceTime.HasValue)
                throw new ArgumentException();

            var popupRootContainer = new PopupRootContextViewModel();

            EventEditViewModel eventEditVM = eventToEdit != null
                ? EventEditViewModel.ForExistingEvent(popupRootContainer, _caseAccessor, eventToEdit)
                : EventEditViewModel.ForNewEvent(popupRootContainer, _caseAccessor, ReportEntity, newEventDeviceTime.Value);

            popupRootContainer.PopupViewModel = eventEditVM;

            // Subscribed before enqueueing so the popup is always removed and its view model
            // disposed when editing finishes.
            eventEditVM.Finished += (s, e) =>
            {
                RootContext.RemoveBlockingPopupViewModel(popupRootContainer);
                eventEditVM.Dispose();
            };

            RootContext.EnqueueBlockingPopupViewModel(popupRootContainer);
        }
        #endregion

        public event EventHandler ColorSchemeChanged;

        public virtual void OnColorSchemeChanged()
        {
            // Local copy keeps the check and the call on the same delegate if a handler
            // unsubscribes in between.
            var local = ColorSchemeChanged;
            if (local != null)
                local(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing.
            if (IsDisposed)
                return;

            try
            {
                if (disposing)
                {
                    if (_deviceEpisode != null)
                        _deviceEpisode.Close();

                    if (_reportEntity != null)
                        _reportEntity.ParentDevicePatientRecord.Changed -= ParentDevicePatientRecordChanged;

                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                // Base disposal runs even if releasing the episode or unsubscribing throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Sets currently displayed position of waveform.
        /// </summary>
        /// <param name="positionDeviceTime">requested position in device time</param>
        /// <param name="resetPausePosition">Forces reset of the pause position</param>
        /// <param name="withOffset">Forces ECGReplay to actually pause at a position before the requested event time</param>
        /// <returns><code>true</code> if current waveform position was changed, <code>false</code> otherwise</returns>
        public virtual bool SetCurrentWaveformPosition(DateTime positionDeviceTime, bool resetPausePosition, bool withOffset)
        {
            // Default: no waveform, so the position never changes.
            return false;        
        }

        /// <summary>
        /// Stops auto rendering.
        /// </summary>
        public virtual void StopAnimation()
        {
        }

        #region Helper functions

        protected virtual void OnTimeAdjustmentChanged()
        {
        }

        /// <summary>
        /// Action to be carried out when the panel is activated.
        /// </summary>
        internal virtual void Activate()
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Returns whether Case is opened as read only.
        /// </summary>
        public bool IsReadOnlyMode
        {
            get { return !_reportEntity.EntityTreeManager.IsOpenAsWritable; }
        }

        /// <summary>
        /// Returns accessor for case data
        /// </summary>
        public CaseDataAccessor CaseAccessor
        {
            get { return _caseAccessor; }
        }

        /// <summary>
        /// Returns ReportEntity opened for edition.
        /// </summary>
        public IReportEntity ReportEntity
        {
            get { return _reportEntity; }
        }

        /// <summary>
        /// Returns or sets time adjustment used to show timestamp relevant for patient.
        /// <remarks>
        /// <para>Any change will invoke <see cref="OnTimeAdjustmentChanged"/>.</para>
        /// </remarks>
        /// </summary>
        public TimeSpan TimeAdjustment
        {
            get
            {
                return _timeAdjustment;
            }
            set
            {
                // OnTimeAdjustmentChanged runs only when the value actually changes.
                if(ChangeValueProperty("TimeAdjustment", ref _timeAdjustment, value))
                    OnTimeAdjustmentChanged();
            }
        }

        public IDeviceEpisodeReference DeviceEpisode
        {
            get { return _deviceEpisode; }
        }

        public UIPropertyBag UISettings
        {
            get { return _uiSettings; }
        }

        public string ErrorText
        {
            get
            {
                return _errorText;
            }
            protected set
            {
                ChangeRefProperty("ErrorText", ref _errorText, value);
            }
        }

        /// <summary>
        /// Returns whether the business entity has an error.
        /// </summary>
        [DependsOnProperty("ErrorText")]
        public bool HasError
        {
            // Both null and empty text mean no error. DependsOnProperty raises change notification
            // for this when ErrorText changes.
            get { return !string.IsNullOrEmpty(_errorText); }
        }

        public NamedCommand QuickFixErrorCommand
        {
            get
            {
                return _quickFixErrorCommand;
            }
            protected set
            {
                ChangeRefProperty("QuickFixErrorCommand", ref _quickFixErrorCommand, value);
            }
        }

        #endregion
    }
}
