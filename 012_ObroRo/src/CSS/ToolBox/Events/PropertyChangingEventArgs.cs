using System;

namespace ObroRo.CSS.ToolBox.Events
{
	/// <summary>
	/// Holds both values of a property change. Only Cancel can change after construction, which
	/// lets a handler ask to abort the change.
	/// </summary>
	public class PropertyChangingEventArgs<T> : EventArgs
	{
		/// <summary>Gets the old value of the related property</summary>
		public T OldValue { get; private set; }

		/// <summary>Gets the new value of the related property.</summary>
		public T NewValue { get; private set; }

		/// <summary>Gets or sets a value indicating whether to abort property value change.</summary>
		public bool Cancel { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyChangingEventArgs{T}"/> class.
		/// </summary>
		/// <param name="oldValue">The old value of the property.</param>
		/// <param name="newValue">The new value of the property.</param>
		public PropertyChangingEventArgs(T oldValue, T newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}
	}
}
