using System;
using System.Windows;
using System.Windows.Interop;

namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    /// Attached behavior that closes a window in response to a Close Window request.
    /// </summary>
    public static class WindowCloseBehavior
    {
        /// <summary>
        /// Identifies the Close Request attached dependency property
        /// </summary>
        public static readonly DependencyProperty CloseRequestProperty =
            DependencyProperty.RegisterAttached(
                "CloseRequest",
                typeof(WindowCloseRequest),
                typeof(WindowCloseBehavior),
                new UIPropertyMetadata(WindowCloseRequest.NotRequested, CloseRequestChanged));

        /// <summary>
        /// Gets the WindowCloseRequest associated with the target.
        /// </summary>
        /// <returns>
        /// The close request associated with the target.
        /// </returns>
        /// <param name="target">The target dependency object from which to get a WindowCloseRequest instance.</param>
        public static WindowCloseRequest GetCloseRequest(DependencyObject target)
        {
            return (WindowCloseRequest) target.GetValue(CloseRequestProperty);
        }

        /// <summary>
        /// Sets a WindowCloseRequest instance on target.
        /// </summary>
        /// <param name="target">The target dependency object on which to set a WindowCloseRequest instance.</param>
        /// <param name="value">The WindowCloseRequest object to set.</param>
        public static void SetCloseRequest(DependencyObject target, WindowCloseRequest value)
        {
            target.SetValue(CloseRequestProperty, value);
        }

        /// <summary>
        /// Runs only when the value actually changes, so assigning the same request twice has no
        /// effect. Set it back to NotRequested before reusing a request.
        /// </summary>
        private static void CloseRequestChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            // Targets that are not Windows are ignored, so the property can sit on any element
            // without effect.
            if (!(args.NewValue is WindowCloseRequest) || !(target is Window))
            {
                return;
            }

            // Convert the event args to something usable
            var closeRequest = (WindowCloseRequest) args.NewValue;

            // Convert the target to something usable
            var window = target as Window;

            switch (closeRequest)
            {
                case WindowCloseRequest.CloseWindow:
                    window.Close();
                    break;
                // A window shown with ShowDialog (the thread is modal and no other window takes input)
                // closes with the dialog result; one shown with Show, which WPF refuses a dialog
                // result, is closed.
                case WindowCloseRequest.CloseModalDialogWithResultOfTrue:
                case WindowCloseRequest.CloseModalDialogWithResultOfFalse:
                    if (ComponentDispatcher.IsThreadModal)
                        window.DialogResult = closeRequest == WindowCloseRequest.CloseModalDialogWithResultOfTrue;
                    else
                        window.Close();
                    break;
                case WindowCloseRequest.NotRequested:
                    break;
                default:
                    // Guards against enum values added later that have no case here.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
