namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    /// An interface that provides access to the one value of dictionary with by the specified key. 
    /// This interface supports delayed bound semantic. An instance of this interface can be created
    /// before target dictionary assigning. Use SetTarget method to bind to target dictionary.
    /// </summary>
    /// <typeparam name="TTarget">A target class type. Its members will be bound.</typeparam>
    /// <typeparam name="TKey">A dictionary index key type. Similar dictionary key type.</typeparam>
    /// <typeparam name="TValue">A dictionary value property type. Similar dictionary value type.</typeparam>
    public interface IDelayedBoundDictionary<in TTarget, in TKey, TValue> : IDelayedBound<TTarget>
        where TTarget : class
    {
        /// <summary>
        /// Gets or sets the member with the specified key value.
        /// </summary>
        /// <param name="key">A key value which is used to access to the necessary field.</param>
        TValue this[TKey key] { get; set; }
    }
}
