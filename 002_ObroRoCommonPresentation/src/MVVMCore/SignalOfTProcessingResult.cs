namespace ObroRo.Common.Presentation.MVVMCore
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Represents the synchronization signal in presentation layer.
    /// </summary>
    /// <typeparam name="TProcessingResult"> The result of processing, which caused this signal. </typeparam>
    /// <remarks>
    /// Signals are used to notify respective views when the action is finished, i.e. in this case view model does not have to expose a model function.
    /// </remarks>
    public sealed class Signal<TProcessingResult> : SignalBase
        where TProcessingResult : struct
    {
        /// <summary>
        /// Occurs when signal was switched to Reset state.
        /// </summary>
        public event EventHandler<SignalResetEventArgs<TProcessingResult>> SignalReset;

        /// <summary>
        /// Invokes <see cref="SignalReset"/> event.
        /// </summary>
        private void InvokeSignalReset()
        {
            // Only Reset leads here, and it always passes a value, so the cast below has a value.
            Debug.Assert(this.ProcessingResult.HasValue);
            var signalReset = SignalReset;

            if (signalReset != null)
            {
                signalReset(this, new SignalResetEventArgs<TProcessingResult>((TProcessingResult)this.ProcessingResult));
            }
        }

        /// <summary>
        /// Switch the signal to Set state.
        /// </summary>
        /// <remarks>
        /// Use this method if signaling action is successful.
        /// In this case <see cref="ProcessingResult"/> property will be set to null.
        /// </remarks>
        public override void Set()
        {
            this.SetState(true, null);
        }

        /// <summary>
        /// Switch the signal to RESET state.
        /// </summary>
        /// <param name="processingResult">The result of processing, which caused this signal.</param>
        public void Reset(TProcessingResult processingResult)
        {
            this.SetState(false, processingResult);
        }

        /// <summary>
        /// Gets the processing result (signal state reason).
        /// </summary>
        /// <remarks>
        /// <list type="bullet">
        /// <item>When signal is in Set state (<see cref="SignalBase.IsSet"/> == true), <see cref="ProcessingResult"/> will be set to null.</item>
        /// <item><para>When signal is in Reset state, <see cref="ProcessingResult"/> will have a nullable value set by <see cref="Reset"/> method call.
        /// </para></item>
        /// </list>
        /// </remarks>
        public TProcessingResult? ProcessingResult
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets the signal to specified state.
        /// </summary>
        /// <param name="isSet">Flag, which indicates if signal should become raised.</param>
        /// <param name="processingResult"> The result of processing, which caused this signal.</param>
        private void SetState(Boolean isSet, TProcessingResult? processingResult)
        {
            // Both flags are computed before the fields are assigned, because they compare against
            // the old values.
            var stateChanged = this.IsSet != isSet;
            // From null to DialogResultIsFalse, the HasValue flags differ, so this is a change. From
            // DialogResultIsTrue to DialogResultIsTrue, the values are equal, so it is not a change. From null to
            // null is not a change either.
            var processingResultChanged = !(this.ProcessingResult.HasValue && processingResult.HasValue 
                ? this.ProcessingResult.Value.Equals(processingResult)
                : this.ProcessingResult.HasValue == processingResult.HasValue);

            // The new state is stored before any event, so handlers see the current IsSet and
            // ProcessingResult and may call Set or Reset again.
            this.ProcessingResult = processingResult;
            this.IsSet = isSet;

            // Set and Reset events fire only on a transition. Reset while already reset with a
            // different result raises only the ProcessingResult notification.
            if (stateChanged)
            {
                if (this.IsSet)
                {
                    this.InvokeSignalSet();
                }
                else
                {
                    this.InvokeSignalReset();
                }

                OnPropertyChanged("IsSet");
            }

            // Set from a Reset state also clears the result to null, which counts as a change.
            if (processingResultChanged)
            {
                OnPropertyChanged("ProcessingResult");
            }
        }
    }
}
