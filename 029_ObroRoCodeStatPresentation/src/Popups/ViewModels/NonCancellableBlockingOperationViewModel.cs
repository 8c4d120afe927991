/*
 * Runs one task for a blocking popup that cannot be cancelled, then reacts to the outcome. The
 * task receives a Dispatcher, and any exception it throws is caught, logged through the event
 * logging service and added as a log entry of the popup. When the task finishes, an optional
 * success handler receives the result. If any log messages exist, the title switches to the
 * failure label and the popup stays open; otherwise it asks to close. The non-generic class adapts
 * an action without a result to this flow.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.Views;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CodeStat.Presentation.Popups.ViewModels
{
    #region NonCancellableBlockingOperationViewModel

    public class NonCancellableBlockingOperationViewModel<TTaskResult> : NonCancellableBlockingOperationViewModelBase
    {
        #region constructor, destructor

        /// <summary>
        /// taskSucceededHandler may be null, in which case a successful run only finishes and
        /// closes the popup.
        /// </summary>
        public NonCancellableBlockingOperationViewModel(
            IRootContext rootContext,
            string operationLabel,
            string operationFailedLabel,
            Func<Dispatcher, TTaskResult> task,
            Action<TTaskResult> taskSucceededHandler = null)
            : base(rootContext, operationLabel)
        {
            // ReSharper disable once JoinNullCheckWithUsage
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            _task = task;
            _taskSucceededHandler = taskSucceededHandler;
            _operationFailedLabel = operationFailedLabel ?? string.Empty;
        }

        #endregion

        #region methods

        protected override void OnRunOperationAsync()
        {
            AsyncTaskManager.RunAsyncTask(
                dispatcher =>
                {
                    // This default is what the completion delegate receives when the task threw.
                    // It never reaches the success handler, because TaskFailed is checked first.
                    TTaskResult taskResult = default(TTaskResult);
                    var taskFailed = false;
                    try
                    {
                        taskResult = _task.Invoke(dispatcher);
                    }
                    catch (Exception ex)
                    {
                        taskFailed = true;
                        ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(ex);

                        // Recording the exception as a log entry is what later keeps the popup
                        // open and switches its title.
                        AddLogEntry(dispatcher, ex);     
                    }

                    return new
                           {
                               TaskFailed = taskFailed,
                               TaskResult = taskResult
                           };
                },
                result =>
                {
                    try
                    {
                        // The completion delegate is requested even for failed tasks, so success
                        // is checked here. A null result also skips the handler.
                        if (   result != null
                            && !result.TaskFailed
                            && _taskSucceededHandler != null)
                        {
                            _taskSucceededHandler.Invoke(result.TaskResult);
                        }
                    }
                    finally
                    {
                        // Running in finally means the popup is marked finished even when the
                        // success handler throws.
                        if (HasLogMessages)
                        {
                            DisplayName = _operationFailedLabel;
                        }
                        SetFinished(false);

                        // The popup stays open while there are logged errors so that they remain visible
                        if (!HasLogMessages)
                        {
                            RequestClose();
                        }
                    }
                },
                invokeTaskCompletedHandlerIfTaskFailed: true);
        }

        #endregion

        #region properties

        public Action<TTaskResult> TaskSucceededHandler
        {
            get { return _taskSucceededHandler; }
            set
            {
                // The handler can be swapped only before the operation starts; afterwards the
                // setter throws.
                if (State != OperationState.NotStarted)
                {
                    throw new InvalidOperationException();
                }

                _taskSucceededHandler = value;
            }
        }

        #endregion

        #region data

        private readonly Func<Dispatcher, TTaskResult> _task;
        private Action<TTaskResult> _taskSucceededHandler;
        private readonly string _operationFailedLabel;

        #endregion
    }

    #endregion

    #region NonCancellableBlockingOperationViewModel

    /// <summary>
    /// Handles actions that produce no result. The task is wrapped to return 0, and the success
    /// handler, if any, is wrapped to ignore that value.
    /// </summary>
    public class NonCancellableBlockingOperationViewModel : NonCancellableBlockingOperationViewModel<int>
    {
        #region constructor, destructor

        public NonCancellableBlockingOperationViewModel(
            IRootContext rootContext,
            string operationLabel,
            string operationFailedLabel,
            Action<Dispatcher> task,
            Action taskSucceededHandler = null)
            : base(
                rootContext,
                operationLabel,
                operationFailedLabel,
                d =>
                {
                    task.Invoke(d);

                    return 0;
                },
                taskSucceededHandler != null
                    ? (Action<int>) (v => taskSucceededHandler.Invoke())
                    : null)
        {
        }

        #endregion
    }

    #endregion
}
