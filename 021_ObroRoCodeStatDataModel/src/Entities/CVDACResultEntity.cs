using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <summary>
    /// Results of the CDAC and VDAC processing of the CPR data
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICVDACResultEntity))]
    [ComVisible(true)]
    [ProgId("RS10v1CsDataModel.CVDACResultEntity")]
    [Guid("ADD106E3-7507-4546-A88E-0A075CCC9768")]
    public class CVDACResultEntity : CompositeEntity, ICVDACResultEntity
    {
        #region Private Instance Fields

        private int _cdacAlgorithmVersion;
        private int _vdacAlgorithmVersion;
        private CDACStatus _cdacProcessingStatus;
        private VDACStatus _vdacProcessingStatus;
        private DateTime _sampleZeroDeviceTime;
        private double _sampleRateHz;
        private readonly LazyInitializer<ICPRSamplePointsEntity> _cprSamplePoints;

        #endregion Private Instance Fields

        #region Constructors

        public CVDACResultEntity(ICPRDataEntity parentCprData)
            : base(parentCprData.EntityTreeManager)
        {
            ParentCPRData = parentCprData;
            _cprSamplePoints = new LazyInitializer<ICPRSamplePointsEntity>(CreateCPRSamplePointList);
            // Registering the lazy holder as a child places the sample points in the entity tree
            // before they are loaded.
            AddChild(_cprSamplePoints);
        }

        public CVDACResultEntity(ICPRDataEntity parentCprData, System.Data.IDataRecord dataRecord)
            : this(parentCprData)
        {
            // Runs after the chained constructor, so the parent and lazy list are already set up.
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }

            // Direct casts need every column non-null and of the exact stored type. Otherwise the
            // read throws before the entity is returned.
            _cdacAlgorithmVersion = (int)dataRecord["CDACVersion"];
            _vdacAlgorithmVersion = (int)dataRecord["VDACVersion"];
            _cdacProcessingStatus = (CDACStatus)dataRecord["CDACProcessingStatus"];
            _vdacProcessingStatus = (VDACStatus)dataRecord["VDACProcessingStatus"];
            _sampleZeroDeviceTime = (DateTime)dataRecord["SampleZeroDeviceTime"];
            _sampleRateHz = (double)dataRecord["SampleRateHz"];
        }

        private ICPRSamplePointsEntity CreateCPRSamplePointList()
        {
            // While the tree manager disallows initialization, this yields null instead of a list.
            if (!EntityTreeManager.IsInitializationAllowed)
            {
                return null;
            }

            // A report without a persistent id has nothing stored to load, so the list starts
            // empty.
            if (ParentCPRData.ParentReport.Id.IsPersistentIdEmpty())
            {
                return new CPRSamplePointsEntity(this);
            }

            // Points for a persisted report are read through the repository session's case
            // accessor.
            return RepositorySession.CaseDataAccessor.LoadCPRSamplePoints(this);
        }

        #endregion Constructors

        public ICVDACResultEntity CreateCopy(ICPRDataEntity parentCprDataForCopy)
        {
            var result =
                new CVDACResultEntity(parentCprDataForCopy)
                {
                    CDACAlgorithmVersion = CDACAlgorithmVersion,
                    VDACAlgorithmVersion = VDACAlgorithmVersion,
                    CDACProcessingStatus = CDACProcessingStatus,
                    VDACProcessingStatus = VDACProcessingStatus,
                    SampleZeroDeviceTime = SampleZeroDeviceTime,
                    SampleRateHz = SampleRateHz,
                    CPRSamplePoints = CPRSamplePoints,
                };

            // Flags the copy as changed whatever the individual setters recorded, so it counts as
            // new data.
            result.MarkAsDirty();

            return result;
        }

        #region Public Properties

        public ICPRDataEntity ParentCPRData { get; private set; }

        /// <summary>
        /// Gets or sets the cdac algorithm version.
        /// </summary>
        /// <value>The cdac algorithm version.</value>
        public int CDACAlgorithmVersion
        {
            get
            {
                return _cdacAlgorithmVersion;
            }
            set
            {
                ChangePrimaryProperty(ref _cdacAlgorithmVersion, value);
            }
        }

        /// <summary>
        /// Gets or sets the vdac algorithm version.
        /// </summary>
        /// <value>The vdac algorithm version.</value>
        public int VDACAlgorithmVersion
        {
            get
            {
                return _vdacAlgorithmVersion;
            }
            set
            {
                ChangePrimaryProperty(ref _vdacAlgorithmVersion, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the CDAC Algorithm failed
        /// </summary>
        /// <value><c>true</c> if CDAC Algorithm failed; otherwise, <c>false</c>.</value>
        public bool IsCDACFailed
        {
            get { return _cdacProcessingStatus.IsFailed(); }
        }

        /// <summary>
        /// Gets a value indicating whether the VDAC Algorithm failed
        /// </summary>
        /// <value><c>true</c> if VDAC Algorithm failed; otherwise, <c>false</c>.</value>
        public bool IsVDACFailed
        {
            get { return _vdacProcessingStatus.IsFailed(); }
        }

        /// <summary>
        /// Gets a value indicating whether [is successfully processed with CDAC].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is successfully processed with CDAC]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSuccessfullyProcessedWithCDAC
        {
            get { return _cdacProcessingStatus.IsSuccessful(); }
        }

        /// <summary>
        /// Gets a value indicating whether [is successfully processed with VDAC].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is successfully processed with VDAC]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSuccessfullyProcessedWithVDAC
        {
            get { return _vdacProcessingStatus.IsSuccessful(); }
        }

        /// <summary>
        /// Gets or sets the CDAC processing status.
        /// </summary>
        /// <value>The CDAC processing status.</value>
        public CDACStatus CDACProcessingStatus
        {
            get { return _cdacProcessingStatus; }
            set { ChangePrimaryProperty(ref _cdacProcessingStatus, value); }
        }

        /// <summary>
        /// Gets or sets the VDAC processing status.
        /// </summary>
        /// <value>The VDAC processing status.</value>
        public VDACStatus VDACProcessingStatus
        {
            get { return _vdacProcessingStatus; }
            set { ChangePrimaryProperty(ref _vdacProcessingStatus, value); }
        }

        public DateTime SampleZeroDeviceTime
        {
            get
            {
                return _sampleZeroDeviceTime;
            }

            set
            {
                ChangePrimaryProperty(ref _sampleZeroDeviceTime, value);
            }
        }

        public DateTime SampleZeroAdjustedTime
        {
            get
            {
                // Only device time is stored; the adjusted value is recomputed on each read from
                // the parent record's current adjustment.
                return TimeHelper.DeviceToAdjusted(
                    _sampleZeroDeviceTime,
                    ParentCPRData.ParentReport.ParentDevicePatientRecord.ActualTimeAdjustmentInDays);
            }

            set
            {
                // Goes through SampleZeroDeviceTime so the change is tracked like a direct
                // device-time set.
                SampleZeroDeviceTime = TimeHelper.AdjustedToDevice(
                    value,
                    ParentCPRData.ParentReport.ParentDevicePatientRecord.ActualTimeAdjustmentInDays);
            }
        }

        public double SampleRateHz
        {
            get
            {
                return _sampleRateHz;
            }

            set
            {
                ChangePrimaryProperty(ref _sampleRateHz, value);
            }
        }

        public ICPRSamplePointsEntity CPRSamplePoints
        {
            get
            {
                return _cprSamplePoints.Value;
            }
            set
            {
                // Compares against RawValue so the check does not force the lazy load, and
                // reassigning the list already held changes nothing and leaves the dirty state
                // alone.
                if (ReferenceEquals(value, _cprSamplePoints.RawValue))
                {
                    return;
                }

                // A copy parented to this entity is stored, so the assigned list stays with its
                // own owner.
                _cprSamplePoints.SetValue(value.CreateCopy(this));
                MarkAsDirty();
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// With checkRange false, negative sample numbers give times before sample zero.
        /// </summary>
        public DateTime SampleNumberToDeviceTime(long sampleNumber, bool checkRange = true)
        {
            if (checkRange && sampleNumber < 0)
            {
                throw new ArgumentOutOfRangeException("sampleNumber");
            }

            // Offset is sampleNumber / rate, e.g. sample 500 at 250 Hz is 2 s after sample zero. A
            // zero rate gives an infinite or NaN offset, which TimeSpan.FromSeconds rejects with
            // an exception.
            return _sampleZeroDeviceTime + TimeSpan.FromSeconds(sampleNumber / _sampleRateHz);
        }

        /// <summary>
        /// Converts the raw sample number to an adjusted time (based on the <see cref="SampleRateHz"/>).  The sample number is an index into the <see cref="ICPRSamplePointsEntity.AllSamples"/>
        /// </summary>
        /// <param name="sampleNumber">The sample number.</param>
        /// <param name="checkRange">if set to <c>true</c> a negative sample number
        /// throws an exception (<see cref="ArgumentOutOfRangeException"/>).</param>
        /// <returns>The corresponding time</returns>
        public DateTime SampleNumberToAdjustedTime(long sampleNumber, bool checkRange = true)
        {
            // Computes device time first, so the range check happens before the adjustment is
            // applied.
            return TimeHelper.DeviceToAdjusted(SampleNumberToDeviceTime(sampleNumber, checkRange),
                                               ParentCPRData.ParentReport.ParentDevicePatientRecord.
                                                   ActualTimeAdjustmentInDays);
        }

        public int DeviceTimeToSampleNumber(DateTime time, bool checkRange)
        {
            // The checked cast throws OverflowException when the sample number exceeds the int
            // range, rather than silently wrapping.
            checked
            {
                return (int)DeviceTimeToLongSampleNumber(time, checkRange);
            }
        }

        /// <summary>
        /// Gets the sample number (which is an index into the <see cref="CPRSamplePoints"/> list) for an adjusted time.
        /// </summary>
        /// <param name="time">The adjusted time.</param>
        /// <param name="checkRange">if set to <c>true</c> a time before sample zero
        /// throws an exception (<see cref="ArgumentOutOfRangeException"/>).</param>
        /// <returns>The sample number in the sample buffer</returns>
        public int AdjustedTimeToSampleNumber(DateTime time, bool checkRange)
        {
            // Same overflow rule as DeviceTimeToSampleNumber: an out-of-range result throws
            // instead of wrapping.
            checked
            {
                return (int)AdjustedTimeToLongSampleNumber(time, checkRange);
            }
        }

        public long DeviceTimeToLongSampleNumber(DateTime time, bool checkRange)
        {
            // Adding 0.5 and then casting rounds to the nearest sample for positive offsets, e.g.
            // 1.003 s at 250 Hz gives 250.75 + 0.5 = 251.25, so sample 251. The cast truncates
            // toward zero, so a time less than half a sample before sample zero yields 0 and is
            // not rejected: -0.001 s at 250 Hz gives -0.25 + 0.5 = 0.25, so sample 0.
            long result = (long)((time - _sampleZeroDeviceTime).TotalSeconds * _sampleRateHz + 0.5);

            if (checkRange && result < 0)
            {
                throw new ArgumentOutOfRangeException("time");
            }

            return result;
        }

        /// <summary>
        /// Gets the sample number (which is an index into the <see cref="CPRSamplePoints"/> list) for an adjusted time.
        /// </summary>
        /// <param name="time">The adjusted time.</param>
        /// <param name="checkRange">if set to <c>true</c> a time before sample zero
        /// throws an exception (<see cref="ArgumentOutOfRangeException"/>).</param>
        /// <returns>The sample number in the sample buffer</returns>
        public long AdjustedTimeToLongSampleNumber(DateTime time, bool checkRange)
        {
            // The adjusted time is converted back to device time before rounding, matching how
            // sample times are derived.
            DateTime deviceTime = TimeHelper.AdjustedToDevice(
                time, ParentCPRData.ParentReport.ParentDevicePatientRecord.ActualTimeAdjustmentInDays);

            return DeviceTimeToLongSampleNumber(deviceTime, checkRange);
        }

        #endregion Public Methods
    }
}
