/*
 * Keeps one background STA thread running a WPF Dispatcher, started on first use, and runs window
 * actions on it. RunInStaThread invokes the action synchronously on that dispatcher, then blocks
 * the calling thread until the window registered with the WindowWatcher closes. Exceptions from
 * the action go to UiHelper.HandleException instead of reaching the caller. GetThreadDispatcher
 * lets other code bind objects to the same thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;


namespace ObroRo.SDK.UI
{
    internal static class WindowLauncher
    {
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// volatile for the double-checked start; it is set only once the dispatcher below has been
        /// assigned.
        /// </summary>
        private static volatile Thread _staThread;
        private static Dispatcher _threadDispatcher;

        public static void RunInStaThread(Action<WindowWatcher> action)
        {
            EnsureStaThreadRunning();

            using (var watcher = new WindowWatcher())
            {
                _threadDispatcher.Invoke( (Action<WindowWatcher>) (w =>
                                            {
                                                try
                                                {
                                                    action(w);
                                                }
                                                catch (Exception e)
                                                {
                                                    UiHelper.HandleException(e);
                                                }
                                            }), watcher);
                // Called on the caller's thread; from the launcher thread itself this wait would
                // block the dispatcher the window needs.
                watcher.WaitForWindowClose();
            }
        }

        private static void EnsureStaThreadRunning()
        {
            if (_staThread == null)
            {
                lock (SyncRoot)
                {
                    if (_staThread == null) // checking once again, to be DCL-safe
                    {
                        using (var dispatcherSetEvent = new ManualResetEvent(false))
                        {
                            // The thread receives the event as its start argument; waiting on it
                            // guarantees _threadDispatcher is set before _staThread is published,
                            // so a non-null _staThread means a usable dispatcher.
                            var staThread = new Thread(x => StaThreadStart((ManualResetEvent)x))
                            {
                                IsBackground = true,
                                Name = "WindowLauncher.StaThread"
                            };
                            staThread.SetApartmentState(ApartmentState.STA);
                            staThread.Start(dispatcherSetEvent);
                            dispatcherSetEvent.WaitOne();
                            _staThread = staThread;
                        }
                    }
                }
            }
        }

        private static void StaThreadStart(ManualResetEvent dispatcherSetEvent)
        {
            var dispatcher = Dispatcher.CurrentDispatcher;
            dispatcher.UnhandledException += UiHelper.OnUnhandledException;
            _threadDispatcher = dispatcher;
            dispatcherSetEvent.Set();
            // Run blocks, processing messages for the life of the process; IsBackground keeps the
            // thread from holding the process open.
            Dispatcher.Run();
        }

        public static Dispatcher GetThreadDispatcher()
        {
            EnsureStaThreadRunning();
            return _threadDispatcher;
        }

        public sealed class WindowWatcher: IDisposable
        {            
            private Window _window;
            /// <summary>
            /// Manual reset, so a close that happens before WaitForWindowClose is still observed.
            /// </summary>
            private readonly ManualResetEvent _windowClosedEvent = new ManualResetEvent(false);

            public void SetWindow(Window window)
            {
                if (window == null)
                {
                    throw new ArgumentNullException("window");
                }
                _window = window;
                window.Closed += _window_OnClosed;
            }

            private void _window_OnClosed(object sender, EventArgs e)
            {
                _windowClosedEvent.Set();
            }

            public void WaitForWindowClose()
            {
                if (_window != null)
                {
                    var isWindowLoaded = false;
                    // IsLoaded is read on the window's own thread; if no window was set, or it
                    // never loaded because Show failed, the caller returns without waiting.
                    _window.Dispatcher.Invoke(new Action(() => isWindowLoaded = _window.IsLoaded));
                    Thread.MemoryBarrier();
                    if (isWindowLoaded)
                    {
                        _windowClosedEvent.WaitOne();
                    }
                }
            }

            public void Dispose()
            {
                _windowClosedEvent.Dispose();
            }
        }
    }
}
