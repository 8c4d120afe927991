/*
 * Base for a two-state signal: IsSet holds the state, only subclasses may change it, and listeners
 * watch SignalSet and PropertyChanged; subclasses implement Set and raise the events themselves,
 * as Signal does only when the state actually flips.
 */
using System.ComponentModel;

namespace ObroRo.Common.Presentation.MVVMCore
{
    public abstract class SignalBase : INotifyPropertyChanged
    {
        #region SignalSet event support

        public event System.EventHandler SignalSet;

        protected void InvokeSignalSet()
        {
            // Copying to a local keeps the delegate from becoming null between the check and the
            // call.
            System.EventHandler eh = SignalSet;
            if (eh != null) eh(this, System.EventArgs.Empty);
        }

        #endregion

        #region Other signal stuff

        public bool IsSet
        {
            get;
            protected set;
        }

        public abstract void Set();

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler eh = PropertyChanged;
            if (eh != null) eh(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
