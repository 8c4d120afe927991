using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    /// <summary>
    /// Represents an CPR data entity for a time period in the context of a patient.
    /// </summary>
    [ComVisible(true), Guid("c0db2270-0735-4761-8661-0d0c249229a3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICPRDataEntity : IWritableEntity, ICPRDataEntityEvents
    {
        /// <summary>
        /// Creates a new <see cref="ICPRDataEntity"/> instance as a copy of this <see cref="ICPRDataEntity"/>,
        /// without copying the parent report's propery and not setting the returned instance as parent of this instance,
        /// i.e. the copy is fully detached, but  CPR points are copied as well.
        /// </summary>
        /// <param name="parentReportForCopy">
        /// A parent report entity just for the statistics clean up code to be able to relate the statistics events
        /// sample numbers to a particular patient record entity.
        /// </param>
        /// <returns>
        /// New <see cref="ICPRDataEntity"/> instance as a copy of this <see cref="ICPRDataEntity"/>,
        /// but without the parent CPR report instance, i.e. returned instance is fully detached.
        /// </returns>
        ICPRDataEntity CreateCopy(IReportEntity parentReportForCopy);

        /// <summary>
        /// Gets the CPR report entity that this CPR data entity belongs to.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        IReportEntity ParentReport { get; }

        /// <summary>
        /// Gets or sets the CDAC result details.
        /// Don't use directly, instead use the <see cref="IReportEntity.ConfigureCDACResult"/>!
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ChildEntity)]
        ICVDACResultEntity CVDACResult { get; set; }

        /// <summary>
        /// For the COM interop purposes only!
        /// Gets or sets the information about CPR compressions
        /// as the sequence of pairs ("CPR Start Time" and "Duration")
        /// from the TrueCPR.
        /// Can only be set when the <see cref="HasCVDACResult"/> is <c>false</c>, i.e. no other efforts
        /// to retrieve CPR compression details are allowed if there is a result of the analysis using the .NET code.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ChildEntity)]
        [System.Runtime.InteropServices.ComVisible(false)]
        ITrueCPRCompressionList TrueCPRCompressions { get; set; }

        /// <summary>
        /// Gets or sets the flag controlling whether the data that comes with this CPR data
        /// entity is annotated.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        bool AreCPRPeriodsAnnotated { get; set; }

        /// <summary>
        /// Gets or sets the flag controlling whether the automatically created events (Vs, Cs, Ps) were added, deleted or their time stamp changed.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        bool AreAutoCreatedEventsAltered { get; set; }

        /// <summary>
        /// Gets or sets the comment associated with the by-CPR-period statistics.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        string ByCPRPeriodComment { get; set; }

        /// <summary>
        /// Gets whether the CDAC Result is set.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool HasCVDACResult { get; }

        /// <summary>
        /// Gets whether the TrueCPR compression events are available.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool HasTrueCPRData { get; }

        /// <summary>
        /// Gets the enumeration of compression information - CPR period start (device) time and duration.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        [System.Runtime.InteropServices.ComVisible(false)]
        IEnumerable<Structures.Compression> Compressions { get; }
        /// <summary>
        /// Gets the statistics entity calculated according to the rules for by-minute statistics calculation mode.
        /// </summary>
        /// <param name="statistics">
        /// The <see cref="ICPRStatisticsEntity"/> instance that is to be configured.
        /// </param>
        /// <returns>
        /// The CPR algorithm return value.
        /// </returns>
        CPRAlgorithmResult GetByMinuteStatistics(out ICPRStatisticsEntity statistics);

        /// <summary>
        /// Gets the statistics entity calculated according to the rules for by-CPR-period statistics calculation mode.
        /// </summary>
        /// <param name="statistics">
        /// The <see cref="ICPRStatisticsEntity"/> instance that is to be configured.
        /// </param>
        /// <returns>
        /// The CPR algorithm return value.
        /// </returns>
        CPRAlgorithmResult GetByPeriodStatistics(out ICPRStatisticsEntity statistics);

        /// <summary>
        /// Gets the list of CPR-shock-pause statistics items.
        /// </summary>
        /// <returns>
        /// The CPR-shock-pause statistics.
        /// </returns>
        CPRShockPauseStatisticsEntity GetCPRShockPauseStatistics();

        /// <summary>
        /// For the COM interop purposes only!
        /// Adds a compression (pair of "CPR Start Time" and "Duration" properties) to the list of compressions.
        /// Can only be used if <see cref="HasCVDACResult"/> is false, i.e. no other efforts
        /// to retrieve CPR compression details are allowed if there is a result of the analysis using the .NET code.
        /// </summary>
        /// <param name="deviceTime">
        /// The time stamp of the compression test event in the device time coordinates.
        /// </param>
        /// <returns>
        /// <c>true</c> if compression was added, <c>false</c> otherwise.
        /// </returns>
        [System.Runtime.InteropServices.ComVisible(false)]
        bool AddCompression(DateTime deviceTime);

        /// <summary>
        /// For the COM interop purposes only!
        /// Removes the matching compression from the list of compressions.
        /// Can only be used if <see cref="HasCVDACResult"/> is false, i.e. no other efforts
        /// to retrieve CPR compression details are allowed if there is a result of the analysis using the .NET code.
        /// </summary>
        /// <param name="deviceTime">
        /// The time stamp of the compression test event in the device time coordinates to find matching entry.
        /// </param>
        /// <returns>
        /// <c>true</c> if the matching compression test event found and is removed, <c>false</c> otherwise.
        /// </returns>
        [System.Runtime.InteropServices.ComVisible(false)]
        bool RemoveCompression(DateTime deviceTime);

        /// <summary>
        /// Gets the list of sample numbers of the events.
        /// </summary>
        /// <returns>
        /// A collection of sample numbers of all events.
        /// </returns>
        ISampleNumberList SelectSamplesWithCEvents();
    }

    /// <summary>
    /// Defines the <see cref="ICPRDataEntity"/> events.
    /// </summary>
    public interface ICPRDataEntityEvents
    {
        /// <summary>
        /// Occurs when the collection of compressions changes.
        /// </summary>
        event System.EventHandler<ObroRo.CodeStatDataModel.Events.ChangedEventArgs> CompressionsChanged;
    }
}
