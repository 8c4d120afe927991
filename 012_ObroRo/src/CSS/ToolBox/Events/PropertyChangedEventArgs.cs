using System;

namespace ObroRo.CSS.ToolBox.Events
{
    /// <summary>
    /// Provides data for the event that is raised when a property value has been changed.
    /// </summary>
    public class PropertyChangedEventArgs<T> : EventArgs
    {
        public T OldValue { get; private set; }

        public T NewValue { get; private set; }

        /// <summary>
        /// Raised after the change; OldValue is what the property held before it.
        /// </summary>
        public PropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
