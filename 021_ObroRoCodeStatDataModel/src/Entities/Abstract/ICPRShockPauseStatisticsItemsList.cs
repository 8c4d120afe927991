using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    /// <summary>
    /// Represents the CPR-shock-pause statistics items list.
    /// </summary>
    [ComVisible(true), Guid("196632E9-2FF7-416F-A8A8-C95787744DBE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICPRShockPauseStatisticsItemsList : IEnumerable<ObroRo.CodeStatDataModel.Entities.Abstract.ICPRShockPauseStatisticsItemEntity>
    { 
        #region IEnumerable<ICPRShockPauseStatisticsItemEntity> impl (c.f. for the internal implementation details where it matters)

        /// <see cref="IEnumerable{T}.GetEnumerator()"/>
        [DispId(-4)]
        new IEnumerator GetEnumerator();
        #endregion IEnumerable<ICPRShockPauseStatisticsItemEntity> impl (c.f. for the internal implementation details where it matters)

        /// <summary>
        /// Gets the parent CPR data entity that this ICPRShockPauseStatisticsItemsList list belongs to.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICPRDataEntity ParentCPRData { get; }

        /// <summary>
        /// Gets the instance of <see cref="ICPRShockPauseStatisticsItemEntity"/> by its 0-based position in the list.
        /// </summary>
        /// <param name="index">
        /// The position in the list where to retrieve element from, 0-based!
        /// </param>
        /// <returns>
        /// An <see cref="ICPRShockPauseStatisticsItemEntity"/> instance located in the list at the given 0-based position. 
        /// </returns>
        [DispId(0)]
        ObroRo.CodeStatDataModel.Entities.Abstract.ICPRShockPauseStatisticsItemEntity this[int index] { get; }

        /// <summary>
        /// Number of elements in the list.
        /// </summary>
        [DispId(1)]
        int Count { get; }
    }
}
