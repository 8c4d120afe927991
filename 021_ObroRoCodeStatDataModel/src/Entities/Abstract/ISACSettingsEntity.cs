/*
 * Declares read-only settings attached to a CPR statistics entity. There are two pause thresholds
 * and a minimum cumulative time, all doubles in seconds, plus a minimum count of sequential
 * compressions and a settings string. Every member except the parent link is tagged Calculated.
 * None is settable through this interface.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [ComVisible(true)]
    [Guid("8B792517-F22B-4F8A-9895-A7BD2C238FC3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISACSettingsEntity : IEntity
    {
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICPRStatisticsEntity ParentCPRStatistics { get; }

        [EntityProperty(EntityPropertyCategory.Calculated)]
        double CPRPauseThresholdTimeSec { get; }

        [EntityProperty(EntityPropertyCategory.Calculated)]
        double CompressionPauseThresholdTimeSec { get; }

        [EntityProperty(EntityPropertyCategory.Calculated)]
        double MinCumulativeCPROrCompressionTimeSec { get; }

        [EntityProperty(EntityPropertyCategory.Calculated)]
        int MinSequentialCompressions { get; }

        [EntityProperty(EntityPropertyCategory.Calculated)]
        string SettingsString { get; }
    }
}
