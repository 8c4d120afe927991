namespace ObroRo.Common.Presentation.MVVMCore
{
    using System;
    using System.Windows;
    using ObroRo.CSS.ToolBox;
    using ObroRo.CSS.ToolBox.ServiceLocator;
    using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

    /// <summary>
    /// The class encapsulates the dialog logic - event subscriptions and so on.
    /// Used in order to simplify reusability of the dialog logic.
    /// </summary>
    public class DialogLauncher : FrameworkElement
    {
        /// <summary>
        /// A single wrapper instance is kept so that the same delegate removed from the old signal
        /// is the one that was added. A new wrapper on each change would never match on removal.
        /// </summary>
        private readonly EventHandler _signalEventSetWeakHandler;

        /// <summary>
        /// Identifies <see cref="Signal"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SignalProperty = DependencyProperty.Register(
            "Signal",
            typeof(Signal<DialogLauncherResult>),
            typeof(DialogLauncher),
            new FrameworkPropertyMetadata(null, SignalPropertyChanged));

        /// <summary>
        /// Identifies <see cref="DialogOwner"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DialogOwnerProperty = DependencyProperty.Register(
            "DialogOwner",
            typeof(Window),
            typeof(DialogLauncher),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies <see cref="DialogStartupLocation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DialogStartupLocationProperty = DependencyProperty.Register(
            "DialogStartupLocation",
            typeof(WindowStartupLocation),
            typeof(DialogLauncher),
            new FrameworkPropertyMetadata(WindowStartupLocation.Manual));

        /// <summary>
        /// Identifies <see cref="DialogDataContext"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DialogDataContextProperty = DependencyProperty.Register(
            "DialogDataContext",
            typeof(Object),
            typeof(DialogLauncher),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies <see cref="DialogViewType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DialogViewTypeProperty = DependencyProperty.Register(
            "DialogViewType",
            typeof(Type),
            typeof(DialogLauncher),
            new PropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogLauncher"/> class.
        /// </summary>
        public DialogLauncher()
        {
            // The wrapper is built once per launcher, before any Signal value can be assigned.
            _signalEventSetWeakHandler = new EventHandler(SignalSet).AsWeakHandler(this);
        }

        /// <summary>
        /// Gets or sets the signal that results with dialog appearance.
        /// </summary>
        public Signal<DialogLauncherResult> Signal
        {
            get { return (Signal<DialogLauncherResult>)GetValue(SignalProperty); }
            set { SetValue(SignalProperty, value); }
        }

        /// <summary>
        /// Gets or sets the dialog owner.
        /// </summary>
        public Window DialogOwner
        {
            get { return (Window)GetValue(DialogOwnerProperty); }
            set { SetValue(DialogOwnerProperty, value); }
        }

        /// <summary>
        /// Gets or sets the dialog position on the screen when it appears.
        /// </summary>
        public WindowStartupLocation DialogStartupLocation
        {
            get { return (WindowStartupLocation)GetValue(DialogStartupLocationProperty); }
            set { SetValue(DialogStartupLocationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the bindable data context.
        /// </summary>
        public Object DialogDataContext
        {
            get { return GetValue(DialogDataContextProperty); }
            set { SetValue(DialogDataContextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of view that will define the dialog window.
        /// </summary>
        public Type DialogViewType
        {
            get { return (Type)GetValue(DialogViewTypeProperty); }
            set { SetValue(DialogViewTypeProperty, value); }
        }

        /// <summary>
        /// Handles changes of <see cref="SignalProperty"/> dependency property value.
        /// </summary>
        /// <param name="d">Dependency object with changed value of this dependency property.</param>
        /// <param name="e">Event data.</param>
        private static void SignalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var launcher = (DialogLauncher)d;

            // Reassigning the same signal returns here, so the handler is never attached twice.
            if (Object.ReferenceEquals(e.OldValue, e.NewValue))
            {
                return;
            }

            // The handler is detached from the old signal, so only the current signal opens this
            // dialog.
            if (e.OldValue != null)
            {
                var oldSignal = (Signal<DialogLauncherResult>)e.OldValue;
                oldSignal.SignalSet -= launcher._signalEventSetWeakHandler;
            }

            if (e.NewValue != null)
            {
                var newSignal = (Signal<DialogLauncherResult>)e.NewValue;
                newSignal.SignalSet += launcher._signalEventSetWeakHandler;
            }
        }

        /// <summary>
        /// Creates a dialog and launches it.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event data.</param>
        private void SignalSet(Object sender, EventArgs e)
        {
            // This assumes the event is raised with the signal itself as sender.
            var signal = (Signal<DialogLauncherResult>)sender;

            var dialogViewType = DialogViewType;

            // Dialog view must not be empty and type of dialog view must be a sub type of window.
            if (dialogViewType == null || !dialogViewType.IsSubclassOf(typeof(Window)))
            {
                // Every path ends in Reset. Because the signal raises events only on a state
                // change, this returns it to the Reset state so the next Set opens the dialog
                // again.
                signal.Reset(DialogLauncherResult.DialogLaunchingIsFailed);
            }
            else
            {
                try
                {
                    // A view type without a public parameterless constructor throws here and is
                    // reported as a failed launch.
                    var window = (Window)Activator.CreateInstance(dialogViewType);
                    window.DataContext = DialogDataContext;
                    // Without an explicit owner, the window hosting the launcher is used.
                    // GetWindow returns null when the launcher is not inside a window.
                    window.Owner = DialogOwner ?? Window.GetWindow(this);
                    window.WindowStartupLocation = DialogStartupLocation;
                    // ShowDialog blocks until the dialog closes, so the signal is reset only after
                    // the user has finished.
                    window.ShowDialog();

                    if (!window.DialogResult.HasValue)
                    {
                        // Null value of "DialogResult" would only mean user closed the dialog with the close button.
                        signal.Reset(DialogLauncherResult.DialogLaunchingIsFailed);
                    }
                    else
                    {
                        signal.Reset(window.DialogResult.Value ? DialogLauncherResult.DialogResultIsTrue : DialogLauncherResult.DialogResultIsFalse);
                    }
                }
                catch (Exception exception)
                {
                    // ServiceLocator may not be available during design time and in some mock scenarios
                    try
                    {
                        ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(exception, LogCategory.Other);
                    }
                    finally
                    {
                        signal.Reset(DialogLauncherResult.DialogLaunchingIsFailed);
                    }
                }
            }
        }
    }
}
