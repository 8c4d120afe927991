namespace ObroRo.CodeStatDataModel.Entities.EntityTreeManager
{
    /// <summary>
    /// Represents enabled event occurrence.
    /// </summary>
    public abstract class EntityEventOccurrence
    {
        /// <summary>
        /// Gets invocation order. Events with higher invocation order are invoked earlier if they compete to be invoked within the same event group queue.
        /// </summary>
        /// <value>
        /// The invocation order.
        /// </value>
        public int InvocationOrder { get; set; }

        #region Public Methods and Operators

        /// <summary>
        /// Invokes this event occurrence.
        /// </summary>
        public abstract void Invoke();
        #endregion
    }
}
