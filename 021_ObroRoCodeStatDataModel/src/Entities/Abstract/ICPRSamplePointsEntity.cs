using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.Interop.CprAnalysis;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    /// <summary>
    /// Represents the control settings for the CVDAC analysis.
    /// </summary>
    [ComVisible(true), Guid("6A10095C-D849-48F6-A7CD-48182EF22434"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICPRSamplePointsEntity : IWritableEntity, ICprSamplePoints, IEnumerable<CPRSamplePointFlags>
    {
        #region IEnumerable<CPRSamplePointFlags> impl (c.f. for the internal implementation details where it matters)

        /// <see cref="IEnumerable{T}.GetEnumerator()"/>
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        #endregion IEnumerable<CPRSamplePointFlags> impl (c.f. for the internal implementation details where it matters)

        /// <summary>
        /// Creates a new <see cref="ICPRSamplePointsEntity"/> instance as a copy of this <see cref="ICPRSamplePointsEntity"/>,
        /// without copying the parent CPR report's propery and not setting the returned instance as parent of this instance,
        /// i.e. the copy is fully detached.
        /// </summary>
        /// <param name="parentCvdacForCopy">
        /// A parent CVDAC Result entity just for the statistics clean up code to be able to relate the statistics events
        /// sample numbers to a particular patient record entity.
        /// </param>
        /// <returns>
        /// New <see cref="ICPRSamplePointsEntity"/> instance as a copy of this <see cref="ICPRSamplePointsEntity"/>,
        /// but without the parent CPR report instance, i.e. returned instance is fully detached.
        /// </returns>
        ICPRSamplePointsEntity CreateCopy(ICVDACResultEntity parentCvdacForCopy);

        /// <summary>
        /// Gets the CVDAC result entity that this CPR sample points entity belongs to.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICVDACResultEntity ParentCVDACResult { get; }

        /// <summary>
        /// Gets the enumeration value of sample flags for the sample corresponding to the index supplied.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the sample from which to retrieve flag value.
        /// </param>
        /// <returns>
        /// The sample flags enumeration value (as bit masks).
        /// </returns>
        [DispId(0)]
        [EntityProperty(EntityPropertyCategory.Other)]
        new CPRSamplePointFlags this[int index]
        {
            // The index is zero-based, while AddEventC, RemoveCEvent, GetSamplePointInfo and the
            // time conversions on the parent CVDAC result take one-based sample numbers. Sample
            // number n is therefore read as this[n - 1]; for example, sample number 1 is index 0
            // and sample number 250 is index 249. Mixing the two bases shifts every marker by one
            // sample. The value returned is a bit mask, so test a single marker with a bitwise AND
            // rather than with equality. Because of DispId(0), COM clients see this indexer as the
            // default member.
            get;
            // Setting an index replaces all the flags held for that sample. To add one marker
            // without clearing the others, OR it with the current value before storing it. Writing
            // UserAdded or UserDeleted here changes what IsEditedByUser reports, in the same way
            // the marker methods do.
            set;
        }

        /// <summary>
        /// Serializes the sample flags to the byte array.
        /// </summary>
        /// <returns>
        /// The byte array.
        /// </returns>
        [System.Runtime.InteropServices.ComVisible(false)]
        byte[] Serialize();

        /// <summary>
        /// Reads the byte array from underlying database and loads the sample flags sequence from it.
        /// </summary>
        /// <param name="data">
        /// The serialized sample flags.
        /// </param>
        [System.Runtime.InteropServices.ComVisible(false)]
        void Restore(byte[] data);

        /// <summary>
        /// Loads the sample points from array.
        /// Compatibility with COM interface specification.
        /// </summary>
        /// <param name="data">
        /// The array of flags.
        /// </param>
        [System.Runtime.InteropServices.ComVisible(false)]
        new void Load(CPRSamplePointFlags[] data);

        /// <summary>
        /// Gets the sample point information.
        /// </summary>
        /// <param name="sampleNumber">
        /// The sample's 1-based number.
        /// </param>
        /// <returns>
        /// The sample point information structure <see cref="ObroRo.CodeStatDataModel.Entities.Structures.CPRSamplePointInfo"/> instance.
        /// </returns>
        Structures.CPRSamplePointInfo GetSamplePointInfo(int sampleNumber);

        /// <summary>
        /// Count of samples
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        new int SampleCount { get; }

        /// <summary>
        /// Clears the sample points sequence.
        /// </summary>
        new void Clear();

        /// <summary>
        /// Shrink size to the occupied cells.
        /// </summary>
        new void Trim();

        /// <summary>
        /// Increases the current size of the sequence to given new size, if the new size is greater than the current one.
        /// </summary>
        /// <param name="newSize">
        /// The new size to increase up to, if new size is greater than the current one.
        /// </param>
        new void IncreaseSize(int newSize);

        /// <summary>
        /// Determines if there are any samples in sequence with <see cref="CPRSamplePointFlags.UserAdded"/>
        /// and/or <see cref="CPRSamplePointFlags.UserDeleted"/> flags.
        /// </summary>
        /// <returns>
        /// <c>true</c> if any these flags are set up in the sequence, <c>false</c> otherwise.
        /// </returns>
        bool IsEditedByUser();

        /// <summary>
        /// Gets the list of sample numbers of the sample points with the matching flags filter.
        /// </summary>
        /// <param name="filterCriteria">
        /// The sample point flag filter criteria.
        /// </param>
        /// <returns>
        /// A collection of sample numbers of the sample points matching the filter criteria specified.
        /// </returns>
        ISampleNumberList SelectSamplesWithEvents(CPREventFilter filterCriteria);

        /// <summary>
        /// Gets the list of intervals for the filter criteria specified
        /// </summary>
        /// <param name="filterCriteria">
        /// The filter criteria.
        /// </param>
        /// <returns>
        /// A collection of sample numbers pairs as start and end of the interval
        /// and the System interval status for the interval.
        /// </returns>
        IWaveformIntervalList SelectIntervals(CPRIntervalFilter filterCriteria);

        /// <summary>
        /// Adds a CPR Compression Test Event to the sample flags.
        /// </summary>
        /// <param name="sampleNumber">
        /// The 1-based number of the sample to add compression test event to.
        /// </param>
        /// <returns>
        /// <c>true</c> if sample flags were modified, <c>false</c> otherwise (i.e. if marker was already there).
        /// </returns>
        bool AddEventC(int sampleNumber);

        /// <summary>
        /// Adds a CPR Blood Pressure Test Event to the sample flags.
        /// </summary>
        /// <param name="sampleNumber">
        /// The 1-based number of the sample to add blood pressure test event to.
        /// </param>
        /// <returns>
        /// <c>true</c> if sample flags were modified, <c>false</c> otherwise (i.e. if marker was already there).
        /// </returns>
        bool AddEventV(int sampleNumber);

        /// <summary>
        /// Removes a CPR Compression Test Event from the sample flags.
        /// </summary>
        /// <param name="sampleNumber">
        /// The 1-based number of the sample to remove compression test event from.
        /// </param>
        /// <returns>
        /// <c>true</c> if compression test event was removed, <c>false</c> otherwise (i.e. if marker was not found).
        /// </returns>
        bool RemoveCEvent(int sampleNumber);

        /// <summary>
        /// Removes a CPR Blood Pressure Test Event from the sample flags.
        /// </summary>
        /// <param name="sampleNumber">
        /// The 1-based number of the sample to remove blood pressure test event from.
        /// </param>
        /// <returns>
        /// <c>true</c> if blood pressure test event was removed, <c>false</c> otherwise (i.e. if marker was not found).
        /// </returns>
        bool RemoveVEvent(int sampleNumber);

        /// <summary>
        /// Adds a CPR Compression Hidden/System-added Test Event to the sample flags. Compression test events are indicated by "Cs".
        /// </summary>
        /// <param name="sampleNumber">
        /// The 1-based number of the sample to add compression test event to.
        /// </param>
        void AddCDACEventC(int sampleNumber);

        /// <summary>
        /// Adds a CPR Blood Pressure Hidden/System-added Test Event to the sample flags. Blood pressure test events are indicated by "Vs".
        /// </summary>
        /// <param name="sampleNumber">
        /// The 1-based number of the sample to add blood pressure test event to.
        /// </param>
        void AddVDACEventV(int sampleNumber);
    }
}
