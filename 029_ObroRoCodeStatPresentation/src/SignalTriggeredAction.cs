using System;
using System.Windows;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CodeStat.Presentation
{
    /// <summary>
    /// Runs DoAction each time the bound signal is set. DoAction resets the signal when it is done;
    /// when it throws, the error is logged and DoActionFailed resets it instead.
    /// </summary>
    public abstract class SignalTriggeredAction<TSignal> : FrameworkElement
        where TSignal : SignalBase
    {
        /// <summary>
        /// One wrapper per instance, so the delegate removed from the old signal is the one that was
        /// added.
        /// </summary>
        private readonly EventHandler _signalEventSetWeakHandler;

        /// <summary>
        /// Identifies <see cref="Signal"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SignalProperty = DependencyProperty.Register(
            "Signal",
            typeof(TSignal),
            typeof(SignalTriggeredAction<TSignal>),
            new FrameworkPropertyMetadata(null, SignalPropertyChanged));

        protected SignalTriggeredAction()
        {
            _signalEventSetWeakHandler = new EventHandler(SignalSet).AsWeakHandler(this);
        }

        /// <summary>
        /// Gets or sets the signal that triggers the action.
        /// </summary>
        public TSignal Signal
        {
            get { return (TSignal)GetValue(SignalProperty); }
            set { SetValue(SignalProperty, value); }
        }

        private static void SignalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var action = (SignalTriggeredAction<TSignal>)d;

            if (ReferenceEquals(e.OldValue, e.NewValue))
            {
                return;
            }

            if (e.OldValue != null)
            {
                ((TSignal)e.OldValue).SignalSet -= action._signalEventSetWeakHandler;
            }

            if (e.NewValue != null)
            {
                ((TSignal)e.NewValue).SignalSet += action._signalEventSetWeakHandler;
            }
        }

        private void SignalSet(object sender, EventArgs e)
        {
            var signal = (TSignal)sender;

            try
            {
                DoAction(signal);
            }
            catch (Exception exception)
            {
                try
                {
                    ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(exception, LogCategory.Other);
                }
                finally
                {
                    DoActionFailed(signal);
                }
            }
        }

        /// <summary>
        /// Does the action and resets the signal.
        /// </summary>
        protected abstract void DoAction(TSignal signal);

        /// <summary>
        /// Resets the signal after DoAction has thrown.
        /// </summary>
        protected abstract void DoActionFailed(TSignal signal);
    }
}
