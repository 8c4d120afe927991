using System;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    /// <summary>
    /// Represents CVDAC results entity.
    /// </summary>
    [ComVisible(true), Guid("4b404774-33ea-4c1b-a7ef-98a9c6aa9e2f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICVDACResultEntity : IWritableEntity
    {
        /// <summary>
        /// Creates a new <see cref="ICVDACResultEntity"/> instance as a copy of this <see cref="ICVDACResultEntity"/>,
        /// without copying the parent CPR data's propery and not setting the returned instance as parent of this instance,
        /// i.e. the copy is fully detached, but  CPR points are copied as well.
        /// </summary>
        /// <param name="parentCprDataForCopy">
        /// A parent CPR Data entity just for the statistics clean up code to be able to relate the statistics events
        /// sample numbers to a particular patient record entity.
        /// </param>
        /// <returns>
        /// New <see cref="ICVDACResultEntity"/> instance as a copy of this <see cref="ICVDACResultEntity"/>,
        /// but without the parent CPR data instance, i.e. returned instance is fully detached.
        /// </returns>
        ICVDACResultEntity CreateCopy(ICPRDataEntity parentCprDataForCopy);

        /// <summary>
        /// Gets the CPR data entity that this CVDAC Result entity belongs to.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICPRDataEntity ParentCPRData { get; }

        /// <summary>
        /// Gets or sets the CDAC algorithm version.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        int CDACAlgorithmVersion { get; set; }

        /// <summary>
        /// Gets or sets the VDAC algorithm version.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        int VDACAlgorithmVersion { get; set; }

        /// <summary>
        /// Gets whether the CDAC analysis failed.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool IsCDACFailed { get; }

        /// <summary>
        /// Gets whether the VDAC analysis failed.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool IsVDACFailed { get; }

        /// <summary>
        /// Gets whether the data has been successfully processed with the CDAC.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool IsSuccessfullyProcessedWithCDAC { get; }

        /// <summary>
        /// Gets whether the data has been successfully processed with the VDAC.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool IsSuccessfullyProcessedWithVDAC { get; }

        /// <summary>
        /// Gets or sets the processing status of the CDAC.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        CDACStatus CDACProcessingStatus { get; set; }

        /// <summary>
        /// Gets or sets the processing status of the VDAC.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        VDACStatus VDACProcessingStatus { get; set; }

        /// <summary>
        /// Gets or sets the UTC timestamp of the start of the CPR data series.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        DateTime SampleZeroDeviceTime { get; set; }

        /// <summary>
        /// Gets or sets the adjusted time of the start of the CPR data series.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        DateTime SampleZeroAdjustedTime { get; set; }

        /// <summary>
        /// For the COM interop purposes only!
        /// Gets or sets the sample rate of CPR points.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        double SampleRateHz { get; set; }

        /// <summary>
        /// Gets or sets the CPR sample points collection entity referenced by this result.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ChildEntity)]
        ICPRSamplePointsEntity CPRSamplePoints { get; set; }

        /// <summary>
        /// Converts Sample number to device time. Sample number must be in range specified to get good results.
        /// </summary>
        /// <param name="sampleNumber">
        /// 1-based sample number.
        /// </param>
        /// <param name="checkRange">
        /// Pass <c>false</c> to turn off sample number range checking
        /// </param>
        /// <returns>
        /// <c>DateTime</c> value in UTC time.
        /// </returns>
        DateTime SampleNumberToDeviceTime(long sampleNumber, bool checkRange = true);

        /// <summary>
        /// Converts Sample number to (local) patient time. Sample number must be in range specified to get good results.
        /// </summary>
        /// <param name="sampleNumber">
        /// 1-based sample number.
        /// </param>
        /// <param name="checkRange">
        /// Pass <c>false</c> to turn off sample number range checking
        /// </param>
        /// <returns>
        /// <c>DateTime</c> in (local) patient time.
        /// </returns>
        DateTime SampleNumberToAdjustedTime(long sampleNumber, bool checkRange = true);

        /// <summary>
        /// Converts device time to sample number.
        /// </summary>
        /// <param name="time">
        /// Device time in UTC.
        /// </param>
        /// <param name="checkRange">
        /// Pass <c>false</c> to turn off sample number range checking
        /// </param>
        /// <returns>
        /// 1-based sample number.
        /// </returns>
        int DeviceTimeToSampleNumber(DateTime time, bool checkRange = true);

        /// <summary>
        /// Converts adjusted time to sample number.
        /// </summary>
        /// <param name="time">
        /// Adjusted (local) time.
        /// </param>
        /// <param name="checkRange">
        /// Pass <c>false</c> to turn off sample number range checking
        /// </param>
        /// <returns>
        /// 1-based sample number.
        /// </returns>
        int AdjustedTimeToSampleNumber(DateTime time, bool checkRange = true);

        /// <summary>
        /// Converts Device time to sample number.
        /// </summary>
        /// <param name="time">
        /// Device time.
        /// </param>
        /// <param name="checkRange">
        /// Pass <c>false</c> to turn off sample number range checking
        /// </param>
        /// <returns>
        /// 1-based sample number.
        /// </returns>
        long DeviceTimeToLongSampleNumber(DateTime time, bool checkRange = true);

        /// <summary>
        /// Converts adjusted time to sample number.
        /// </summary>
        /// <param name="time">
        /// Adjusted (local) time.
        /// </param>
        /// <param name="checkRange">
        /// Pass <c>false</c> to turn off sample number range checking
        /// </param>
        /// <returns>
        /// 1-based sample number.
        /// </returns>
        long AdjustedTimeToLongSampleNumber(DateTime time, bool checkRange = true);
    }
}
