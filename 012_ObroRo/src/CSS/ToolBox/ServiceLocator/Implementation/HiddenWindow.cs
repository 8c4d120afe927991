/*
 * Creates a WPF window whose native handle exists without the window being shown; disposing closes
 * it.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Implementation
{
    internal sealed class HiddenWindow : Window, IDisposable
    {
        public HiddenWindow(bool topmost = false)
        {
            Topmost = topmost;
            // Creates the HWND now, without calling Show.
            new WindowInteropHelper(this).EnsureHandle();
        }
        public void Dispose()
        {
            Close();
        }
    }
}
