/*
 * Finds the application's active WPF window, its native handle and the UI dispatcher; each returns
 * null or IntPtr.Zero when no WPF Application exists.
 */
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace ObroRo.CSS.ToolBox
{
    public static class WpfHelper
    {
        public static Window GetActiveWindow(bool checkWinForms = false)
        {
            var currentApplication = Application.Current;

            if(currentApplication != null)
            {
                var window = currentApplication.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);

                if(window != null)
                {
                    return window;
                }

                // With checkWinForms set, an active WinForms form means no WPF window has focus,
                // so null is returned instead of a fallback.
                if(checkWinForms && System.Windows.Forms.Form.ActiveForm != null)
                {
                    return null;
                }

                // When no window is active, this falls back to the last window in the
                // application's collection, or null if none is open.
                return currentApplication.Windows.OfType<Window>().LastOrDefault();
            }

            return null;
        }

        public static System.IntPtr GetActiveWindowHandle()
        {
            // Passes no checkWinForms, so an active WinForms form still yields a WPF handle.
            var activeWindow = GetActiveWindow();
            if(activeWindow == null)
            {
                return System.IntPtr.Zero;
            }

            return new WindowInteropHelper(activeWindow).Handle;
        }

        public static Dispatcher GetUIDispatcher()
        {
            var currentApplication = Application.Current;

            if(currentApplication != null)
            {
                return currentApplication.Dispatcher;
            }

            return null;
        }
    }
}
