using System;

namespace ObroRo.CSS.ToolBox.Events
{
    /// <summary>
    /// Provides data for the non-cancelable event that is raised when a property value is going to be changed.
    /// </summary>
    public class PropertyChangingNonCancelableEventArgs<T> : EventArgs
    {
        public T OldValue { get; private set; }

        public T NewValue { get; private set; }

        /// <summary>
        /// Handlers receive both values but have no way to cancel or alter the pending change.
        /// </summary>
        public PropertyChangingNonCancelableEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
