using System;

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors.Abstract
{
    /// <summary>
    ///   Accessor that returns the strong reference passed in the constructor.
    /// </summary>
    public abstract class InMemoryValueAccessor<T> : Accessor<T> where T: class
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="InMemoryValueAccessor{T}"/> class.
        /// </summary>
        /// <param name="value">A strong reference to share.</param>
        protected InMemoryValueAccessor(T value)
        {
            // Null is rejected here, so CaptureValue never returns null.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            Value = value;
        }

        /// <summary>
        ///   Gets the strong reference to share.
        /// </summary>
        protected T Value { get; private set; }

        /// <summary>
        ///   Gets the instance previously passed in the constructor.
        /// </summary>
        /// <returns><see cref="P:Value"/>.</returns>
        public sealed override T CaptureValue()
        {
            // Every call returns the same instance. Because ReleaseValue does nothing, capture and
            // release calls need not pair up for this accessor.
            return Value;
        }

        /// <summary>
        ///   Returns immediately, since the value passed in the constructor isn't owned by this instance.
        /// </summary>
        public sealed override void ReleaseValue()
        {
        }
    }
}
