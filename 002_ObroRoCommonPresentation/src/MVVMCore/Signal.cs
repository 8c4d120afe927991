namespace ObroRo.Common.Presentation.MVVMCore
{
    /// <summary>
    /// Set and Reset raise their events only when the state actually changes, then report IsSet.
    /// </summary>
    public sealed class Signal : SignalBase
    {
        #region ResetEvent support

        public event System.EventHandler SignalReset;

        private void InvokeSignalReset()
        {
            System.EventHandler eh = SignalReset;
            if (eh != null) eh(this, System.EventArgs.Empty);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Raises the SignalSet event.
        /// </summary>
        public override void Set()
        {
            SetState(true);
        }

        /// <summary>
        /// Raises the SignalReset event.
        /// </summary>
        public void Reset()
        {
            SetState(false);
        }

        /// <summary>
        /// Raises either SignalSet or SignalReset event, depending on the isSet parameter.
        /// </summary>
        private void SetState(bool isSet)
        {
            // Repeated Set or Reset calls are ignored, so two Sets before a Reset raise SignalSet
            // once.
            if (IsSet != isSet)
            {
                // IsSet changes before the event. If a SignalSet handler calls Reset, listeners
                // get two IsSet notifications, both reading false.
                IsSet = isSet;
                if (IsSet)
                {
                    InvokeSignalSet();
                }
                else
                {
                    InvokeSignalReset();
                }
                OnPropertyChanged("IsSet");
            }
        }

        #endregion
    }
}
