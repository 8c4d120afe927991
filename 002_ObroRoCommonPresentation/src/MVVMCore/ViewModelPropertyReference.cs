namespace ObroRo.Common.Presentation.MVVMCore
{
    using System;
    using System.Windows;
    using System.Windows.Markup;

    /// <summary>
    /// The class provides a mechanism to notify that value of View Model was changed.
    /// </summary>
    /// <remarks>
    /// Can be used to work around WPF flaw that prevents us from using binding on non dependency properties.
    /// </remarks>
    [ContentProperty("Value")]
    public class ViewModelPropertyReference : FrameworkElement
    {
        /// <summary>
        /// Identifies <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(Object), typeof(ViewModelPropertyReference), new PropertyMetadata(null, ValuePropertyChanged));

        /// <summary>
        /// Occurs when <see cref="Value"/> was changed.
        /// </summary>
        public event DependencyPropertyChangedEventHandler ValueChanged;

        /// <summary>
        /// Invokes <see cref="ValueChanged"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        private void InvokeValueChanged(DependencyPropertyChangedEventArgs e)
        {
            // The delegate is copied first, so a handler removed between the null check and the
            // call cannot cause a NullReferenceException.
            var handler = ValueChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Gets or sets the value that represents a view model.
        /// </summary>
        public Object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Handles changes of <see cref="ValueProperty"/> dependency property value.
        /// </summary>
        /// <param name="d">Dependency object.</param>
        /// <param name="e">Event data.</param>
        private static void ValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only for this type and its subclasses, so the cast always
            // holds.
            var reference = (ViewModelPropertyReference)d;
            // Each change of Value, including to null, is forwarded as a plain event. This lets
            // code without WPF binding react to a bound value.
            reference.InvokeValueChanged(e);
        }
    }
}
