namespace ObroRo.Common.Presentation.Behaviors
{
    using System.Windows;

    /// <summary>
    /// IsFocused marks an element as holding the focus, so FocusBehavior leaves it alone when it
    /// is clicked.
    /// </summary>
    public static class FocusTrackingBehavior
    {
        /// <summary>
        /// IsFocused Attached Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusTrackingBehavior),
                new UIPropertyMetadata(false));

        public static bool GetIsFocused(DependencyObject target)
        {
            return (bool)target.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject target, bool value)
        {
            target.SetValue(IsFocusedProperty, value);
        }
    }
}
