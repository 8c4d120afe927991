using System.ComponentModel;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.CodeStatDataModel.Events
{
    /// <summary>
    /// Provides data about a change in the entity.
    /// </summary>    
    public class EntityPropertyChangingEventArgs<T> : PropertyChangingEventArgs<T>
    {
        /// <summary>
        /// Gets or sets the reason of the cancellation of the change.
        /// </summary>
        public string CancellationReason { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityPropertyChangingEventArgs{T}"/> class.
        /// </summary>
        public EntityPropertyChangingEventArgs(T oldValue, T newValue)
            : base(oldValue, newValue)
        { }
    }
}
