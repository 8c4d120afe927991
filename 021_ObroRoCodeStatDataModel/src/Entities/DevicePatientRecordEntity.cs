/*
 * Holds one device patient record of a case as a COM-visible composite entity: device identity,
 * time adjustment settings, power-on time, durations, and three children (a lazily created report
 * list, location info and associated device). A new record starts from defaults, while the
 * data-record constructor fills every field from one row and lets the children read their own
 * columns from that same row. Both constructors take an id first and then register the children
 * with AddChild so the entity tree tracks them. Setters of object-valued members skip an unchanged
 * reference, store a copy parented to this record and call MarkAsDirty. CreateCopy uses these
 * setters to build a copy for another case.
 */
using System;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStatDataModel.Entities
{
    [Guid("627318C6-A03C-4FD6-8239-F05B8774BEBB"), ClassInterface(ClassInterfaceType.None), ComVisible(true), ComDefaultInterface(typeof(IDevicePatientRecordEntity))]
    [ProgId("RS10v1CsDataModel.DevicePatientRecordEntity")]
    public class DevicePatientRecordEntity : CompositeEntity, IDevicePatientRecordEntity
    {
        /// <summary>
        /// Shared by every instance as the id scope passed to the EntityTreeManager id helpers and
        /// to StateController.GetEntityId, so persisted integer keys of this entity type resolve
        /// within one scope.
        /// </summary>
        internal static readonly EntityTreeManager.EntityIdScopeId EntityIdScopeId = new EntityTreeManager.EntityIdScopeId();
        
        /// <summary>
        /// Starts Empty, but both constructors replace it right away through GenerateNewId, and the
        /// data-record constructor overwrites it again with the id mapped from the
        /// DevicePatientRecordID column.
        /// </summary>
        private EntityId _devicePatientRecordId = EntityId.Empty;
        private string _dprId = string.Empty;
        private IPermanentId _recordId = PermanentId.Empty;
        private DeviceModel _deviceModel;
        private string _deviceId = string.Empty;
        private string _deviceSerialNumber = string.Empty;
        private TimeAdjustmentType _timeAdjustmentType;
        private double _systemTimeAdjustmentInDays;
        private double _userTimeAdjustmentInDays;
        private DateTime _powerOnDeviceTime;
        private double _durationInDays;
        private double _pacingDurationInDays;
        /// <summary>
        /// Nothing is loaded until Reports is first read, which runs CreateReportList.
        /// </summary>
        private readonly LazyInitializer<IReportList> _reports;
        private ILocationInfoEntity _locationInfo;
        private IAssociatedDeviceEntity _associatedDevice;

        /// <summary>
        /// Builds a new record: scalar fields keep their initial values (empty strings, Empty ids,
        /// zero doubles, default enum and DateTime values), and all three children are created
        /// fresh.
        /// </summary>
        public DevicePatientRecordEntity(ICaseEntity parentCase) 
            : base(parentCase.EntityTreeManager)
        {
            GenerateNewId();
            
            this.ParentCase = parentCase;
            _reports = new LazyInitializer<IReportList>(this.CreateReportList);
            _locationInfo = new LocationInfoEntity(this);
            _associatedDevice = new AssociatedDeviceEntity(this);

            AddChild(_reports);
            AddChild(_locationInfo);
            AddChild(_associatedDevice);
        }

        public DevicePatientRecordEntity(ICaseEntity parentCase, IDataRecord dataRecord)
            : base(parentCase.EntityTreeManager)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }

            // The generated id is replaced three lines below by the id mapped from the stored key.
            GenerateNewId();
            
            this.ParentCase = parentCase;
            // Turns the integer primary key into an EntityId through the state controller, within
            // this entity's scope.
            _devicePatientRecordId = this.EntityTreeManager.StateController.GetEntityId(EntityIdScopeId, (int)dataRecord["DevicePatientRecordID"]);            
            // Nullable columns fall back to a default, so a DBNull DeviceID gives string.Empty and
            // a DBNull DurationInDays gives 0.0; RecordID, DeviceModelID, both adjustments and
            // PowerOnDeviceTime are cast directly and throw InvalidCastException on DBNull.
            _dprId = DataFieldHelper.GetNullableDataField(dataRecord["DPRID"], string.Empty);
            _recordId = PermanentId.FromString((string)dataRecord["RecordID"]);
            _deviceModel = (DeviceModel)dataRecord["DeviceModelID"];
            _deviceId = DataFieldHelper.GetNullableDataField(dataRecord["DeviceID"], string.Empty);
            _deviceSerialNumber = DataFieldHelper.GetNullableDataField(dataRecord["DeviceSerialNumber"], string.Empty);
            _timeAdjustmentType = DataFieldHelper.GetNullableDataField(dataRecord["TimeAdjustmentType"], TimeAdjustmentType.None);
            _systemTimeAdjustmentInDays = (double)dataRecord["SystemTimeAdjustmentInDays"];
            _userTimeAdjustmentInDays = (double)dataRecord["UserTimeAdjustmentInDays"];
            _powerOnDeviceTime = (DateTime)dataRecord["PowerOnDeviceTime"];
            _durationInDays = DataFieldHelper.GetNullableDataField(dataRecord["DurationInDays"], 0.0);
            _pacingDurationInDays = DataFieldHelper.GetNullableDataField(dataRecord["PacingDurationInDays"], 0.0);
            _reports = new LazyInitializer<IReportList>(this.CreateReportList);
            // The child entities read their own columns from this same row.
            _locationInfo = new LocationInfoEntity(this, dataRecord);
            _associatedDevice = new AssociatedDeviceEntity(this, dataRecord);

            AddChild(_reports);
            AddChild(_locationInfo);
            AddChild(_associatedDevice);
        }

        /// <summary>
        /// Chooses how the report list comes into being: null when the tree manager forbids
        /// initialization, an empty list for a record that has no persistent id yet, and otherwise
        /// a list loaded through RepositorySession.CaseDataAccessor.
        /// </summary>
        private IReportList CreateReportList()
        {
            if (!this.EntityTreeManager.IsInitializationAllowed)
            {
                return null;
            }
            
            if (_devicePatientRecordId.IsPersistentIdEmpty())
            {
                // If we don't have a permanent Id for our device patient record (this is a new record), 
                // we don't have to ask the database.
                return new ReportList(this);
            }
            
            return RepositorySession.CaseDataAccessor.LoadReportList(this);
        }

        /// <summary>
        /// The copy runs the new-record constructor, so it starts with its own children. The
        /// initializer then sets the id field directly to a runtime-only form of this id and
        /// assigns the rest through the setters. Reading this.Reports may trigger the lazy load.
        /// The Reports, LocationInfo and AssociatedDevice setters store copies parented to the new
        /// record.
        /// </summary>
        public IDevicePatientRecordEntity CreateCopy(ICaseEntity parentCaseForCopy)
        {
            var copy = new DevicePatientRecordEntity(parentCaseForCopy)
            {
                _devicePatientRecordId = _devicePatientRecordId.ToRuntimeOnlyId(),
                DPRId = this.DPRId,
                RecordId = this.RecordId,
                DeviceModel = this.DeviceModel,
                DeviceId = this.DeviceId,
                DeviceSerialNumber = this.DeviceSerialNumber,
                TimeAdjustmentType = this.TimeAdjustmentType,
                SystemTimeAdjustmentInDays = this.SystemTimeAdjustmentInDays,
                UserTimeAdjustmentInDays = this.UserTimeAdjustmentInDays,
                PowerOnDeviceTime = this.PowerOnDeviceTime,
                DurationInDays = this.DurationInDays,
                PacingDurationInDays = this.PacingDurationInDays,
                Reports = this.Reports,
                LocationInfo = this.LocationInfo,
                AssociatedDevice = this.AssociatedDevice,
            };

            // Marks the copy dirty whether or not each setter saw a change; RecordId, for example,
            // returns early when the value equals the current one.
            copy.MarkAsDirty();

            return copy;
        }

        public ICaseEntity ParentCase { get; private set; }

        public string DPRId
        {
            get { return _dprId; }
            set { ChangePrimaryProperty(ref _dprId, value); }
        }

        public IPermanentId RecordId
        {
            get { return _recordId; }
            set
            {
                // Because _recordId is never null, Equals can be called on it; a null value is
                // normally unequal and falls through to be stored as Empty.
                if (_recordId.Equals(value))
                {
                    return;
                }

                // Example: assigning null stores PermanentId.Empty, which keeps the non-null rule
                // the Equals check above depends on.
                _recordId = value ?? PermanentId.Empty;
                MarkAsDirty();
            }
        }

        public DeviceModel DeviceModel
        {
            get { return _deviceModel; }
            set { ChangePrimaryProperty(ref _deviceModel, value); }
        }

        public string DeviceModelString
        {
            // Computed on every read from the stored DeviceModel; it has no backing field or
            // setter.
            get { return DeviceModelHelper.ToLocalizedString(this.DeviceModel, false); }
        }

        public string DeviceId
        {
            get { return _deviceId; }
            set { ChangePrimaryProperty(ref _deviceId, value); }
        }

        public string DeviceSerialNumber
        {
            get { return _deviceSerialNumber; }
            set { ChangePrimaryProperty(ref _deviceSerialNumber, value); }
        }

        public TimeAdjustmentType TimeAdjustmentType
        {
            get { return _timeAdjustmentType; }
            set { ChangePrimaryProperty(ref _timeAdjustmentType, value); }
        }

        public double SystemTimeAdjustmentInDays
        {
            get { return _systemTimeAdjustmentInDays; }
            set { ChangePrimaryProperty(ref _systemTimeAdjustmentInDays, value); }
        }

        public double UserTimeAdjustmentInDays
        {
            get { return _userTimeAdjustmentInDays; }
            set { ChangePrimaryProperty(ref _userTimeAdjustmentInDays, value); }
        }

        /// <summary>
        /// Picks which stored adjustment applies. Example: type User with user 0.5 and system 2.0
        /// yields 0.5; type None yields 0.0 whatever is stored. Any other enum value throws a
        /// DataModelException whose message names the property and the value, formatted with the
        /// invariant culture.
        /// </summary>
        public double ActualTimeAdjustmentInDays
        {
            get
            {
                switch (this.TimeAdjustmentType)
                {
                    case TimeAdjustmentType.None:
                        return 0.0;
                    case TimeAdjustmentType.User:
                        return _userTimeAdjustmentInDays;
                    case TimeAdjustmentType.System:
                        return _systemTimeAdjustmentInDays;
                    default:
                        throw new DataModelException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                NonLocalizableStrings.PropertyValueInconsistencyFormatString,
                                "TimeAdjustmentType", this.TimeAdjustmentType));
                }
            }
        }

        public DateTime PowerOnDeviceTime
        {
            get { return _powerOnDeviceTime; }
            set { ChangePrimaryProperty(ref _powerOnDeviceTime, value); }
        }

        /// <summary>
        /// Only the device time is stored, and this property converts through
        /// ActualTimeAdjustmentInDays in both directions. Changing TimeAdjustmentType or either
        /// adjustment therefore changes what this property reads while PowerOnDeviceTime stays the
        /// same.
        /// </summary>
        public DateTime PowerOnAdjustedTime
        {
            get { return TimeHelper.DeviceToAdjusted(this.PowerOnDeviceTime, this.ActualTimeAdjustmentInDays); }
            set { this.PowerOnDeviceTime = TimeHelper.AdjustedToDevice(value, this.ActualTimeAdjustmentInDays); }
        }

        public double DurationInDays
        {
            get { return _durationInDays; }
            set { ChangePrimaryProperty(ref _durationInDays, value); }
        }

        public double PacingDurationInDays
        {
            get { return _pacingDurationInDays; }
            set { ChangePrimaryProperty(ref _pacingDurationInDays, value); }
        }
        
        public IReportList Reports
        {
            get { return _reports.Value; }
            set
            {
                // Compares with RawValue so the check does not force the lazy load; assigning the
                // list already held returns without effect.
                if (ReferenceEquals(value, _reports.RawValue))
                {
                    return;
                }

                // Stores a copy of the items parented to this record, not the passed list itself.
                _reports.SetValue(value.CopyItems(this));
                MarkAsDirty();
            }
        }

        public ILocationInfoEntity LocationInfo
        {
            get { return _locationInfo; }
            set
            {
                if (ReferenceEquals(value, _locationInfo))
                {
                    return;
                }

                var oldLocationInfo = _locationInfo;
                // Stores a copy parented to this record, then swaps it for the old child so the
                // tree tracks only the current one.
                _locationInfo = value.CreateCopy(this);

                ReplaceChild(oldLocationInfo, _locationInfo);
                MarkAsDirty();
            }
        }

        public IAssociatedDeviceEntity AssociatedDevice
        {
            get { return _associatedDevice; }
            set 
            {
                if (ReferenceEquals(value, _associatedDevice))
                {
                    return;
                }

                var oldAssociatedDevice = _associatedDevice;
                _associatedDevice = value.CreateCopy(this);

                ReplaceChild(oldAssociatedDevice, _associatedDevice);
                MarkAsDirty(); 
            }
        }

        /// <summary>
        /// Assignments go through ChangeId in this entity's scope rather than writing the field
        /// directly.
        /// </summary>
        public EntityId Id
        {
            get { return _devicePatientRecordId; }
            
            set { ChangeId(EntityIdScopeId, ref _devicePatientRecordId, value); }
        }

        /// <summary>
        /// Attaches an integer persistent key to the current id; after this, CreateReportList no
        /// longer treats the record as new and loads reports from the database.
        /// </summary>
        public void SetPersistentId(int persistentId)
        {
            ChangePersistentId(EntityIdScopeId, ref _devicePatientRecordId, persistentId);
        }
        
        /// <summary>
        /// Replaces the current id with a freshly generated one in this entity's scope; both
        /// constructors call it.
        /// </summary>
        public void GenerateNewId()
        {
            GenerateNewId(EntityIdScopeId, ref _devicePatientRecordId);
        }
    }
}
