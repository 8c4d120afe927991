using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    /// Mask type values.
    /// </summary>
    public enum MaskType
    {
        /// <summary>
        /// Default value of MaskProperty. IsTextAllowed throws for it rather than accepting or
        /// rejecting input.
        /// </summary>
        Unspecified,
        Integer,
        Decimal,
        PositiveRealNumber
    }

    /// <summary>
    /// Restrict text box input to integers.
    /// </summary>
    public static class TextBoxMaskBehavior
    {
        /// <summary>
        /// Identifies the Mask attached behavior property.
        /// Setting this property on a TextBox restricts what values can be input in the text box:
        /// * MaskType.Integer - only integer values are accepted.
        /// * MaskType.Decimal - only decimal values are accepted.
        /// * MaskType.PositiveRealNumber - only decimal values that are not negative are accepted.
        /// </summary>
        public static readonly DependencyProperty MaskProperty = DependencyProperty.RegisterAttached("Mask",
            typeof(MaskType), typeof(TextBoxMaskBehavior), new UIPropertyMetadata(MaskType.Unspecified, MaskChanged));

        /// <summary>
        /// Gets input mask to use to filter text input.
        /// </summary>
        /// <param name="target">Text box the mask is attached to.</param>
        /// <returns>The current Mask of the text box.</returns>
        public static MaskType GetMask(DependencyObject target)
        {
            return (MaskType)target.GetValue(MaskProperty);
        }

        /// <summary>
        /// Sets input mask to use to filter text input.
        /// </summary>
        /// <param name="target">Text box the mask is attached to.</param>
        /// <param name="value">The Mask of the text box.</param>
        public static void SetMask(DependencyObject target, MaskType value)
        {
            target.SetValue(MaskProperty, value);
        }

        /// <summary>
        /// Identifies the Precision attached behavior property.
        /// </summary>
        public static readonly DependencyProperty PrecisionProperty = DependencyProperty.RegisterAttached("Precision",
            typeof(int), typeof(TextBoxMaskBehavior), new UIPropertyMetadata(1));

        /// <summary>
        /// Gets precision (number of decimal places) when input is type decimal.
        /// </summary>
        /// <param name="target">Text box the precision is attached to.</param>
        /// <returns>The current Precision of the text box.</returns>
        public static int GetPrecision(DependencyObject target)
        {
            return (int)target.GetValue(PrecisionProperty);
        }

        /// <summary>
        /// Sets precision (number of decimal places) when input is type decimal.
        /// Zero or any negative number results in integer-only input.
        /// Has no affect when input is type integer.
        /// </summary>
        /// <param name="target">Text box the precision is attached to.</param>
        /// <param name="value">The Precision of the text box.</param>
        public static void SetPrecision(DependencyObject target, int value)
        {
            target.SetValue(PrecisionProperty, value);
        }

        /// <summary>
        /// Handles changes to the Mask property.
        /// </summary>
        private static void MaskChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            // Only TextBox targets are wired. On other elements the value is stored but has no
            // effect.
            TextBox tb = target as TextBox;
            if (tb != null)
            {
                if ((MaskType)args.NewValue != MaskType.Unspecified)
                {
                    // Typing and pasting are filtered separately. A paste does not raise
                    // PreviewTextInput, so it needs its own handler.
                    tb.PreviewTextInput -= TextBoxPreviewTextInput;
                    tb.PreviewTextInput += TextBoxPreviewTextInput;
                    DataObject.RemovePastingHandler(target, TextBoxPasting);
                    DataObject.AddPastingHandler(target, TextBoxPasting);
                }
                else
                {
                    tb.PreviewTextInput -= TextBoxPreviewTextInput;
                    DataObject.RemovePastingHandler(target, TextBoxPasting);
                }
            }
        }

        /// <summary>
        /// Handles text input.
        /// </summary>
        private static void TextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // The candidate is the current text with the selection replaced by the new
                // characters at the caret. A lone "-" typed into an empty integer box therefore
                // fails to parse and is blocked.
                string text = textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength).Insert(textBox.SelectionStart, e.Text);

                // Setting Handled suppresses the keystroke, so rejected characters never reach the
                // text.
                e.Handled = !IsTextAllowed(textBox, text, GetMask(textBox));
            }
        }

        /// <summary>
        /// Indicates whether or not the specified text is valid based on the specified mask, precision and selection.
        /// </summary>
        /// <param name="textBox">Text box associated with the input</param>
        /// <param name="textToValidate">The entire contents of the text box, including the pending input.</param>
        /// <param name="mask">The text mask.</param>
        /// <returns>True if the input is valid, false if not.</returns>
        private static bool IsTextAllowed(TextBox textBox, string textToValidate, MaskType mask)
        {
            switch (mask)
            {
                case MaskType.Unspecified:
                    throw new ArgumentException("MaskProperty");

                case MaskType.Decimal:
                case MaskType.PositiveRealNumber:
                    {
                        double result;
                        // Parsing and formatting both use the current culture, so the accepted
                        // decimal separator follows it.
                        if (double.TryParse(textToValidate, out result) && (mask != MaskType.PositiveRealNumber || result >= 0))
                        {
                            // need special handling if input decimal with selection since pending input events
                            // aren't received on every keystroke if there is a selection
                            if (textBox.SelectionLength > 0)
                            {
                                return true;
                            }
                            else
                            {
                                // Rounds to Precision places and compares with the parsed value.
                                // With Precision 2, 1.25 round-trips and is kept, while 1.257
                                // becomes 1.26 and is rejected. Precision 0 admits whole numbers
                                // only.
                                string strTemp = result.ToString("F" + Math.Max(0, GetPrecision(textBox)));
                                double dTemp = double.Parse(strTemp);
                                return dTemp == result;
                            }
                        }
                    }
                    return false;

                case MaskType.Integer:
                    {
                        int result;
                        // The range is checked as well. A value past Int32.MaxValue, such as
                        // 2147483648, fails to parse and is blocked.
                        return int.TryParse(textToValidate, out result);
                    }

                default:
                    return false;
            }
        }

        /// <summary>
        /// Handles text pasted into the text box.
        /// </summary>
        private static void TextBoxPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                // Pasted text is validated joined with the existing contents, replacing any selection.
                TextBox pasteTarget = (TextBox)sender;
                string textToValidate = pasteTarget.Text.Remove(pasteTarget.SelectionStart, pasteTarget.SelectionLength).Insert(pasteTarget.SelectionStart, (String)e.DataObject.GetData(typeof(String)));
                MaskType mask = GetMask((TextBox)sender);

                if (!IsTextAllowed((TextBox)sender, textToValidate, mask))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                // Data with no string form is never pasted.
                e.CancelCommand();
            }
        }
    }
}
