using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using JetBrains.Annotations;
using ObroRo.CSS.ToolBox;
using ObroRo.Common.Presentation.EventArgs;

namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    /// Runs work on BackgroundWorker threads and keeps a count of tasks in flight for binding. Task
    /// and completion failures are reported through AsyncTaskFailed instead of being thrown.
    /// </summary>
    public sealed class AsyncTaskManager : INotifyPropertyChanged
    {
        public event EventHandler<OperationFailedEventArgs> AsyncTaskFailed;

        private int _runningTaskCount;

        /// <summary>
        /// With no subscribers the exception is dropped silently.
        /// </summary>
        private void OnAsyncTaskFailed([NotNull] Exception ex)
        {
            if (AsyncTaskFailed != null) AsyncTaskFailed.Invoke(this, new OperationFailedEventArgs(ex));
        }

        public int RunningTaskCount
        {
            get { return _runningTaskCount; }
        }

        public bool HasRunningTasks
        {
            get { return _runningTaskCount != 0; }
        }

        /// <summary>
        /// HasRunningTasks can only change when the count crosses zero, as in 0→1 or 1→0. A change
        /// from 1→2 raises only RunningTaskCount.
        /// </summary>
        private void OnRunningTasksCountChanged(int oldValue, int newValue)
        {
            OnPropertyChanged("RunningTaskCount");
            if (oldValue == 0 || newValue == 0) OnPropertyChanged("HasRunningTasks");
        }

        private void IncrementRunningTaskCount()
        {
            Interlocked.Increment(ref _runningTaskCount);
            OnRunningTasksCountChanged(_runningTaskCount - 1, _runningTaskCount);
        }

        private void DecrementRunningTaskCount()
        {
            Interlocked.Decrement(ref _runningTaskCount);
            OnRunningTasksCountChanged(_runningTaskCount + 1, _runningTaskCount);
        }

        /// <summary>
        /// Execute an asynchronous task.
        /// This method will return immediately, but the <paramref name="task"/> will execute
        /// asynchronously in a worker thread.
        /// Optionally, the method can take other parameters which will be called in the 
        /// UI thread after the <paramref name="task"/> has finished executing.
        /// The 3 following points can also be mentioned.
        /// 
        /// 1] When a <paramref name="task"/> completes its execution after raising an
        /// unhandled exception, the <see cref="AsyncTaskFailed"/> event is raised with that exception.
        /// 
        /// 2] This method calls <see cref="CommandManager.InvalidateRequerySuggested"/> when 
        /// the <paramref name="task"/> has completed its execution. This is because a <paramref name="task"/>
        /// is generally using commands that are bound to underlying model properties, that 
        /// are modified when the <paramref name="task"/> ends. We will need to notify commands
        /// that there can now be a request for re-evaluating the state of commands. In other
        /// words, to cause the CanExecute of the commands to be checked.
        /// This also means that <see cref="CommandManager.InvalidateRequerySuggested"/> must 
        /// be called on the UI thread.
        /// See also the TaskCompletedHandler that will be invoked on the UI thread when the task 
        /// completes its execution.
        /// 
        /// 3] This method are exception safe, i.e., if any of the completion steps throws 
        /// an exception the execution will still continue. The exception is reported
        /// through the <see cref="AsyncTaskFailed"/> event.
        /// </summary>
        /// <typeparam name="TTaskResult"> </typeparam>
        /// <param name="task">The worker thread will execute this function or Action asynchronously.</param>
        /// <param name="taskCompletedHandler">This function will take be executed on the UI thread
        /// after the <paramref name="task"/> has ended its execution.</param>
        /// <param name="handlersDispatcher">The dispatcher for the UI thread on which the <paramref name="taskCompletedHandler"/> 
        /// is called. If null, defaults to <see cref="Dispatcher.CurrentDispatcher"/>.</param>
        /// <param name="invalidateRequerySuggestedOnComplete">If <code>true</code>, <see cref="CommandManager.InvalidateRequerySuggested"/> 
        /// is called on the UI thread any time the <paramref name="task"/> has ended its execution.</param>
        /// <param name="invokeTaskCompletedHandlerIfTaskFailed">The <paramref name="taskCompletedHandler"/> is 
        /// called even when the <paramref name="task"/> raised an unhandled exception.
        /// If the <paramref name="task"/> raised an exception the value of the result passed to the <paramref name="taskCompletedHandler"/>
        /// will be default(<typeparamref name="TTaskResult"/>)
        /// </param>
        public void RunAsyncTask<TTaskResult>(
            [NotNull] Func<Dispatcher, TTaskResult> task,
            [CanBeNull] Action<TTaskResult> taskCompletedHandler = null,
            [CanBeNull] Dispatcher handlersDispatcher = null,
            bool invalidateRequerySuggestedOnComplete = true,
            bool invokeTaskCompletedHandlerIfTaskFailed = false)
        {
            if (task == null) throw new ArgumentNullException("task");

            // CurrentDispatcher belongs to the calling thread, so calling from a non-UI thread
            // without a dispatcher makes that thread's dispatcher the target for handlers.
            handlersDispatcher = handlersDispatcher ?? Dispatcher.CurrentDispatcher;

            var worker = new BackgroundWorker();
            // The task receives the handlers dispatcher so it can marshal its own updates. An
            // exception it throws shows up as e.Error on completion.
            worker.DoWork += (sender, e) => { e.Result = task(handlersDispatcher); };
            worker.RunWorkerCompleted += (sender, e) =>
                {
                    // Decremented first, so the count drops even if a later completion step
                    // throws.
                    handlersDispatcher.InvokeWithAccessCheck(new Action(DecrementRunningTaskCount));
                    // Kept in its own try, so a failure here still lets the task error be reported
                    // and the completion handler run.
                    try
                    {
                        if (invalidateRequerySuggestedOnComplete)
                            CommandManager.InvalidateRequerySuggested();
                    }
                    catch (Exception unexpectedEx)
                    {
                        OnAsyncTaskFailed(unexpectedEx);
                    }

                    try
                    {
                        // Task errors are reported before the completion handler runs.
                        if (e.Error != null)
                            OnAsyncTaskFailed(e.Error);

                        if (taskCompletedHandler != null)
                        {
                            // On failure the handler runs only when asked, and then it receives
                            // default(TTaskResult), such as null or 0, rather than a partial
                            // result.
                            if (e.Error == null) handlersDispatcher.InvokeWithAccessCheck(taskCompletedHandler, e.Result);
                            else if (invokeTaskCompletedHandlerIfTaskFailed)
                                handlersDispatcher.InvokeWithAccessCheck(taskCompletedHandler, default(TTaskResult));
                        }
                    }
                    catch (Exception unexpectedEx)
                    {
                        // An exception from the completion handler is reported here and not
                        // rethrown.
                        OnAsyncTaskFailed(unexpectedEx);
                    }
                };

            // Counted before starting, so HasRunningTasks is already true when this method
            // returns. If RunWorkerAsync throws, the count is restored and the exception passes to
            // the caller.
            IncrementRunningTaskCount();
            try
            {
                worker.RunWorkerAsync();
            }
            catch
            {
                DecrementRunningTaskCount();
                throw;
            }
        }

        public void RunAsyncTask<TTaskResult>([NotNull] Func<TTaskResult> task,
                                              [CanBeNull] Action<TTaskResult> taskCompletedHandler = null,
                                              [CanBeNull] Dispatcher handlersDispatcher = null,
                                              bool invalidateRequerySuggestedOnComplete = true,
                                              bool invokeTaskCompletedHandlerIfTaskFailed = false)
        {
            if (task == null) throw new ArgumentNullException("task");

            RunAsyncTask(dispatcher => task(), taskCompletedHandler, handlersDispatcher,
                         invalidateRequerySuggestedOnComplete, invokeTaskCompletedHandlerIfTaskFailed);
        }

        public void RunAsyncTask([NotNull] Action<Dispatcher> task,
                                 [CanBeNull] Action taskCompletedHandler = null,
                                 [CanBeNull] Dispatcher handlersDispatcher = null,
                                 bool invalidateRequerySuggestedOnComplete = true,
                                 bool invokeTaskCompletedHandlerIfTaskFailed = false)
        {
            if (task == null) throw new ArgumentNullException("task");

            // Returns a dummy 0 so the action can reuse the generic path. That result is discarded
            // before the handler is called.
            RunAsyncTask(dispatcher =>
                {
                    task(dispatcher);
                    return 0;
                },
                         unused =>
                             {
                                 if (taskCompletedHandler != null) taskCompletedHandler();
                             },
                         handlersDispatcher, invalidateRequerySuggestedOnComplete, invokeTaskCompletedHandlerIfTaskFailed
                );
        }

        public void RunAsyncTask([NotNull] Action task,
                                 [CanBeNull] Action taskCompletedHandler = null,
                                 [CanBeNull] Dispatcher handlersDispatcher = null,
                                 bool invalidateRequerySuggestedOnComplete = true,
                                 bool invokeTaskCompletedHandlerIfTaskFailed = false)
        {
            if (task == null) throw new ArgumentNullException("task");

            RunAsyncTask(dispatcher => task(), taskCompletedHandler, handlersDispatcher,
                         invalidateRequerySuggestedOnComplete, invokeTaskCompletedHandlerIfTaskFailed);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
