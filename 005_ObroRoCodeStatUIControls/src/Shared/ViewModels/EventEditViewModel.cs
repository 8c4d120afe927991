using System;
using System.Windows.Input;

using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;

using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CSS.ToolBox.DebugUtils;
using System.Windows;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    /// <summary>
    /// Provides a view model of a wizard-like page (with "Cancel" and "OK" buttons)
    /// allowing to edit certain properties of a <see cref="CaseEventEntity"/>.    
    /// </summary>
    /// <seealso cref="CaseEventEntity"/>
    public class EventEditViewModel : ChildAsyncViewModel, IBlockingPopup
    {
        #region Private properties

        /// <summary>
        /// Provides a way to access the case events.
        /// </summary>
        private readonly CaseDataAccessor _caseAccessor;

        /// <summary>
        /// Indicates whether editing an existing event, or creating a new event.
        /// </summary>
        private readonly Boolean _isEditingExistingEvent;

        /// <summary>
        /// The event being edited.
        /// </summary>
        private readonly ICaseEventEntity _sourceEvent;

        /// <summary>
        /// Property "Cancel".
        /// </summary>
        private DelegateCommand _cancelCommand;

        /// <summary>
        /// Property "Ok".
        /// </summary>
        private DelegateCommand _okCommand;

        /// <summary>
        /// Property "Delete".
        /// </summary>
        private DelegateCommand _deleteCommand;

        /// <summary>
        /// Event editing context.
        /// </summary>
        private EventEditingContext _eventEditingContext;

        /// <summary>
        /// This is created once per popup for the source event. OK asks it whether the event can be
        /// updated and then applies the changes through it.
        /// </summary>
        private readonly EventEditControlViewModel _eventEditControlViewModel;
        #endregion

        #region Public API

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        public bool TryClose()
        {
            // Closing means cancelling, so closing while creating a new event discards that event.
            // While asynchronous tasks run, nothing happens and false is returned.
            bool canCancel = CanExecuteCancel();
            if (canCancel)
            {
                ExecuteCancel();
            }
            return canCancel;
        }

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Note: using static factory method to avoid virtual call from constructor to overriden HandleEventSourceChanged method.
        /// </summary>
        private EventEditViewModel(IRootContext rootContext, CaseDataAccessor caseAccessor, ICaseEventEntity sourceEvent, Boolean isEditingExistingEvent)
            : base(rootContext)
        {
            // The matching TrackInstanceDisposed call is in Dispose.
            DebugHelper.TrackInstanceCreated( this );
            try
            {
                if (sourceEvent == null)
                {
                    throw new ArgumentNullException("sourceEvent");
                }
                if (caseAccessor == null)
                {
                    throw new ArgumentNullException("caseAccessor");
                }

                _caseAccessor = caseAccessor;
                _isEditingExistingEvent = isEditingExistingEvent;

                _sourceEvent = sourceEvent;

                this.DisplayName = LocalizableSharedStrings.EventEditTitle;

                // The editing context must exist before the control view model is created. It is
                // opened only for events bound to a single report.
                TryCreateEventEditingContext();
                _eventEditControlViewModel = new EventEditControlViewModel( this._sourceEvent, rootContext );
            }
            catch
            {
                // The caller never receives this instance, so it is disposed here before
                // rethrowing.
                this.Dispose( );
                throw;
            }
        }

        /// <summary>
        /// For events not bound to a single report, _eventEditingContext stays null. Cancel, OK and
        /// Delete all check for that.
        /// </summary>
        private void TryCreateEventEditingContext()
        {
            IReportEntity report = _sourceEvent.GetSingleBoundReport();
            if (report != null)
            {
                _eventEditingContext = _caseAccessor.GetWaveformAnnotationHelper(report).StartEventEditing(_sourceEvent);
            }
        }

        /// <summary>
        /// Creates new.
        /// </summary>                
        /// <param name="rootContext">The root context.</param>
        /// <param name="caseAccessor">The case accessor.</param>
        /// <param name="sourceEvent">The source event.</param>
        /// <returns>The new instance of the <see cref="EventEditViewModel"/> class.</returns>
        public static EventEditViewModel ForExistingEvent(IRootContext rootContext, CaseDataAccessor caseAccessor, ICaseEventEntity sourceEvent)
        {
            if ( caseAccessor == null )
            {
                throw new ArgumentNullException( "caseAccessor" );
            }
            if (sourceEvent == null)
            {
                throw new ArgumentNullException("sourceEvent");
            }
            
            
            // The constructor is private, so these factories are the only way to create an
            // instance.
            return new EventEditViewModel(rootContext, caseAccessor, sourceEvent, true);
        }

        /// <summary>
        /// Creates new.
        /// </summary>                
        /// <param name="rootContext">The root context.</param>
        /// <param name="caseAccessor">The case accessor.</param>
        /// <param name="parentReport">The report where the event is being created.</param>
        /// <param name="newEventDeviceTime">The time of the new event, in the Device's time.</param>
        /// <returns>
        /// The new instance of the <see cref="EventEditViewModel"/> class.
        /// </returns>
        public static EventEditViewModel ForNewEvent(IRootContext rootContext, CaseDataAccessor caseAccessor, IReportEntity parentReport, DateTime newEventDeviceTime)
        {
            if (caseAccessor == null)
            {
                throw new ArgumentNullException("caseAccessor");
            }
            if (parentReport == null)
            {
                throw new ArgumentNullException("parentReport");
            }
            
            // The new marker event is added to the case right away at the given device time.
            // Because _isEditingExistingEvent is false, Cancel deletes it again.
            ICaseEventEntity newEvent = caseAccessor.CaseEntity.Events.CreateNewReportBound(EventType.EvMarkerInserted, parentReport, newEventDeviceTime);

            return new EventEditViewModel(rootContext, caseAccessor, newEvent, false);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(Boolean disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            try
            {
                if (disposing)
                {
                    DebugHelper.TrackInstanceDisposed( this );
                }
            }
            finally
            {
                base.Dispose(disposing);
            }

        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when this instance is closed.
        /// </summary>
        public event EventHandler Finished;

        /// <summary>
        /// Raises the <see cref="Finished"/> event.
        /// </summary>
        private void FinishEditing()
        {
            if (Finished != null)
            {
                Finished(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Interface Properties

        #region Cancel command

        /// <summary>
        /// Gets the command for cancelling the current view.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // The command is created on first use. Exceptions from Cancel go through
                // HandleExceptions.
                return this._cancelCommand ?? ( this._cancelCommand = new DelegateCommand( ( ) => this.HandleExceptions( this.ExecuteCancel ), this.CanExecuteCancel ) );
            }
        }

        /// <summary>
        /// Determines whether the Cancel command can be executed.
        /// </summary>
        private Boolean CanExecuteCancel()
        {
            // Unlike OK and Delete, Cancel is allowed in read-only mode.
            return !this.AsyncTaskManager.HasRunningTasks;
        }

        /// <summary>
        /// Executes the Cancel command.
        /// </summary>
        private void ExecuteCancel()
        {
            // TryClose can call this directly without going through the command, so the condition
            // is checked again here.
            if (!CanExecuteCancel())
            {
                throw new InvalidOperationException();
            }

            if (!_isEditingExistingEvent)
            {
                // Only an event created by ForNewEvent is removed. Cancelling an edit of an
                // existing event leaves that event in the case.
                _caseAccessor.CaseEntity.Events.Delete(SourceEvent);
            }

            // The context is set to null after it is ended, so it is never cancelled or completed
            // twice.
            if (_eventEditingContext != null) { _eventEditingContext.CancelEditing(); _eventEditingContext = null; }

            this.FinishEditing();
        }
        #endregion

        #region Ok command
        
        /// <summary>
        /// Gets the command for OK'ing the current view.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return this._okCommand ?? ( this._okCommand = new DelegateCommand( ( ) => this.HandleExceptions( this.ExecuteOk ), this.CanExecuteOk ) );
            }
        }

        /// <summary>
        /// Determines whether the OK command can be executed.
        /// </summary>        
        private Boolean CanExecuteOk()
        {

            // OK needs a writable case, no running tasks, and the control view model's approval of
            // the edited values.
            return !this.AsyncTaskManager.HasRunningTasks && !IsReadOnlyMode && this._eventEditControlViewModel.CanUpdateEvent();
        }

        /// <summary>
        /// Executes the OK command.
        /// </summary>        
        private void ExecuteOk()
        {
            if (!CanExecuteOk())
            {
                throw new InvalidOperationException();
            }

            // The editing context is completed with the event returned here, not with SourceEvent.
            ICaseEventEntity newEvent = _eventEditControlViewModel.UpdateEvent();
            if ( _eventEditingContext != null)
            {
                _eventEditingContext.CompleteEditing( newEvent ); _eventEditingContext = null;
            }

            this.FinishEditing();
        }
        #endregion

        #region Delete command

        /// <summary>
        /// Gets the command for deleting the current event.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return this._deleteCommand ?? ( this._deleteCommand = new DelegateCommand( ( ) => this.HandleExceptions( this.ExecuteDelete ), this.CanExecuteDelete ) );
            }
        }

        /// <summary>
        /// Determines whether the Delete command can be executed.
        /// </summary>
        private Boolean CanExecuteDelete()
        {
            // Device events can never be deleted from this popup.
            return !this.AsyncTaskManager.HasRunningTasks && !IsReadOnlyMode && !SourceEvent.Template.IsDeviceEvent;
        }

        /// <summary>
        /// Executes the Delete command.
        /// </summary>
        private void ExecuteDelete()
        {
            if (!CanExecuteDelete())
            {
                throw new InvalidOperationException();
            }

            // Any answer other than Yes leaves the event and the editing context untouched.
            MessageBoxResult result = OnRequestDisplay(
                String.Format(LocalizableSharedStrings.EventListEventDeletingConfirmationFormatString, SourceEvent.GetFullSingleLineLabel()),
                MessageBoxButton.YesNo,
                MessageBoxImage.Exclamation);

            if (result != MessageBoxResult.Yes)
            {
                return;
            }

            // The editing context is ended before deletion. DeleteCaseEvent then picks the report
            // helper or the parent case based on the event's bound report.
            if (_eventEditingContext != null) { _eventEditingContext.CancelEditing(); _eventEditingContext = null; }

            _caseAccessor.DeleteCaseEvent(SourceEvent);

            this.FinishEditing();
        }
        #endregion

        public Boolean IsReadOnlyMode
		{
			// The popup is read-only whenever the case's entity tree is not open as writable.
			get { return !_caseAccessor.CaseEntity.EntityTreeManager.IsOpenAsWritable; }
		}

        public ICaseEventEntity SourceEvent { get { return this._sourceEvent; } }

		public EventEditControlViewModel EventEditControlViewModel  { get { return this._eventEditControlViewModel; } }

        #endregion

        /// <summary>
        /// Activating the popup needs no action.
        /// </summary>
        void IBlockingPopup.PopupActivated()
        {
            
        }
    }
}
