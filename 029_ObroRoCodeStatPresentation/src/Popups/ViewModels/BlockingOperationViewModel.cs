using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Resources;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract;
using ApplicationId = ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract.ApplicationId;

namespace ObroRo.CodeStat.Presentation.Popups.ViewModels
{
    /// <summary>
    /// Base V.M for type of Window that shows progress and optionally log messages before
    /// automatically closing when all work is finished.
    /// </summary>
    public abstract class
        BlockingOperationViewModel
        : ChildAsyncViewModel,
        IBlockingPopup
    {
        #region Fields

        private DelegateCommand _closeCommand;
        private readonly ObservableCollection<OperationLogMessageViewModel> _log;
        private DelegateCommand _showEventLogCommand;
        private readonly IApplicationLauncherService _applicationsLauncher;
        private OperationState _state;

        #endregion // Fields

        #region Events

        /// <summary>
        /// Event issued when the background operation has completed or canceled.
        /// </summary>
        public event EventHandler Finished;

        #endregion // Events

        #region Event Triggers

        /// <summary>
        /// Triggers the Finished event.
        /// </summary>
        private void InvokeFinished()
        {
            // Copied first so that a handler removed on another thread between the check and the
            // call cannot cause a null call.
            var handler = Finished;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion // Event Triggers

        #region Constructors

        /// <summary>
        /// Constructs a V.M. that derives from the base in which some work must be asynchronously done
        /// under a pop-up that does not reference an use-case argument.
        /// </summary>
        /// <param name="rootContext">Core services and root context provider.</param>
        /// <param name="operationLabel">User-visible title for <see cref="BlockingOperationViewModel"/> Window.</param>
        protected BlockingOperationViewModel(IRootContext rootContext, string operationLabel)
            : base(rootContext)
        {
            _log = new ObservableCollection<OperationLogMessageViewModel>();
            // Subscribed before any entry exists, so every change to Log raises HasLogMessages for
            // the view.
            _log.CollectionChanged += ErrorLogCollectionChanged;
            // The launcher is looked up once per instance and used by both the can-execute check
            // and the launch.
            _applicationsLauncher = ApplicationWideServices.Lookup<IApplicationLauncherService>();

            DisplayName = operationLabel;
        }

        #endregion // Constructors

        #region State management

        /// <summary>
        /// Represents the current state of the current operation.
        /// </summary>
        public enum OperationState
        {
            /// <summary>
            /// Internal only state - operation not started.
            /// </summary>
            NotStarted = 0,
            /// <summary>
            /// Operation started but not visible - view doesn't exist or not attached to UI.
            /// </summary>
            NotActivated,
            /// <summary>
            /// Operation started and processing async task(s).
            /// </summary>
            Running,
            /// <summary>
            /// Operation waiting for lockless asynchronous operation to complete.
            /// </summary>
            PendingCancel,
            /// <summary>
            /// Operation was canceled by user request.
            /// </summary>
            Canceled,
            /// <summary>
            /// Operation was completed successfully (excluding cancellation).
            /// </summary>
            Completed,
            /// <summary>
            /// Set by RequestClose after the operation has finished, and still counts as finished.
            /// </summary>
            Closed
        }

        /// <summary>
        /// Synchronization Object for state information
        /// </summary>
        private readonly object _stateLocker = new object();

        /// <summary>
        /// Gets the current <see cref="OperationState"/> for the instance.
        /// </summary>
        /// <see cref="OperationState"/>
        public OperationState State
        {
            get
            {
                // Reads and writes of _state go through _stateLocker. TryMoveToState reads State
                // while holding the same lock, which is allowed because Monitor locks are
                // reentrant.
                lock (_stateLocker)
                {
                    return _state;
                }
            }
            private set
            {
                lock (_stateLocker)
                {
                    ChangeValueProperty("State", ref _state, value);
                }
            }
        }

        /// <summary>
        /// Changes <see cref="State"/> property based on current internal state.
        /// </summary>
        /// <param name="newState">The new state to set.</param>
        /// <returns>True if requested state change is allowed, False otherwise.</returns>
        private bool TryMoveToState(OperationState newState)
        {
            // Allowed moves are NotStarted to NotActivated, NotActivated to Running and Running to
            // PendingCancel, each only from that exact state. Canceled, Completed and Closed are
            // set from any state, and NotStarted is never a target.
            lock (_stateLocker)
            {
                switch (newState)
                {
                    case OperationState.NotStarted:
                        return false;
                    case OperationState.NotActivated:
                        // goto case reuses the assignment below; newState, not Canceled, is the
                        // value stored.
                        if (State == OperationState.NotStarted)
                            goto case OperationState.Canceled;
                        return false;
                    case OperationState.Running:
                        if (State == OperationState.NotActivated)
                            goto case OperationState.Canceled;

                        return false;
                    case OperationState.PendingCancel:
                        if (State == OperationState.Running)
                            goto case OperationState.Canceled;

                        return false;
                    case OperationState.Canceled:
                    case OperationState.Completed:
                    case OperationState.Closed:
                        State = newState;
                        return true;
                    default:
                        throw new ArgumentOutOfRangeException("newState");
                }
            }
        }


        /// <summary>
        /// Indicates that an asynchronous nonblocking operation should be canceled.
        /// </summary>
        public virtual void SetPendingCancel()
        {
            // Throws unless the state is Running, so a second cancel request, or one after
            // completion, fails.
            if (!TryMoveToState(OperationState.PendingCancel))
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Called internally when the a pop-up should be closed after user cancel request or
        /// operation completion.
        /// </summary>
        protected void RequestClose()
        {
            try
            {
                // When this check throws, the finally block below repeats it and leaves the pop-up
                // open.
                if (!CanClose())
                    throw new InvalidOperationException();
            }
            finally
            {
                // Skipped when already Closed or not finished, so OnClosed runs once and the queue
                // removal is not repeated, since it throws for a missing item.
                if (CanClose())
                {
                    try
                    {
                        if (!TryMoveToState(OperationState.Closed))
                            throw new InvalidOperationException();
                        OnClosed();
                    }
                    finally
                    {
                        // In finally so the root queue is freed, and the next pop-up activated,
                        // even when OnClosed throws.
                        RootContext.RemoveBlockingPopupViewModel(this);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if <see cref="RequestClose"/> should be executed.
        /// </summary>
        /// <returns>True when the asynchronous operation has completed.</returns>
        private bool CanClose()
        {
            // False once Closed, which disables CloseCommand for a pop-up that is already closed.
            return IsFinished && (State != OperationState.Closed);
        }

        /// <summary>
        /// Called after the View is closed.
        /// </summary>
        protected virtual void OnClosed()
        {
        }

        /// <summary>
        /// Communicates to the view that the operation is finished and calls the <see cref="Finished"/> event, closing
        /// the Window.
        /// </summary>
        /// <param name="operationCanceled">True if the operation is canceled</param>
        protected virtual void SetFinished(bool operationCanceled)
        {
            if (!TryMoveToState(operationCanceled ? OperationState.Canceled : OperationState.Completed))
                throw new InvalidOperationException();

            // Raised after the state change, so handlers see IsFinished as true.
            InvokeFinished();
        }


        /// <summary>
        /// Starts a new asynchronous blocking operation.
        /// </summary>
        public void StartOperation()
        {
            // Only valid once, from NotStarted; a second call throws.
            if (!TryMoveToState(OperationState.NotActivated))
                throw new InvalidOperationException();

            // Enqueueing calls PopupActivated at once if this pop-up becomes active. The state
            // must already be NotActivated, or the move to Running fails and the work never
            // starts.
            RootContext.EnqueueBlockingPopupViewModel(this);
        }

        #endregion // State management

        #region Commands

		/// <summary>
		/// Command to close the Popup, disposing of the View.
		/// </summary>
		public ICommand CloseCommand
		{
			get
			{
				// Created once; CanClose doubles as its can-execute check.
				return _closeCommand ?? (_closeCommand =
					new DelegateCommand(
						() => HandleExceptions(RequestClose),
						CanClose));
			}
		}

        /// <summary>
        /// Command to launch the EventLogViewer.
        /// </summary>
        public ICommand ShowEventLogCommand
        {
            get
            {
                return _showEventLogCommand ?? (_showEventLogCommand =
                    new DelegateCommand(
                        () => HandleExceptions(ShowEventLog),
                        CanShowEventLogCommand));
            }
        }

        /// <summary>
        /// Determines if the EventLogViewer can be launched.
        /// </summary>
        /// <returns>True if the launch application can be run.</returns>
        private bool CanShowEventLogCommand()
        {
            return _applicationsLauncher.CanRunApplication(ApplicationId.EventViewer);
        }

        /// <summary>
        /// Executes the command to launch the EventLogViewer.
        /// </summary>
        private void ShowEventLog()
        {
            // Checked again because Execute can be called without consulting CanExecute.
            if (!CanShowEventLogCommand())
                throw new InvalidOperationException();

            _applicationsLauncher.RunApplication(ApplicationId.EventViewer);
        }

        #endregion // Commands

        #region Properties

        /// <summary>
        /// Indicates whether the background operation (NOT the pop-up) has been completed.
        /// </summary>
        [DependsOnProperty("State")]
        [SuppressMessage(category: "Microsoft.Maintainability", checkId: "CA1506", Justification =
            "Indeed big class, but when look at the contents the complexity is pretty low.")]
        public bool IsFinished
        {
            get
            {
                // PendingCancel counts as not finished, so the pop-up cannot close while the
                // worker is still stopping.
                switch (State)
                {
                    case OperationState.Canceled:
                    case OperationState.Completed:
                    case OperationState.Closed:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Indicates whether the background operation (NOT the pop-up) has been canceled.
        /// </summary>
        [DependsOnProperty("State")]
        public bool IsCanceled
        {
            get
            {
                return State == OperationState.Canceled;
            }
        }

        /// <summary>
        /// Indicates whether the background operation (NOT the pop-up) is waiting for cancel.
        /// </summary>
        [DependsOnProperty("State")]
        public bool PendingCancel
        {
            get
            {
                return State == OperationState.PendingCancel;
            }
        }

        #endregion // Properties

        #region Logging

        /// <summary>
        /// Error report list, shown in UI and logs problems that occured during blocking operation.
        /// </summary>
        public ObservableCollection<OperationLogMessageViewModel> Log
        {
            get { return _log; }
        }

        /// <summary>
        /// Adds an entry to the log list.
        /// </summary>
        /// <param name="dispatcher">Dispatcher to completes the adding operation on.</param>
        /// <param name="messageType">The severity type of the message.</param>
        /// <param name="messageText">The message text to convey.</param>
        public void AddLogEntry(Dispatcher dispatcher, OperationLogMessageViewModel.MessageType messageType, string messageText)
        {
			var newMessage = new OperationLogMessageViewModel(messageType, messageText);

            // Invoke waits until the UI thread has added the entry, because an
            // ObservableCollection bound to a WPF 4.0 view must be changed on the view's thread.
            dispatcher.Invoke(new Action(() => Log.Add(newMessage)));
        }

		/// <summary>
		/// Adds an entry to the log list.
		/// </summary>
		/// <param name="messageType">The severity type of the message.</param>
		/// <param name="messageText">The message text to convey.</param>
		public void AddLogEntry(OperationLogMessageViewModel.MessageType messageType, string messageText)
		{
			// Adds directly, so this overload must be called on the UI thread.
			Log.Add(new OperationLogMessageViewModel(messageType, messageText));
		}

        /// <summary>
        /// Adds an exception entry to the log list.
        /// </summary>
        /// <param name="dispatcher">Dispatcher to invoke view-bound code on.</param>
        /// <param name="error">The exception to log.</param>
        public void AddLogEntry(Dispatcher dispatcher, Exception error)
        {
            // Only the short form of the exception message is shown.
            AddLogEntry(
                dispatcher,
                OperationLogMessageViewModel.MessageType.Error,
                AppEventLogger.GetShortExceptionMessage(error));
        }

		/// <summary>
		/// Wires log-related property changes to notifying the view (via this class).
		/// </summary>
		private void ErrorLogCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			NotifyPropertyChanged("HasLogMessages");
		}

		/// <summary>
		/// Gets a value indicating whether any messages have been added to the log.
		/// </summary>
		public bool HasLogMessages
		{
			get { return Log.Count > 0; }
		}

        #endregion // Logging

        #region IBlockingPopup Implementation

        /// <summary>
        /// Indicates to this instance that the Popup has been activated and
        /// it is time to display the progress bar and perform the operation asynchronously.
        /// </summary>
        void IBlockingPopup.PopupActivated()
        {
            // Starts the operation once the view has come into view and queue it behind Loaded events,
            // that performs animations.
            if (TryMoveToState(OperationState.Running))
            {
                // Falls back to the calling thread's dispatcher when no WPF Application exists.
                Dispatcher dispatcher = ((Application.Current == null)
                    ? Dispatcher.CurrentDispatcher
                    : Application.Current.Dispatcher);
                // The state is already Running, so later activations from queue changes do not
                // start the work twice. Loaded priority queues the start behind the view's Loaded
                // work.
                dispatcher.BeginInvoke(
                    new Action(OnRunOperationAsync), DispatcherPriority.Loaded, null);
            }
        }

        /// <summary>
        /// Indicates that the popup cannot be closed until the background operation is completed.
        /// </summary>
        /// <returns>True when the popup can be closed.</returns>
        public bool TryClose()
        {
            // Ignoring any close event that does not result from a process-traceable event.
            return false;
        }

        #endregion // IBlockingPopup Implementation

        #region Abstract Methods

        /// <summary>
        /// Overridden by derived class to perform the work of this operation.
        /// </summary>
        protected abstract void OnRunOperationAsync();

        #endregion // Abstract Methods
    }
}
