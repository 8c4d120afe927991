using System;

namespace ObroRo.CSS.ToolBox
{
    /// <summary>
    /// Typed view of System.WeakReference. Only the type of Target changes; tracking and collection
    /// behaviour are the base class's.
    /// </summary>
    public class WeakReference<T> : WeakReference where T : class
    {
        /// <summary>
        /// Initializes a new instance of the WeakReference class, referencing the
        /// specified object.
        /// </summary>
        /// <param name="target">An object to track. </param>
        public WeakReference(T target) : this(target, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the WeakReference class, referencing the
        /// specified object and using the specified resurrection tracking.
        /// </summary>
        /// <param name="target">An object to track. </param>
        /// <param name="trackResurrection">Indicates when to stop tracking the object.
        /// If true, the object is tracked after finalization;
        /// if false, the object is only tracked until finalization.</param>
        public WeakReference(T target, bool trackResurrection) : base(target, trackResurrection)
        {
        }


        /// <summary>
        /// Gets or sets the object (the target) referenced by the current WeakReference object.
        /// </summary>
        /// <returns>Null if the object referenced by the current WeakReference object
        /// has been garbage collected; otherwise, the object (the target)
        /// referenced by the current WeakReference object.</returns>
        /// <exception cref="T:System.InvalidOperationException">
        /// The reference to the target object is invalid. This exception can be thrown
        /// while setting this property if the value is a null reference or if the object
        /// has been finalized during the set operation.</exception>
        /// <exception cref="T:System.OutOfMemoryException">
        /// There is not enough memory available to create a handle to the target object.</exception>
        public new T Target
        {
            // A collected target gives null, because casting null never fails. The property hides
            // rather than overrides the base, so code holding this object as a plain WeakReference
            // can store another type. This getter then throws InvalidCastException.
            get { return (T) base.Target; }
            set { base.Target = value; }
        }
    }
}
