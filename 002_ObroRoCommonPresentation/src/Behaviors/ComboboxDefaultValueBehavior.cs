using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    /// Selects a default value in a combobox that is left empty.
    /// </summary>
    public static class ComboboxDefaultValueBehavior
    {
        /// <summary>
        /// Identifies the DefaultValue attached behavior property.
        /// </summary>
        public static readonly DependencyProperty DefaultValueProperty =
            DependencyProperty.RegisterAttached("DefaultValue",
                typeof(string), typeof(ComboboxDefaultValueBehavior),
                new PropertyMetadata(string.Empty, DefaultValueChanged));

        /// <summary>
        /// Gets the DefaultValue attached behavior property.
        /// </summary>
        /// <param name="target">ComboBox with the one that might get the default value if it is empty.</param>
        /// <returns>Default value if the combobox is empty.</returns>
        public static string GetDefaultValue(DependencyObject target)
        {
            return (string)target.GetValue(DefaultValueProperty);
        }

        /// <summary>
        /// Sets DefaultValue attached behavior property.
        /// </summary>
        /// <param name="target">ComboBox with the one that might get the default value if it is empty.</param>
        /// <param name="value">Value of the default value attached behavior property.</param>
        public static void SetDefaultValue(DependencyObject target, string value)
        {
            target.SetValue(DefaultValueProperty, value);
        }

        /// <summary>
        /// Handles the changes to the DefaultValue property.
        /// If the attached property is set, it assigns event handler to the MouseUp event of the combobox.
        /// The event is triggered when the user clicks to the combobox and it stops dropping down.
        /// This allows us to check if the combobox is empty and to set the default value in the combox.
        /// </summary>
        private static void DefaultValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any FrameworkElement gets the handler. ControlMouseUp ignores elements that are not
            // a ComboBox.
            var control = d as FrameworkElement;
            if (control == null)
            {
                return;
            }

            control.MouseUp += ControlMouseUp;
        }

        /// <summary>
        /// Handles MouseUp event of the combobox to which the DefaultValue attached behavior was applied.
        /// </summary>
        private static void ControlMouseUp(object sender, MouseButtonEventArgs e)
        {
            var combo = sender as ComboBox;
            // Acts only when the combo shows no text. An existing selection or typed text is left
            // alone.
            if (combo != null && String.IsNullOrEmpty(combo.Text))
            {
                // The items are cast to string, so a source holding non-string items throws here.
                // Matching is ordinal and ignores case. If no item matches, SelectedItem becomes
                // null.
                combo.SelectedItem = combo.Items.SourceCollection.Cast<string>().FirstOrDefault(
                    item => String.Equals(item, GetDefaultValue(combo), StringComparison.OrdinalIgnoreCase));
            }

        }
    }
}
