using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    ///  Adds a MaxLength attached property to an editable combobox.
    /// </summary>
    public static class ComboBoxMaxTextLengthBehavior
    {
        /// <summary>
        ///   Gets the MaxLength dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.RegisterAttached("MaxLength",
                                            typeof(int),
                                            typeof(ComboBoxMaxTextLengthBehavior),
                                            new UIPropertyMetadata(MaxLengthChanged));

        /// <summary>
        /// Gets the max length.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public static int GetMaxLength(DependencyObject obj)
        {
            // Returns 0 when the property was never set.
            return (int)obj.GetValue(MaxLengthProperty);
        }

        /// <summary>
        /// Sets the max length.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="value">The value.</param>
        public static void SetMaxLength(DependencyObject obj, int value)
        {
            obj.SetValue(MaxLengthProperty, value);
        }

        private static void MaxLengthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var comboBox = obj as ComboBox;

            // When set on anything other than a ComboBox, the property is stored but has no
            // effect.
            if (comboBox == null)
            {
                return;
            }

            // The editable text box comes from the ComboBox template and can only be found once
            // the template is applied, so the lookup waits for Loaded. The handler keeps the value
            // from this particular change.
            comboBox.Loaded +=
                (s, e) =>
                    {
                        // FindChild needs the exact TextBox type and the template part name.
                        var textBox = comboBox.FindChild(typeof(TextBox), "PART_EditableTextBox");
                        if (textBox != null)
                        {
                            textBox.SetValue(TextBox.MaxLengthProperty, args.NewValue);
                        }
                    };
        }
    }
}
