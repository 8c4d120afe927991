using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CodeStat.Presentation.Popups.ViewModels
{
	/// <summary>
	/// Cancelable background operation that iterates over a list of items.
	/// </summary>
	/// <typeparam name="TIterationTarget">Target type for each iteration.</typeparam>
	public abstract class IterativeCancelableOperationViewModel<TIterationTarget>
		: CancelableBlockingOperationViewModel
	{
		private readonly List<TIterationTarget> _targetItems;

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        /// <param name="rootContext">Core services and root context provider.</param>
        /// <param name="operationLabel">User-visible title for <see cref="BlockingOperationViewModel"/> Window.</param>
        /// <param name="targetItems">List of items to run iterations with during the asynchronous operation.</param>
		protected IterativeCancelableOperationViewModel(
			IRootContext rootContext,
			string operationLabel,
			IEnumerable<TIterationTarget> targetItems)
			: base(rootContext, operationLabel)
		{
			if (targetItems == null)
				throw new ArgumentNullException("targetItems");

			// Copies the items once, so later changes to the source sequence do not affect the
			// run.
			_targetItems = targetItems.ToList();
		}

		/// <summary>
		/// Gets the ReadOnly collection of target items - items to be iterated.
		/// Cannot be referenced in child's derived classes' constructors.
		/// </summary>
		protected List<TIterationTarget> TargetItems
		{
			get { return _targetItems; }
		}

		/// <summary>
		/// Handles operations after the last iteration.
		/// </summary>
		/// <param name="dispatcher">Pass this to all inner invokes.</param>
		protected virtual void OnIterationsFinished(Dispatcher dispatcher)
		{
		}

        /// <summary>
        /// Defines behavior when user clicks the Generic Option.
        /// </summary>
        protected virtual void ProcessGenericOption()
        {
        }

		/// <summary>
		/// Runs each iteration on the background thread, checks for cancel and invokes required progress notifications.
		/// </summary>
		protected sealed override void OnRunOperationAsync()
		{
			AsyncTaskManager.RunAsyncTask(
				dispatcher =>
				{
					for (int itemIndex = 0; itemIndex < _targetItems.Count; itemIndex++)
					{
						// Cancel is checked only between items; an item already in RunIteration
						// runs to its end.
						if (PendingCancel)
							return true;

						// Share done before this item. With 4 items the values are 0, 25, 50 and
						// 75; 100 comes only from SetFinished.
						int percentsCompleted = (itemIndex * 100) / _targetItems.Count;
						string progressString = FormatProgressString(itemIndex + 1, _targetItems.Count);
						// Invoke blocks the worker until the UI thread has applied the progress.
						dispatcher.Invoke(new Action(() => SetProgress(percentsCompleted, progressString)));
						try
						{
							// A failing item is logged and recorded in the pop-up log, and the
							// loop continues with the next item.
							RunIteration(_targetItems[itemIndex], dispatcher);
						}
						catch (Exception e)
						{
							ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(e, LogCategory.Upload);
							AddLogEntry(dispatcher, e);
						}
					}

					// Runs also for an empty list, but not when the loop stopped on a pending
					// cancel.
					OnIterationsFinished(dispatcher);

					return false;
				},
				canceled =>
				{
					SetFinished(canceled);

					// After a cancel the generic option is dropped, so OnClosed does not run
					// ProcessGenericOption.
					if (canceled)
					ShowGenericOption = false;

					// Closes by itself only when there is nothing for the user to read or choose;
					// otherwise CloseCommand closes it.
					if (!HasLogMessages && !ShowGenericOption)
						RequestClose();
				},
				null,
				true,
				true);
		}

        /// <summary>
        /// Checks if Generic Option was chosen after popup is closed.
        /// </summary>
        protected sealed override void OnClosed()
        {
            base.OnClosed();

            if (ShowGenericOption)
            {
                ProcessGenericOption();
                ShowGenericOption = false;
            }
        }

        #region Abstract Methods

        /// <summary>
		/// Formats the progress text shown on a Popup by <see cref="CancelableBlockingOperationViewModel"/>.
		/// </summary>
		/// <param name="currentItem">1-based current item index.</param>
		/// <param name="totalItems">Total amount of items to iterate sequentially.</param>
		protected abstract string FormatProgressString(int currentItem, int totalItems);

		/// <summary>
		/// Derived class would perform one iteration of the background operation.
		/// Any exception thrown is logged and added to the log list, and the next item is processed.
		/// To initiate an operation termination due to user posing a Cancel request, please call the native <see cref="SetPendingCancel"/>.
		/// </summary>
		/// <param name="target">An item to process this iteration.</param>
		/// <param name="dispatcher">Dispatcher type to pass to Invoke call for UI-related logic.</param>
		/// <remarks>This method is called on worker thread.</remarks>
		protected abstract void RunIteration(TIterationTarget target, Dispatcher dispatcher);

		#endregion // Abstract Methods
	}
}
