namespace ObroRo.Common.Presentation.MVVMCore
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Light base for small view models: property change notification only, without the services,
    /// dependency graph and disposal of ViewModelBase.
    /// </summary>
    public abstract class ViewModelLight : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Sets a value property and notifies when the value changed.
        /// </summary>
        protected bool ChangeValueProperty<TProperty>(string propertyName, ref TProperty backingField, TProperty newValue) where TProperty : struct
        {
            if (backingField.Equals(newValue))
                return false;

            backingField = newValue;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Sets a string property and notifies when the value changed. Null is stored as empty.
        /// </summary>
        protected bool ChangeRefProperty(string propertyName, ref string backingField, string newValue)
        {
            if (backingField == newValue)
                return false;

            backingField = newValue ?? String.Empty;
            NotifyPropertyChanged(propertyName);
            return true;
        }
    }
}
