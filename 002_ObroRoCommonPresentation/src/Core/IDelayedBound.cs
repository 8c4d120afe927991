namespace ObroRo.Common.Presentation.Core
{
    //! \addtogroup WindowPresenters
    //!@{

    //-------------------------------------------------------
    #region Interface IDelayedBound
    /// <summary>
    /// An interface that provides base type for the most members or DelayedBound semantics
    /// </summary>
    /// <typeparam name="TTarget">A target class type. Its members will be bound.</typeparam>
    public interface IDelayedBound<in TTarget>
        where TTarget : class
    {
        /// <summary>
        /// Sets object to process input and output.
        /// </summary>
        void SetTarget(TTarget target);

        /// <summary> Indicates whether this field provides read only access to target. </summary>
        bool IsReadOnly { get; }
    }
	#endregion

    //!@} WindowPresenters
}
