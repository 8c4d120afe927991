using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Input;
using ObroRo.Common.Presentation.Behaviors;
using ObroRo.Common.Presentation.Core;
using ObroRo.CodeStat.Presentation.Resources;
using ObroRo.CSS.ToolBox.Events;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.Presentation.Core
{
	/// <summary>
	/// Root V.M. which provides core functionality for all child V.Ms.
	/// </summary>
	public class RootAsyncViewModel : AsyncViewModel, IRootContext
	{
		#region Fields and Properties

		private WindowCloseRequest _windowCloseRequest;
		private DelegateCommand _requestWindowCloseCommand;
		/// <summary>
		/// Queue of blocking pop-ups; only the first one is active at any point in time.
		/// A newly enqueued pop-up is placed first; when it is removed, the next one becomes active again.
		/// </summary>
		private readonly List<IBlockingPopup> _popupQueue = new List<IBlockingPopup>();

		#endregion // Fields and Properties

		#region Events

		/// <summary>
		/// This event is issued when any modal popup is launched (<see cref="HasBlockingPopup"/> is true)
		/// or all of the current ones have completed (<see cref="HasBlockingPopup"/> is false).
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> HasBlockingPopupChanged;

		#endregion // Events

		#region Event Triggers

		/// <summary>
		/// Triggers the HasBlockingPopupChanged event.
		/// </summary>
		/// <param name="newValue"></param>
		private void InvokeHasBlockingPopupChanged(bool newValue)
		{
			// The old value is passed as the negation of the new one. This holds because the event
			// is raised only when the queue becomes empty or non-empty.
			var handler = HasBlockingPopupChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs<bool>(!newValue, newValue));
		}

		#endregion // Event Triggers

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RootAsyncViewModel"/> class.
		/// </summary>
		protected RootAsyncViewModel(AsyncTaskManager asyncTaskManager = null)
			: base(asyncTaskManager)
		{
		}

		#endregion // Constructors

		#region Commands

		/// <summary>
		/// Gets a command that requests the attached Window to be closed.
		/// </summary>
		public ICommand RequestWindowCloseCommand
		{
			get
			{
				return _requestWindowCloseCommand ?? (_requestWindowCloseCommand =
					new DelegateCommand(
						() => HandleExceptions(RequestWindowClose),
						CanRequestWindowClose));
			}
		}

		/// <summary>
		/// Called to determine if a close window process can only be handled by the root
		/// (If nested children should be saved to the database first).
		/// </summary>
		protected virtual bool CanRequestWindowClose()
		{
			return true;
        }

		#endregion // Commands

		#region Popup methods

		/// <summary>
		/// Enqueues the specified <see cref="IBlockingPopup"/> Window.
		/// </summary>
		public void EnqueueBlockingPopupViewModel(IBlockingPopup popupViewModel)
		{
			if (popupViewModel == null)
				throw new ArgumentNullException("popupViewModel");

			// The newest pop-up goes first and becomes active, and older ones wait behind it. With
			// A active, enqueuing B gives [B, A]; removing B makes A active again.
			_popupQueue.Insert(0, popupViewModel);

			try
			{
				// HasBlockingPopup changes only on the step from an empty queue to one item, so it
				// is raised only then.
				if (_popupQueue.Count == 1)
				{
					NotifyPropertyChanged("HasBlockingPopup");
					InvokeHasBlockingPopupChanged(HasBlockingPopup);
				}
			}
			finally
			{
				// In finally so that a throwing HasBlockingPopupChanged handler still lets the
				// active pop-up be notified.
				PopupQueueChanged();
			}
		}

		/// <summary>
		/// Removes blocking popup window from queue.
		/// </summary>
		public void RemoveBlockingPopupViewModel(IBlockingPopup popupViewModel)
		{
			// An item not in the queue, including null, throws, so each pop-up must be removed
			// exactly once.
			if (!_popupQueue.Remove(popupViewModel))
			{
				throw new InvalidOperationException(
					string.Format(
						CultureInfo.InvariantCulture,
						NonLocalizableStrings.BlockingPopupQueueDoesNotContainElementFormatString,
						popupViewModel));
			}

			try
			{
				if (_popupQueue.Count == 0)
				{
					NotifyPropertyChanged("HasBlockingPopup");
					InvokeHasBlockingPopupChanged(HasBlockingPopup);
				}
			}
			finally
			{
				PopupQueueChanged();
			}
		}

		private void PopupQueueChanged()
		{
			NotifyPropertyChanged("ActiveBlockingPopupViewModel");
			IBlockingPopup currentPopup = ActiveBlockingPopupViewModel;
			// PopupActivated is called on every queue change, even for a pop-up that is already
			// running, so implementations must ignore repeat calls.
			if (currentPopup != null)
				currentPopup.PopupActivated();
		}

		/// <summary>
		/// Returns a reference to currently invoked popup. If not popup is invoked, returns null.
		/// </summary>
		public IBlockingPopup ActiveBlockingPopupViewModel
		{
			get { return (_popupQueue.Count > 0) ? _popupQueue[0] : null; }
		}

		/// <summary>
		/// Gets whether a blocking popup is currently running.
		/// </summary>
		public bool HasBlockingPopup
		{
			get { return _popupQueue.Count > 0; }
		}

		#endregion // Popup methods

		#region WindowCloseRequest Property
        
		/// <summary>
        /// Gets a value to determine if the attached Window should be closed.
        /// This property should be attached to a behavior that receives the Window's
        /// <see cref="System.Windows.Window.Closing"/> event and, if necessary, cancels the event.
        /// </summary>
		public WindowCloseRequest WindowCloseRequest
		{
			get { return _windowCloseRequest; }
			protected set
			{
				ChangeValueProperty("WindowCloseRequest", ref _windowCloseRequest, value);
			}
		}

		/// <summary>
        /// Starts the process to handle a "Window close" request, possibly initiated by the user.
        /// A derived class overrides this method to check that it is safe to close the window and
        /// to execute any pre-close logic that is necessary.  NOTE:  The derived class is should
        /// not actually close the window at this point, since some logic may still run to completion.
        /// </summary>
        protected virtual void RequestWindowClose()
		{
			if (!CanRequestWindowClose())
				throw new InvalidOperationException();

			// Only records the request; the behavior bound to WindowCloseRequest performs the
			// actual close.
			WindowCloseRequest = WindowCloseRequest.CloseWindow;
		}

        #endregion // WindowCloseRequest Property

        #region IRootContext Explicit Implementation
		/// <summary>
		/// The explicit implementation forwards to the base members and exposes them to children
		/// through IRootContext.
		/// </summary>
		AsyncTaskManager IRootContext.AsyncTaskManager
		{
			get { return base.AsyncTaskManager; }
		}
		void IRootContext.HandleExceptions(Action action)
		{
			base.HandleExceptions(action);
		}
		T IRootContext.HandleExceptions<T>(Func<T> function)
		{
			return base.HandleExceptions(function);
		}
		void IRootContext.ProcessException(Exception exception, string prefix)
		{
			base.ProcessException(exception, prefix);
		}
		#endregion // IRootContext Explicit Implementation
	}
}
