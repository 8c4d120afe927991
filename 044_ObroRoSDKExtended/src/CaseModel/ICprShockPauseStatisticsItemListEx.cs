namespace ObroRo.SDK.Extended.CaseModel
{
    using System.Collections.Generic;
    using ObroRo.SDK.CaseModel;

    /// <summary>
    /// This interface is used to extend the CPR shock pause statistics item list.
    /// </summary>
    public interface ICprShockPauseStatisticsItemListEx : IEnumerable<ICprShockPauseStatisticsItemEx>, ISdkEntity
    {
        /// <summary>
        /// Gets the CPR shock pause statistics item by index.
        /// </summary>
        ICprShockPauseStatisticsItemEx this[int index] { get; }

        /// <summary>
        /// Gets the number of items in the list.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        int Count { get; }
    }
}
