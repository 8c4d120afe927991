using System;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;

using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    /// <summary>
    /// Represents an CPR statistics entity.
    /// </summary>
    [ComVisible(true), Guid("C73EDA9B-CB17-4F76-A514-69C42C13824B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICPRStatisticsEntity : IEntity
    {
        /// <summary>
        /// Gets the parent CPR data entity that this CPR statistics entity belongs to.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICPRDataEntity ParentCPRData { get; }

        /// <summary>
        /// Gets the enumeration value of the type of statistics,
        /// i.e. whether statistics was calculated in 
        /// <see cref="CPRReportType.ByPeriod"/> mode or not.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        CPRReportType StatisticsType { get; }

        /// <summary>
        /// Gets the enumeration value of the CPR statistics calculation mode.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        CPRReportViewMode ByPeriodStatisticsCalculationMode { get; }

        /// <summary>
        /// Gets the flag indicating whether the CPR data has been edited by user.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool IsCPRDataEdited { get; }

        /// <summary>
        /// Gets the device time of the initial rhythm.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        ComNullableDateTime InitialRhythmDeviceTime { get; }

        /// <summary>
        /// Gets the adjusted time of the initial rhythm.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        ComNullableDateTime InitialRhythmAdjustedTime { get; }

        /// <summary>
        /// Gets the flag indicating whether the initial rhythm does present and was annotated by user vs. by device.
        /// <c>false</c> if initial rhythm is a shock or the initial rhythm is not annotated by user.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool IsInitialRhythmAnnotatedByUser { get; }

        /// <summary>
        /// Gets the enumeration value of the CPR statistical analysis algorithm version
        /// that was supposed to calculate the CPR statistics.
        /// Can differ from the actual number specified in the
        /// <see cref="ObroRo.CodeStatDataModel.Utils.CPRAlgorithmWrapper.StatisticalAnalysisAlgorithmVersion"/>
        /// as it may not match current configuration.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        int StatisticalAnalysisAlgorithmVersion { get; }

        /// <summary>
        /// Gets device the configuration string.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        string DeviceConfigurationString { get; }

        /// <summary>
        /// Gets the reference to the CPR event counters collection.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        ICprEvents CPREvents { get; }

        /// <summary>
        /// Gets the reference to the CPR statistics intervals collection.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        ICprStatisticsIntervals StatisticsIntervals { get; }

        /// <summary>
        /// Gets the reference to the statistical analysis settings.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        ISACSettingsEntity SACSettings { get; }

    }
}
