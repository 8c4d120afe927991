/*
 * Attached behavior that keeps a read-only flag, IsInDropDownList, on a FrameworkElement. The flag
 * tells whether the element lies inside a ComboBoxItem rather than directly inside a ComboBox.
 * Setting IsEnabled to true hooks Loaded and Unloaded and computes the flag at once. Each of those
 * events then recomputes it by walking the visual tree upward. Setting IsEnabled to false unhooks
 * both events and resets the flag to false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObroRo.Common.Presentation.Behaviors
{
    public static class ComboBoxItemLocatorBehavior
    {
        public static bool GetIsEnabled(DependencyObject target)
        {
            return (bool)target.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject target, bool value)
        {
            target.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Defaults to false, so the flag stays false and no handlers exist until this is set to
        /// true.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ComboBoxItemLocatorBehavior), new UIPropertyMetadata(false, IsEnabled_OnChanged));

        public static bool GetIsInDropDownList(DependencyObject target)
        {
            return (bool)target.GetValue(IsInDropDownListProperty);
        }

        private static void SetIsInDropDownList(DependencyObject target, bool value)
        {
            target.SetValue(IsInDropDownListPropertyKey, value);
        }

        /// <summary>
        /// The key stays private so only this class can write the flag; the public property below
        /// exposes it for reading and binding.
        /// </summary>
        private static readonly DependencyPropertyKey IsInDropDownListPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("IsInDropDownList", typeof(bool), typeof(ComboBoxItemLocatorBehavior), new PropertyMetadata(false));

        public static readonly DependencyProperty IsInDropDownListProperty =
            ComboBoxItemLocatorBehavior.IsInDropDownListPropertyKey.DependencyProperty;

        private static void IsEnabled_OnChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            var element = target as FrameworkElement;
            var oldValue = (bool)args.OldValue;
            var newValue = (bool)args.NewValue;

            // Non-FrameworkElement targets are ignored because Loaded and Unloaded are needed.
            // Equal old and new values return early, so handlers are never subscribed twice.
            if (element == null || oldValue == newValue) return;

            if (newValue)
            {
                // The same handler serves both events; it simply recomputes the flag from the
                // element's current visual parents.
                element.Loaded += element_OnIsLoadedChanged;
                element.Unloaded += element_OnIsLoadedChanged;

                UpdateIsInDropDownList(element);
            }
            else
            {
                element.Loaded -= element_OnIsLoadedChanged;
                element.Unloaded -= element_OnIsLoadedChanged;

                // Disabling clears the flag, so a stale true never remains after the behavior is
                // turned off.
                SetIsInDropDownList(element, false);
            }
        }

        private static void element_OnIsLoadedChanged(object sender, RoutedEventArgs e)
        {
            ComboBoxItemLocatorBehavior.UpdateIsInDropDownList((FrameworkElement)sender);
        }

        private static void UpdateIsInDropDownList(FrameworkElement element)
        {
            ComboBoxItemLocatorBehavior.SetIsInDropDownList(element, ComboBoxItemLocatorBehavior.IsInDropDownList(element));
        }

        /// <summary>
        /// Walks up the visual parents starting with the element itself. Reaching a ComboBoxItem
        /// first yields true. Reaching a ComboBox first, or running out of parents, yields false.
        /// Example: TextBlock, then ContentPresenter, then ComboBoxItem gives true.
        /// </summary>
        private static bool IsInDropDownList(FrameworkElement element)
        {
            DependencyObject p = element;

            while (true)
            {
                // The ComboBox test runs before the ComboBoxItem test, and the element itself is
                // checked too, so a ComboBox target always gets false.
                if (p == null || p is ComboBox)
                {
                    return false;
                }

                if (p is ComboBoxItem)
                {
                    return true;
                }

                p = VisualTreeHelper.GetParent(p);
            }
        }
    }
}
