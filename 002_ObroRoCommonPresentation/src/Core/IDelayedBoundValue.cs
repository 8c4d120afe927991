namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    /// An interface that provides access to the one value of the target class.
    /// This interface supports delayed bound semantic. An instance of this interface can be created
    /// before target object assigning. Use SetTarget method to bind to the target class
    /// </summary>
    /// <typeparam name="TTarget">A target class type. Its member will be bound.</typeparam>
    /// <typeparam name="TValue">A value property type.</typeparam>
    public interface IDelayedBoundValue<in TTarget, TValue> : IDelayedBound<TTarget>
        where TTarget : class
    {
        /// <summary> Gets or sets the value hold by the target member. </summary>
        TValue Value { get; set; }
    }
}
