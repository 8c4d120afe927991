/*
 * Shows the Watermark text as a faded overlay on an empty TextBox or ComboBox while it has no
 * keyboard focus. Setting the attached property subscribes the control to focus, load, visibility,
 * size and text events. Each handler decides from focus, visibility and the current text whether
 * to add or remove a WatermarkAdorner in the control's adorner layer. FindAdorner is the single
 * lookup shared by add, remove and resize, and AddWatermark declines to create a second adorner,
 * so repeated events leave at most one overlay per control.
 */
namespace ObroRo.Common.Presentation.Behaviors
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;

    /// <summary>
    /// Provide textbox and combobox watermark attached property support.
    /// </summary>
    public static class TextBoxWatermarkBehavior
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached(
            "Watermark", typeof(string), typeof(TextBoxWatermarkBehavior), new UIPropertyMetadata(null, WatermarkChanged));

        /// <summary>
        /// Gets the watermark attached property.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public static string GetWatermark(DependencyObject target)
        {
            return (string)target.GetValue(WatermarkProperty);
        }

        /// <summary>
        /// Sets the watermark attached property.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="value">The value.</param>
        public static void SetWatermark(DependencyObject target, string value)
        {
            target.SetValue(WatermarkProperty, value);
        }

        private static void WatermarkChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            var oldValue = (string)args.OldValue;
            var newValue = (string)args.NewValue;

            var control = target as Control;

            if (control == null)
            {
                return;
            }

            // Handlers are added only on the change from null to a value; replacing one non-null
            // text with another finds them already attached and adds nothing. Setting the property
            // back to null removes them all.
            if (oldValue == null && newValue != null)
            {
                control.GotFocus += ElementGotFocus;
                control.LostFocus += ElementLostFocus;
                control.Loaded += ElementLoaded;
                control.IsVisibleChanged += ElementIsVisibleChanged;
                control.SizeChanged += ElementSizeChanged;
                // Registered with handledEventsToo set to true so the handler still runs when the
                // text change was already marked handled.
                control.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(TextBoxTextChanged), true);
            }
            else if (newValue == null)
            {
                control.GotFocus -= ElementGotFocus;
                control.LostFocus -= ElementLostFocus;
                control.Loaded -= ElementLoaded;
                control.IsVisibleChanged -= ElementIsVisibleChanged;
                control.SizeChanged -= ElementSizeChanged;
                control.RemoveHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(TextBoxTextChanged));
            }
        }

        private static void ElementSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeWatermark((Control)sender);
        }

        private static void ElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (Control)sender;
            // Becoming visible shows the watermark only when the control is empty and unfocused,
            // while becoming hidden always removes it.
            if ((bool)e.NewValue)
            {
                if (!control.IsKeyboardFocusWithin && string.IsNullOrEmpty(GetText(control)))
                {
                    AddWatermark(control);
                }
            }
            else
            {
                RemoveWatermark(control);
            }
        }

        /// <summary>
        /// Controls other than TextBox and ComboBox always count as empty.
        /// </summary>
        private static string GetText(Control control)
        {
            var textBox = control as TextBox;
            if (textBox != null)
            {
                return textBox.Text;
            }

            var comboBox = control as ComboBox;
            if (comboBox != null)
            {
                return comboBox.Text;
            }

            return string.Empty;
        }

        private static void ElementLoaded(object sender, RoutedEventArgs e)
        {
            var control = (Control)sender;

            // The adorner layer may not be reachable until the control is loaded, so Loaded gives
            // AddWatermark another chance after earlier attempts found no layer.
            if (!control.IsKeyboardFocusWithin && control.IsVisible && string.IsNullOrEmpty(GetText(control)))
            {
                AddWatermark(control);
            }
        }

        private static void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            var control = (Control)sender;

            // Any text, whether typed or set from code, hides the watermark; clearing it while
            // focus is elsewhere, for example through a binding, brings it back.
            if (GetText(control) != string.Empty)
            {
                RemoveWatermark(control);
            }
            else if (!control.IsKeyboardFocusWithin)
            {
                AddWatermark(control);
            }
        }

        private static void ElementGotFocus(object sender, RoutedEventArgs e)
        {
            RemoveWatermark((Control)sender);
        }

        private static void ElementLostFocus(object sender, RoutedEventArgs e)
        {
            var control = (Control)sender;

            // Leaving an empty control restores the watermark, while leaving one that holds text
            // keeps it hidden.
            if (GetText(control) == string.Empty)
            {
                AddWatermark(control);
            }
        }

        private static void TextBoxWatermarkBehaviorMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ((WatermarkAdorner)sender).AdornedTextBox.Focus();
        }

        /// <summary>
        /// Returns without change when an adorner is already present or the control has no adorner
        /// layer, for example when no AdornerDecorator sits above it.
        /// </summary>
        private static void AddWatermark(Control target)
        {
            AdornerLayer layer;
            WatermarkAdorner adorner = FindAdorner(target, out layer);

            if (adorner != null || layer == null)
            {
                return;
            }

            var newAdorner = new WatermarkAdorner(target, GetWatermark(target));
            newAdorner.MouseLeftButtonDown += TextBoxWatermarkBehaviorMouseLeftButtonDown;
            layer.Add(newAdorner);
        }

        private static void RemoveWatermark(Control target)
        {
            AdornerLayer layer;
            WatermarkAdorner adorner = FindAdorner(target, out layer);
            if (adorner == null)
            {
                return;
            }

            // A found adorner means FindAdorner also returned its non-null layer, so the layer can
            // be used here without a check.
            layer.Remove(adorner);
        }

        private static void ResizeWatermark(Control target)
        {
            AdornerLayer layer;
            WatermarkAdorner adorner = FindAdorner(target, out layer);

            if (adorner == null)
            {
                return;
            }

            // Keeps the overlay matched to the control's new size and inner inset.
            adorner.ResizeWatermark();
        }

        private static WatermarkAdorner FindAdorner(Control target, out AdornerLayer layer)
        {
            layer = AdornerLayer.GetAdornerLayer(target);

            if (layer == null)
            {
                return null;
            }

            // GetAdorners returns null when the element has no adorners at all, which is why this
            // check is needed before filtering.
            Adorner[] adorners = layer.GetAdorners(target);

            if (adorners == null)
            {
                return null;
            }

            return adorners.OfType<WatermarkAdorner>().FirstOrDefault();
        }
    }
}
