/*
 * Moves keyboard focus to a FrameworkElement when it is clicked. Turning FocusWhenClicked on
 * registers a MouseDown handler on the element and turning it off removes that handler. The
 * handler calls Focus only when focus is not already inside the element and FocusTrackingBehavior
 * does not report it as focused.
 */
namespace ObroRo.Common.Presentation.Behaviors
{
    using System.Windows;
    using System.Windows.Input;

    public static class FocusBehavior
    {
        /// <summary>
        /// FocusWhenClicked Attached Dependency Property
        /// </summary>
        public static readonly DependencyProperty FocusWhenClickedProperty =
            DependencyProperty.RegisterAttached("FocusWhenClicked", typeof(bool), typeof(FocusBehavior),
                new UIPropertyMetadata(false, FocusWhenClicked_OnChanged));

        /// <summary>
        /// Gets the FocusWhenClicked property.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public static bool GetFocusWhenClicked(DependencyObject target)
        {
            return (bool)target.GetValue(FocusWhenClickedProperty);
        }

        /// <summary>
        /// Sets the FocusWhenClicked property.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="value">The value.</param>
        public static void SetFocusWhenClicked(DependencyObject target, bool value)
        {
            target.SetValue(FocusWhenClickedProperty, value);
        }

        private static void FocusWhenClicked_OnChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            var fe = target as FrameworkElement;
            var oldValue = (bool)args.OldValue;
            var newValue = (bool)args.NewValue;

            if (fe == null || oldValue == newValue)
            {
                return;
            }

            if (newValue)
            {
                // Passing true for handledEventsToo makes the handler run even when a child
                // control has already marked the mouse-down as handled.
                fe.AddHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler(Control_OnMouseDown), true);
            }
            else
            {
                // A new delegate instance still removes the one added earlier, because delegates
                // compare equal by target and method.
                fe.RemoveHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler(Control_OnMouseDown));
            }
        }

        static void Control_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            var control = (FrameworkElement)sender;

            // Skipping elements that already contain focus keeps a click on a focused inner child
            // from pulling focus back to the container.
            if (!control.IsKeyboardFocusWithin && !FocusTrackingBehavior.GetIsFocused(control))
            {
                control.Focus();
            }
        }
    }
}
