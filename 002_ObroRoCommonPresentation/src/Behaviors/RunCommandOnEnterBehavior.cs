namespace ObroRo.Common.Presentation.Behaviors
{
    using System.Windows;
    using System.Windows.Input;

    public static class RunCommandOnEnterBehavior
    {
        /// <summary>
        ///   Command Attached Dependency Property
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached(
            "Command", typeof(ICommand), typeof(RunCommandOnEnterBehavior), new UIPropertyMetadata(null, CommandChanged));

        /// <summary>
        /// Gets the command attached property.
        /// </summary>
        /// <param name="target">The target element on which to set the attached property.</param>
        /// <returns>
        /// The command executed when the Enter key is released.
        /// </returns>
        public static ICommand GetCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(CommandProperty);
        }

        /// <summary>
        /// Sets the command attached property.
        /// </summary>
        /// <param name="target">The target element on which to set the attached property.</param>
        /// <param name="value">The command to invoke when the Enter key is released.</param>
        public static void SetCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Handles changes to the Command Dependency Property.
        /// </summary>
        /// <param name="target">
        /// The <see cref="DependencyObject"/> on which the Dependency Property has been changed.
        /// </param>
        /// <param name="args">
        /// Event data for the event.
        /// </param>
        private static void CommandChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            var element = target as UIElement;

            if (element == null)
            {
                return;
            }

            // Removing first means reassigning the command never adds a second handler. A null
            // value leaves the element unhooked.
            element.KeyUp -= Element_OnKeyUp;

            if (args.NewValue is ICommand)
            {
                element.KeyUp += Element_OnKeyUp;
            }
        }

        /// <summary>
        /// Executes the Command when the Enter key is pressed is fired
        /// on the target element, on which the attached dependency property is registered.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        /// The event data.
        /// </param>
        private static void Element_OnKeyUp(object sender, KeyEventArgs e)
        {
            // This runs on key release. Key.Return and Key.Enter are the same value. KeyUp
            // bubbles, so releasing Enter in a child element also triggers it. The event is not
            // marked handled.
            if ((e.Key == Key.Return) && sender is UIElement)
            {
                var command = GetCommand((UIElement)sender);
                // The command always receives a null parameter.
                if (command != null && command.CanExecute(null))
                {
                    command.Execute(null);
                }
            }
        }
    }
}
