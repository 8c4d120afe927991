namespace ObroRo.Common.Presentation.MVVMCore
{
    using System;
    using System.Windows;

    /// <summary>
    /// Lets a view react to a view model's <see cref="Signal"/>: each time the bound signal is set,
    /// <see cref="SignalSet"/> is raised and the signal is reset, so the next Set is seen again.
    /// </summary>
    public class SignalTriggeredEvent : FrameworkElement
    {
        /// <summary>
        /// Identifies <see cref="Signal"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SignalProperty = DependencyProperty.Register("Signal", typeof(Signal), typeof(SignalTriggeredEvent), new PropertyMetadata(null, SignalPropertyChanged));

        /// <summary>
        /// Occurs when the bound signal was set.
        /// </summary>
        public event EventHandler SignalSet;

        /// <summary>
        /// Gets or sets the signal that raises <see cref="SignalSet"/>.
        /// </summary>
        public Signal Signal
        {
            get { return (Signal)GetValue(SignalProperty); }
            set { SetValue(SignalProperty, value); }
        }

        private static void SignalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (SignalTriggeredEvent)d;

            if (e.OldValue != null)
            {
                ((Signal)e.OldValue).SignalSet -= trigger.OnSignalSet;
            }

            if (e.NewValue != null)
            {
                ((Signal)e.NewValue).SignalSet += trigger.OnSignalSet;
            }
        }

        private void OnSignalSet(object sender, EventArgs e)
        {
            try
            {
                var handler = SignalSet;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
            finally
            {
                ((Signal)sender).Reset();
            }
        }
    }
}
