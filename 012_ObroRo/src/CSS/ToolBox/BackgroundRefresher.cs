using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Threading;
using ObroRo.CSS.ToolBox.DebugUtils;

namespace ObroRo.CSS.ToolBox
{
	/// <summary>
	/// Helper object for processing tasks in a background thread. The object creates and run a single (worker) thread maintaining a task (work item queue).
	/// This class is used as base class for background operation performers, which execute predefined tasks.
	/// It is important to create a separate thread only with parameters (e.g. priority), necessary for the related class responsibilities, e.g.:
	/// 1. A communication is running in a separate thread (long operations)
	/// 2. A communication starts in a separate thread (short more frequent operations)
	/// 3. A communication task starts with normal priority in a separate thread
	/// </summary>
	public sealed class BackgroundRefresher : IDisposable
	{
		private readonly object _locker;
		private readonly Thread _workerThread;

		private volatile bool _isDisposed;
		/// <summary>
		/// One task slot, not a queue. Enqueuing replaces a task that has not started yet, so only
		/// the latest request runs.
		/// </summary>
		private volatile Action _currentTask;
		private readonly AutoResetEvent _wakeUpWorkerEvent;

		public BackgroundRefresher(ThreadPriority threadPriority = ThreadPriority.Normal, string threadName = null)
		{
			DebugHelper.TrackInstanceCreated(this);
			try
			{
				_locker = new object();
				_wakeUpWorkerEvent = new AutoResetEvent(false);
				_workerThread = new Thread(WorkerThreadProc) { IsBackground = true, Priority = threadPriority };
				if (!string.IsNullOrEmpty(threadName))
				{
					_workerThread.Name = threadName;
				}
			}
			catch
			{
				DebugHelper.LogExceptions(Dispose);
				throw;
			}
		}

		/// <summary>Finalizes, that the inner worker thread has been terminated.</summary>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Debug-only analysis shortcut, Microsoft's automated analysis does not support this call (ignoring CAS checks).")]
		public void Dispose()
		{
			if (_isDisposed) return;
			DebugHelper.TrackInstanceDisposed(this);
			// The flag is set under the lock so the worker sees it together with the task slot.
			// Set then wakes the worker so it can exit and Join returns. A task already running
			// finishes before Join returns.
			lock (_locker) _isDisposed = true;
			_wakeUpWorkerEvent.Set();
			if (_workerThread.IsAlive) _workerThread.Join();
		}

		/// <summary>Performs enqueued task(s)</summary>
		private void WorkerThreadProc()
		{
			// AutoResetEvent merges several Sets made before the worker waits into one wake-up.
			// That is enough because only one task is ever pending.
			while (_wakeUpWorkerEvent.WaitOne())
			{
				Action workItem;
				lock (_locker)
				{
					// Checked under the lock so a task taken after Dispose never runs.
					if (_isDisposed) break;
					workItem = _currentTask;
					_currentTask = null;
				}
				if (workItem != null)
				{
					workItem();
				}
			}
		}

		private void EnsureNotDisposed()
		{
			if (_isDisposed) throw new ObjectDisposedException(GetType().FullName);
		}

		/// <summary>
		/// With no dispatcher, the handler runs on the worker thread. Invoke blocks the worker
		/// until the handler finishes, while BeginInvoke lets it continue at once.
		/// </summary>
		private static void InvokeHandler<TParam>(Action<TParam> handler, TParam param, Dispatcher dispatcher, bool callHandlersAsync)
		{
			if (handler == null) return;
			if (dispatcher == null)
			{
				handler(param);
			}
			else
			{
				if (callHandlersAsync)
				{
					dispatcher.BeginInvoke(new Action(() => handler(param)));
				}
				else
				{
					dispatcher.Invoke(new Action(() => handler(param)));
				}
			}
		}

		/// <summary>Enqueues work item to the worker thread and wakes it up</summary>
		public void EnqueueWorkItem<TResult>(
			Func<TResult> task,
			Action<TResult> succeededHandler, Action<Exception> failedHandler,
			Dispatcher dispatcher, bool callHandlersAsync)
		{
			EnsureNotDisposed();
			if (task == null) throw new ArgumentNullException("task");
			Action workItem = () =>
			{
				try
				{
					// When the success handler runs synchronously, its exceptions also reach
					// failedHandler.
					var result = task();
					InvokeHandler(succeededHandler, result, dispatcher, callHandlersAsync);
				}
				catch (Exception e)
				{
					InvokeHandler(failedHandler, e, dispatcher, callHandlersAsync);
				}
			};
			lock (_locker)
			{
				_currentTask = workItem;
				// The worker thread starts lazily on the first enqueue.
				if (!_workerThread.IsAlive) _workerThread.Start();
			}
			_wakeUpWorkerEvent.Set();
		}
	}
}
