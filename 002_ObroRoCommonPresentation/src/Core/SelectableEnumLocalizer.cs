using System.ComponentModel;

namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    ///   Extends EnumLocalizer to include IsSelected and support data binding.
    /// </summary>
    /// <typeparam name="T"> Enumerated type. </typeparam>
    public class SelectableEnumLocalizer<T> : EnumLocalizer<T>, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the SelectableEnumLocalizer class.
        /// </summary>
        /// <param name="value"> The value. </param>
        /// <param name="localizedValue"> 
        ///   This is the displayed string of the value or the translated enum value.
        /// </param>
        public SelectableEnumLocalizer(T value, string localizedValue)
            : base(value, localizedValue)
        {
        }

        private bool _isSelected;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value> 
        /// <c>True</c> if this instance is selected; otherwise, <c>False</c>. 
        /// </value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Skipping equal values keeps bindings from receiving change notifications that
                // change nothing.
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                // Only IsSelected raises PropertyChanged; Value and LocalizedValue never do.
                InvokePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the property changed event handler.
        /// </summary>
        /// <param name="propertyName"> Name of the property. </param>
        private void InvokePropertyChanged(string propertyName)
        {
            // Copying to a local avoids a null reference if the last handler unsubscribes between
            // the check and the call.
            var eventHandler = PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
