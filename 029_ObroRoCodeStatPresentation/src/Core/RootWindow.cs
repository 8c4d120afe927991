using System.Windows;
using System.ComponentModel;
using System.Windows.Data;
using ObroRo.Common.Presentation;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.Presentation.Core
{
    /// <summary>
    /// Window that recentres when a binding updates its own Width or Height, and that cancels
    /// closing while a blocking popup remains.
    /// </summary>
    public class RootWindow : Window
    {
        public RootWindow()
        {
            TargetUpdated += Window_OnTargetUpdated;
            Closing += Window_OnClosing;
        }

        /// <summary>
        /// WPF raises TargetUpdated only for bindings that set NotifyOnTargetUpdated.
        /// </summary>
        private void Window_OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            // we are interested only in our own properties and not those of the underlying business logic object
            if (!ReferenceEquals(e.TargetObject, this))
            {
                return;
            }

            // only size changes re-center the window
            switch (e.Property.Name)
            {
                case "Width":
                case "Height":
                    this.CenterOnScreen();
                    break;
            }

        }

        private void Window_OnClosing(object sender, CancelEventArgs e)
        {
            var rootContext = DataContext as IRootContext;

            if (rootContext == null)
            {
                return;
            }

            var popup = rootContext.ActiveBlockingPopupViewModel;

            // The active popup is asked to close first, so a popup that grants closing no longer
            // blocks the check below.
            if (popup != null)
            {
                // If the signal to close comes from within the popup itself
                // then TryClose() will work redundantly but because
                // the popup already solved all of its problems itself it will always grant close
                popup.TryClose();
            }

            e.Cancel = !OnTryCloseWindow(rootContext);
        }

        /// <summary>
        /// Override to add close conditions. By default the window closes only when no blocking
        /// popup is left.
        /// </summary>
        protected virtual bool OnTryCloseWindow(IRootContext rootContext)
        {
            return !rootContext.HasBlockingPopup;
        }
    }
}
