namespace ObroRo.Common.Presentation
{
    using System;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Windows.Media;

    public static class WpfExtensions
    {
        /// <summary>
        /// Wraps the window handle that hosts the visual so it can own Windows Forms dialogs.
        /// Throws ArgumentException when the visual has no HwndSource, for example before its
        /// window is shown.
        /// </summary>
        public static System.Windows.Forms.IWin32Window GetIWin32Window(this Visual visual)
        {
            var source = System.Windows.PresentationSource.FromVisual(visual) as HwndSource;
            if (source == null)
                throw new ArgumentException();

            System.Windows.Forms.IWin32Window win = new OldWindow(source.Handle);

            return win;
        }

        public static void CenterOnScreen(this Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }
            
            // The work area is the primary screen minus the taskbar.
            var workingRectangle = SystemParameters.WorkArea;

            // Uses the declared Width and Height. For example, a work area of 1920 and a window of
            // 800 give Left = 560.
            var x = (workingRectangle.Width - window.Width) / 2;
            var y = (SystemParameters.WorkArea.Height - window.Height) / 2;
            // A window larger than the work area is pinned to 0 instead of getting a negative
            // position.
            window.Left = x > 0 ? x : 0;
            window.Top = y > 0 ? y : 0;
        }

        #region Nested type: OldWindow

        /// <summary>
        /// Class OldWindow. Needed to host the object model dialogs. This object knows the window handle
        /// but is the object that we pass as the owner of the dialogs so that they will appear above the
        /// wpf applilcation
        /// </summary>
        private class OldWindow : System.Windows.Forms.IWin32Window
        {
            private readonly IntPtr _handle;

            public OldWindow(IntPtr handle)
            {
                _handle = handle;
            }

            #region IWin32Window Members

            IntPtr System.Windows.Forms.IWin32Window.Handle
            {
                get
                {
                    return _handle;
                }
            }

            #endregion
        }

        #endregion
    }
}
