using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Resources;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.Presentation.Popups.ViewModels
{
    /// <summary>
    /// Popup window that covers any concurrent synchronous (non-native)
    /// operation or an operation that must be performed without traversing
    /// to another Step and operate on a Case (e.g. Merge).
    /// </summary>
    public abstract class CancelableBlockingOperationViewModel
        : BlockingOperationViewModel
    {
        #region Fields

        private DelegateCommand _cancelCommand;
        private string _progressDetails;
        private int _progressPercentage;
        private bool _genericOptionValue;
        private bool _showGenericOption;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Constructs a V.M. that derives from the base in which some work must be asynchronously done
        /// under a pop-up that does not reference an use-case argument.
        /// </summary>
        /// <param name="rootContext">Core services and root context provider.</param>
        /// <param name="operationLabel">User-visible title for <see cref="BlockingOperationViewModel"/> Window.</param>
        protected CancelableBlockingOperationViewModel(IRootContext rootContext, string operationLabel)
            : base(rootContext, operationLabel)
        {
        }

        #endregion // Constructors

        #region Command Methods

        /// <summary>
        /// Requests a cancel of the async operation on this pop-up.
        /// </summary>
        private void RequestCancel()
        {
            // The CanExecute check is repeated because the state can change between the button
            // being enabled and the call. A cancel outside Running throws inside HandleExceptions.
            if (!CancelCommand.CanExecute(null))
                throw new InvalidOperationException();

            // Set before SetPendingCancel. The worker sees the pending cancel and calls
            // SetFinished, which then overwrites this text with the final canceled message rather
            // than the reverse.
            ProgressDetails = LocalizableStrings.CancelingOperation;

            SetPendingCancel();
        }

        #endregion // Command Methods

        #region Methods

        /// <summary>
        /// Updates the <see cref="ProgressPercentage"/> and <see cref="ProgressDetails"/> properties.
        /// </summary>
        /// <param name="percentage">The new progress percentage</param>
        /// <param name="progressDetails">The new progress text string</param>
        protected void SetProgress(int percentage, string progressDetails)
        {
			// There is no range check and the percentage is stored as given. The iterative
			// subclass passes 0 to 99, and SetFinished sets 100.
			ProgressPercentage = percentage;
			ProgressDetails = progressDetails;
        }

        /// <summary>
        /// Marks the popup as complete 
        /// </summary>
        /// <param name="operationCanceled">True if the operation is canceled</param>
        protected override void SetFinished(bool operationCanceled)
        {
            // Progress text and percentage are set before the base raises Finished, so handlers
            // see the final values.
            ProgressPercentage = 100;
            ProgressDetails = operationCanceled
                ? LocalizableStrings.OperationCanceled
                : LocalizableStrings.OperationCompleted;

            base.SetFinished(operationCanceled);
        }

        #endregion // Methods

        #region Properties

        /// <summary>
        /// Gets a command which requests a cancel of the background operation.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand =
                    new DelegateCommand(
                        () => HandleExceptions(RequestCancel),
                        CanRequestCancel));
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the cancel command can be executed.
        /// By default this is implemented based on the ViewModel <see cref="State"/>.
        /// </summary>
        /// <returns>True if the worker is running, false otherwise.</returns>
        protected virtual bool CanRequestCancel()
        {
            // Only Running allows cancel. After PendingCancel the command disables itself, which
            // also keeps SetPendingCancel from throwing on a second request.
            return (State == OperationState.Running);
        }

        /// <summary>
        /// Gets a textual representation of the progress being made by the background operation.
        /// </summary>
        public string ProgressDetails
        {
            get
            {
                return _progressDetails;
            }
            private set
            {
                ChangeRefProperty("ProgressDetails", ref _progressDetails, value);
            }
        }

        /// <summary>
        /// Gets a percentage value which indicates how much of the background operation is completed.
        /// </summary>
		public int ProgressPercentage
        {
            get
            {
                return _progressPercentage;
            }
            private set
            {
				ChangeValueProperty("ProgressPercentage", ref _progressPercentage, value);
            }
        }

		/// <summary>
		/// Gets a value that indicates whether the progress is deterministic.
		/// If this property is set, the progress indicator is indeterminate and <see cref="ProgressPercentage"/> is ignored.
		/// </summary>
		public virtual bool IsProgressIndeterminate
		{
			get { return false; }
		}

        /// <summary>
        /// Gets or sets a value that indicates whether the generic option is available
        /// in the popup window.
        /// </summary>
        public bool ShowGenericOption
        {
            get { return _showGenericOption; }
            // The iterative subclass reads this to decide whether to close on its own and whether
            // to run ProcessGenericOption on close.
            protected set { ChangeValueProperty("ShowGenericOption", ref _showGenericOption, value); }
        }

        /// <summary>
        /// Gets or sets a value for The generic option.
        /// </summary>
        public bool GenericOptionValue
        {
            get { return _genericOptionValue; }
            // Has a public setter so the view can store the user's choice.
            set { ChangeValueProperty("GenericOptionValue", ref _genericOptionValue, value); }
        }

        /// <summary>
        /// Gets the label of the generic option.
        /// The default implementation return null.
        /// </summary>
        public virtual string GenericOptionLabel
        {
            // Null by default; derived classes that show the option override it.
            get { return null; }
        }

        #endregion // Properties
    }
}
