/*
 * Runs actions one at a time on a single background STA thread that the first call creates and
 * later calls reuse. The caller holds the lock while it waits on _actionFinishedEvent, so only one
 * action is pending at a time, and the thread waits on _startActionEvent between actions.
 */
using System;
using System.Threading;
using System.Windows.Threading;

namespace ObroRo.SDK.UI
{
    internal class SingleWindowLauncher
    {
        private readonly object _sync = new object();
        private readonly AutoResetEvent _startActionEvent = new AutoResetEvent(false);
        private readonly AutoResetEvent _actionFinishedEvent = new AutoResetEvent(false);
        private Thread _thread;
        private Action _action;

        public void RunInSingleStaThread(Action action)
        {
            lock (_sync)
            {
                _action = action;
                // A new thread runs _action at once; an existing one is parked on
                // _startActionEvent and needs the signal.
                if (_thread == null)
                {
                    _thread = new Thread(ThreadMethod) { IsBackground = true, Name = "SingleWindowLauncher.StaThread" };
                    _thread.SetApartmentState(ApartmentState.STA);
                    _thread.Start();
                }
                else
                {
                    _startActionEvent.Set();                    
                }
                _actionFinishedEvent.WaitOne();
            }
        }

        private void ThreadMethod()
        {
            Dispatcher.CurrentDispatcher.UnhandledException += UiHelper.OnUnhandledException;
            while (true)
            {
                try
                {
                    _action();
                }
                catch (Exception exception)
                {
                    // Errors are handled on this thread, and finally still signals, so the waiting
                    // caller is released even when the action fails.
                    UiHelper.HandleException(exception);
                }
                finally
                {
                    _actionFinishedEvent.Set();
                }
                _startActionEvent.WaitOne();
            }
        }
    }
}
