using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;

using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    /// <summary>
    /// Represents the CPR-shock-pause statistics entity.
    /// </summary>
    [ComVisible(true), Guid("8bdd9b3f-4101-4e50-a21a-dbfa9fb04cfa"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICPRShockPauseStatisticsEntity : IEntity
    {
        /// <summary>
        /// Gets the collection of CPR-shock-pause statistics items.
        /// </summary>
        [EntityCollectionProperty(typeof(ObroRo.CodeStatDataModel.Entities.Abstract.ICPRShockPauseStatisticsItemEntity))]
        ICPRShockPauseStatisticsItemsList StatisticsItems { get; }

        /// <summary>
        /// Gets the parent CPR data entity that this CPR shock-pause statistics entity belongs to.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICPRDataEntity ParentCPRData { get; }
    }

    /// <summary>
    /// Represents an CPR-shock-pause statistics item entity.
    /// </summary>
    [ComVisible(true), Guid("f0eda437-fbf1-4f2a-88ae-8d3eb91a22b6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICPRShockPauseStatisticsItemEntity : IEntity
    {
        /// <summary>
        /// Gets the parent <see cref="ICPRShockPauseStatisticsEntity"/>
        /// that this CPR-shock-pause statistics entity belongs to.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICPRShockPauseStatisticsEntity ParentCPRShockPauseStatistics { get; }

        /// <summary>
        /// Gets the device time of the defibrillation attempt.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        DateTime DeviceTime { get; }

        /// <summary>
        /// Gets the adjusted time of the defibrillation attempt.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        DateTime AdjustedTime { get; }

        /// <summary>
        /// Gets 1-based shock number if present, <c>null</c> otherwise.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        ComNullableInt ShockNumber { get; }

        /// <summary>
        /// Gets shock energy of the defibrillation attempt.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        int Energy { get; }

        /// <summary>
        /// Gets pre-shock pause if present, <c>null</c> otherwise.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        ComNullableTimeSpan PreShockPause { get; }

        /// <summary>
        /// Gets post-shock pause if present, <c>null</c> otherwise.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        ComNullableTimeSpan PostShockPause { get; }

        /// <summary>
        /// Gets formatted energy depending on system of units if present, <c>null</c> otherwise.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        string FormattedEnergy { get; }
    }
}
