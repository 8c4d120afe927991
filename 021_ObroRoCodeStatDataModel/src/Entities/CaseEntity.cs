using System;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Entities
{
    // lint -save -e1591 -e1712

    /// <summary>
    /// Entity class containing Case data.
    /// </summary>
    [Guid("CAF05A36-0537-4D6A-B98A-305E2BDE07BE")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("RS10v1CsDataModel.CaseEntity")]
    [ComDefaultInterface(typeof (ICaseEntity))]
    public class CaseEntity : CompositeEntity, ICaseEntity
    {
        /// <summary>
        /// A single scope shared by every CaseEntity. Ids generated, changed or loaded for cases
        /// are all resolved against it.
        /// </summary>
        internal static readonly EntityIdScopeId EntityIdScopeId = new EntityIdScopeId();

        // Cached Fields.
        private const int CachedFieldIdDeviceModel = 1;
        /// <summary>
        /// Each id keys one cache slot in both Cache.Add and Cache.Write, so the values must stay
        /// distinct.
        /// </summary>
        private const int CachedFieldIdDeviceId = 2;
        private const int CachedFieldIdFirstPowerOnTime = 3;
        private const int CachedFieldIdFirstCallReceiptTime = 4;
        private const int CachedFieldIdIsCPR = 5;
        private const int CachedFieldIdHasCPRReport = 6;

        // EntityId.
        private EntityId _caseId = EntityId.Empty;

        // Validatable and persisted properties.
        private string _notes = string.Empty;
        private CaseStatus _status;
        private bool _isFromLNRS;
        private string _site = string.Empty;

        // Child entities.
        private readonly LazyInitializer<IPatientEntity> _patient;
        private readonly LazyInitializer<IIncidentEntity> _incident;
        private readonly LazyInitializer<IDevicePatientRecordList> _devicePatientRecords;
        private readonly LazyInitializer<ICaseEventList> _events;
        private readonly LazyInitializer<ICaseCommentList> _comments;
        private readonly LazyInitializer<ICaseAttachmentList> _attachments;
        private readonly LazyInitializer<ICardiacEntity> _cardiac;
        private readonly LazyInitializer<IOutcomeEntity> _outcome;

        /// <summary>
        /// Construct a new CaseEntity with a newly generated Id.
        /// </summary>
        public CaseEntity(IEntityTreeManager entityTreeManager)
            : base(entityTreeManager)
        {
            // Gives every new case an id before anything else. The data-row constructor replaces
            // it afterwards.
            GenerateNewId();
            InitializeCache();
            // A new, unsaved case has an empty revision. The data-row constructor replaces it with
            // the stored one.
            Revision = new byte[0];

            // Create members with lazy allocation only if the EntityTreeManager allows it.
            // The dependent properties and OnAccept need to be able to handle these members being null.
            // Also register them with the monitor.
            // Note: If we have exceptions while creating the patient etc. (lazy-init) - i.e. because the record
            // has been deleted from the database in the meantime), we need to unlock the case. However, we cannot
            // do it at this point because the repository is still in the TryCreate-method and therefore did not
            // yet cache the created entity. This means that next time it uses the cache to create this entity,
            // so the locking is all messed up.
            // Therefore we will unlock the case in the TryCreate method and then the method here will
            // recreate it on the next view updated.
            _patient = new LazyInitializer<IPatientEntity>(CreatePatientEntity);
            _incident = new LazyInitializer<IIncidentEntity>(CreateIncidentEntity);
            _devicePatientRecords = new LazyInitializer<IDevicePatientRecordList>(CreateDevicePatientRecordList);
            _events = new LazyInitializer<ICaseEventList>(CreateCaseEventList);
            _comments = new LazyInitializer<ICaseCommentList>(CreateCaseCommentList);
            _attachments = new LazyInitializer<ICaseAttachmentList>(CreateCaseAttachmentList);
            _cardiac = new LazyInitializer<ICardiacEntity>(CreateCardiacEntity);
            _outcome = new LazyInitializer<IOutcomeEntity>(CreateOutcomeEntity);

            // Register child entities with the DirtyMonitor.
            AddChild(_patient);
            AddChild(_incident);
            AddChild(_devicePatientRecords);
            AddChild(_events);
            AddChild(_comments);
            AddChild(_attachments);
            AddChild(_cardiac);
            AddChild(_outcome);
        }

        /// <summary>
        /// Construct a new CaseEntity from a dataRecord.
        /// </summary>
        /// <param name="dataRecord">The IDataReader to read the CaseEntity from.</param>
        public CaseEntity(IEntityTreeManager entityTreeManager, IDataRecord dataRecord)
                : this(entityTreeManager)
        {
            // Columns cast directly (Revision, NeedsAssistance, IsFromLNRS, CaseStatusID, IsCPR,
            // HasCPRReport) must not be DBNull, or the cast throws InvalidCastException. Nullable
            // columns go through GetNullableDataField with a fallback.
            Revision = (byte[]) dataRecord["Revision"];
            NeedsAssistance = (bool) dataRecord["NeedsAssistance"];

            // Replaces the id generated by the chained constructor. The persistent CaseID is
            // mapped to an EntityId in this class's scope.
            _caseId = entityTreeManager.StateController.GetEntityId(EntityIdScopeId, (int) dataRecord["CaseID"]);
            _notes = DataFieldHelper.GetNullableDataField(dataRecord["Notes"], string.Empty);
            _isFromLNRS = (bool) dataRecord["IsFromLNRS"];
            _site = DataFieldHelper.GetNullableDataField(dataRecord["Site"], string.Empty);
            _status = (CaseStatus) dataRecord["CaseStatusID"];

            // These seed the cached values from the query row, so a case loaded for a list can
            // show device model, device id, times and CPR flags without loading its device patient
            // records or incident. The slot ids must match the ones registered in InitializeCache.
            Cache.Write(CachedFieldIdDeviceModel, false, DataFieldHelper.GetNullableDataField(dataRecord["DeviceModelID"], DeviceModel.None));
            Cache.Write(CachedFieldIdDeviceId, false, DataFieldHelper.GetNullableDataField(dataRecord["DeviceID"], string.Empty));
            Cache.Write(CachedFieldIdFirstPowerOnTime, false, (ComNullableDateTime)DataFieldHelper.GetNullableDataField(dataRecord["FirstPowerOnAdjustedTime"], (DateTime?)null));
            Cache.Write(CachedFieldIdFirstCallReceiptTime, false, (ComNullableDateTime)DataFieldHelper.GetNullableDataField(dataRecord["FirstCallReceiptTime"], (DateTime?)null));
            Cache.Write(CachedFieldIdIsCPR, false, (bool)dataRecord["IsCPR"]);
            Cache.Write(CachedFieldIdHasCPRReport, false, (bool)dataRecord["HasCPRReport"]);
        }

        /// <summary>
        /// Registers how each cached value is derived. The lambdas read _devicePatientRecords and
        /// _incident only when evaluated, so registering them before those fields are assigned in
        /// the constructor works only as long as nothing reads the cache before construction
        /// finishes.
        /// </summary>
        private void InitializeCache()
        {
            // Each condition checks IsInitialized instead of reading DevicePatientRecords, because
            // reading the property would trigger the lazy load. The derivation below reads the
            // records only when that load has already happened, so the value written from the data
            // row can stand until then.
            Cache.Add(CachedFieldIdDeviceModel, true,
                () => _devicePatientRecords.IsInitialized == false,
                () =>
                {
                    // Collapses the distinct models of all records. No records gives None, one
                    // model gives that model, and two or more give Multi. For example, models A, A
                    // and B give Multi, while A and A give A.
                    var deviceModels = DevicePatientRecords.Select(dpr => dpr.DeviceModel).Distinct().ToArray();
                    switch (deviceModels.Length)
                    {
                        case 0:
                            return DeviceModel.None;
                        case 1:
                            return deviceModels[0];
                        default:
                            return DeviceModel.Multi;
                    }
                });

            Cache.Add(CachedFieldIdDeviceId, true,
                () => _devicePatientRecords.IsInitialized == false,
                () =>
                {
                    // Same rule as the device model. No records gives an empty string, one
                    // distinct id gives that id, and several give the localized DeviceIdMulti
                    // text.
                    var deviceIds = DevicePatientRecords.Select(dpr => dpr.DeviceId).Distinct().ToArray();
                    switch (deviceIds.Length)
                    {
                        case 0:
                            return string.Empty;
                        case 1:
                            return deviceIds[0];
                        default:
                            return LocalizableStrings.DeviceIdMulti;
                    }
                });

            // DefaultIfEmpty keeps First from throwing on a case with no records. That case yields
            // a default-constructed ComNullableDateTime.
            Cache.Add(CachedFieldIdFirstPowerOnTime, true,
                () => _devicePatientRecords.IsInitialized == false,
                () => DevicePatientRecords.OrderBy(dpr => dpr.PowerOnAdjustedTime)
                    .Select(dpr => (ComNullableDateTime)dpr.PowerOnAdjustedTime)
                    .DefaultIfEmpty(new ComNullableDateTime())
                    .First());

            // The || short-circuits, so Incident is read only once it is initialized and never
            // forces a load. It also keeps the derivation from enumerating a null IncidentEvents
            // list.
            Cache.Add(CachedFieldIdFirstCallReceiptTime, true,
                () => _incident.IsInitialized == false || Incident.IncidentEvents == null,
                () => Incident.IncidentEvents.Where(evt => evt.Type == ObroRo.Interop.LifenetInterfaceDefs.EventType.CallReceived).OrderBy(evt => evt.DateTime)
                    .Select(evt => (ComNullableDateTime)evt.DateTime)
                    .DefaultIfEmpty(new ComNullableDateTime())
                    .First());

            // These two are derived by CPRDetector from the whole case and have no load condition.
            // The data-row constructor overwrites them with the stored IsCPR and HasCPRReport
            // columns.
            Cache.Add(CachedFieldIdIsCPR, true,
                () => CPRDetector.IsCPRCase(this));
            Cache.Add(CachedFieldIdHasCPRReport, true,
                () => CPRDetector.HasCPRReport(this));
        }

        /// <summary>
        /// <see cref="DisposableObject.Dispose(bool)"/>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // A second Dispose returns here, so the case is never unlocked twice.
            if (IsDisposed)
            {
                return;
            }

            // UnlockCase runs only on the disposing path. On the finalizer path the repository
            // session is not touched. If the unlock throws, base.Dispose still runs before the
            // exception propagates.
            try
            {
                if (disposing)
                {
                    // Unlock the case.
                    // The case will be unlocked in the dispose-method which is the case when the case is no longer used.
                    // When the case is discarded or saved, the storage mode of the case will be changed, but it will
                    // be disposed after that (that's when the unlock takes place).
                    RepositorySession.CaseDataAccessor.UnlockCase(this);
                }
            }
            // Always call base Dispose method to properly dispose all child entities.
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Creation method for the Patient property member.
        /// In case the EntityTreeManager denies initialization, returns <code>null</code>.
        /// </summary>
        private IPatientEntity CreatePatientEntity()
        {
            // A denied initialization yields null, so Patient and the other child getters can
            // return null and callers must allow for it.
            if (EntityTreeManager.IsInitializationAllowed == false)
            {
                return null;
            }

            // An empty persistent id means the case was never saved, so a fresh child is created
            // instead of querying the repository for rows that cannot exist.
            return _caseId.IsPersistentIdEmpty()
                    ? (IPatientEntity)new PatientEntity(this)
                    : RepositorySession.CaseDataAccessor.LoadPatient(this);
        }

        /// <summary>
        /// Creation method for the Incident property member.
        /// In case the EntityTreeManager denies initialization, returns <code>null</code>.
        /// </summary>
        private IIncidentEntity CreateIncidentEntity()
        {
            if (EntityTreeManager.IsInitializationAllowed == false)
            {
                return null;
            }

            return _caseId.IsPersistentIdEmpty()
                       ? (IIncidentEntity)new IncidentEntity(this)
                       : RepositorySession.CaseDataAccessor.LoadIncident(this);
        }

        /// <summary>
        /// Creation method for the DevicePatientRecords property member.
        /// In case the EntityTreeManager denies initialization, returns <code>null</code>.
        /// </summary>
        private IDevicePatientRecordList CreateDevicePatientRecordList()
        {
            if (EntityTreeManager.IsInitializationAllowed == false)
            {
                return null;
            }

            return _caseId.IsPersistentIdEmpty()
                       ? (IDevicePatientRecordList)new DevicePatientRecordList(this)
                       : RepositorySession.CaseDataAccessor.LoadDevicePatientRecordList(this);
        }

        /// <summary>
        /// Creation method for the Events property member.
        /// In case the EntityTreeManager denies initialization, returns <code>null</code>.
        /// </summary>
        private ICaseEventList CreateCaseEventList()
        {
            if (EntityTreeManager.IsInitializationAllowed == false)
            {
                return null;
            }

            return _caseId.IsPersistentIdEmpty()
                       ? (ICaseEventList)new CaseEventList(this)
                       : RepositorySession.CaseDataAccessor.LoadCaseEventList(this);
        }

        /// <summary>
        /// Creation method for the Comments property member.
        /// In case the EntityTreeManager denies initialization, returns <code>null</code>.
        /// </summary>
        private ICaseCommentList CreateCaseCommentList()
        {
            if (EntityTreeManager.IsInitializationAllowed == false)
            {
                return null;
            }

            return _caseId.IsPersistentIdEmpty()
                       ? (ICaseCommentList)new CaseCommentList(this)
                       : RepositorySession.CaseDataAccessor.LoadCaseCommentList(this);
        }

        /// <summary>
        /// Creation method for the Attachments property member.
        /// In case the EntityTreeManager denies initialization, returns <code>null</code>.
        /// </summary>
        private ICaseAttachmentList CreateCaseAttachmentList()
        {
            if (EntityTreeManager.IsInitializationAllowed == false)
            {
                return null;
            }

            return _caseId.IsPersistentIdEmpty()
                       ? (ICaseAttachmentList)new CaseAttachmentList(this)
                       : RepositorySession.CaseDataAccessor.LoadCaseAttachmentList(this);
        }

        /// <summary>
        /// Creation method for the Cardiac property member.
        /// In case the EntityTreeManager denied initialization, returns <code>null</code>.
        /// </summary>
        private ICardiacEntity CreateCardiacEntity()
        {
            if (EntityTreeManager.IsInitializationAllowed == false)
            {
                return null;
            }

            return _caseId.IsPersistentIdEmpty()
                       ? (ICardiacEntity)new CardiacEntity(this)
                       : RepositorySession.CaseDataAccessor.LoadCardiac(this);
        }

        /// <summary>
        /// Creation method for the Outcome property member.
        /// In case the EntityTreeManager denied initialization, returns <code>null</code>.
        /// </summary>
        private IOutcomeEntity CreateOutcomeEntity()
        {
            if (EntityTreeManager.IsInitializationAllowed == false)
            {
                return null;
            }

            return _caseId.IsPersistentIdEmpty()
                       ? (IOutcomeEntity)new OutcomeEntity(this)
                       : RepositorySession.CaseDataAccessor.LoadOutcome(this);
        }

        /// <summary>
        /// Wrapper for the C# specific CreateCopy-method.
        /// </summary>
        /// <returns>A copy of this CaseEntity.</returns>
        public ICaseEntity CreateCopy(IEntityTreeManager entityTreeManagerForCopy)
        {
            // Reading the child properties of this case forces every lazy child to load. Each
            // setter on the target then copies the child onto the target, so the two cases share
            // no child instances. The copy gets a runtime-only id and the empty Revision from the
            // constructor, not this case's revision.
            var target = new CaseEntity(entityTreeManagerForCopy)
                             {
                                 _caseId = _caseId.ToRuntimeOnlyId(),

                                 // Validatable and persisted properties.
                                 Notes = Notes,
                                 Status = Status,
                                 NeedsAssistance = NeedsAssistance,
                                 IsFromLNRS = IsFromLNRS,
                                 Site = Site,

                                 // Child entities.
                                 Patient = Patient,
                                 Incident = Incident,
                                 DevicePatientRecords = DevicePatientRecords,
                                 Events = Events,
                                 Comments = Comments,
                                 Attachments = Attachments,
                                 Cardiac = Cardiac,
                                 Outcome = Outcome,
                             };

            // Mark the copy as dirty so it will be saved.
            target.MarkAsDirty();
            return target;
        }

        //////////////// ICaseEntity Implementation

        #region Primary Properties

        /// <summary>
        /// Gets the device's model.
        /// </summary>
        public DeviceModel DeviceModel
        {
            get
            {
                return Cache.Read<DeviceModel>(CachedFieldIdDeviceModel);
            }
        }

        /// <summary>
        /// Gets the device model as a String like "X Series", "R Series", "HeartStart XL" or "HeartStart HS1", or "Multi", if there are multiple Device_Patient_Records and their models vary.
        /// </summary>
        public string DeviceModelString
        {
            get
            {
                return DeviceModelHelper.ToLocalizedString(DeviceModel, false);
            }
        }

        /// <summary>
        /// Gets the case's device's Id.
        /// </summary>
        public string DeviceId
        {
            get
            {
                return Cache.Read<string>(CachedFieldIdDeviceId);
            }
        }

        /// <summary>
        /// Gets or sets the case's patient.
        /// When set, the parameter is copied so the current instance is not changed due to the lacking encapsulation of C# (sic).
        /// </summary>
        public IPatientEntity Patient
        {
            get
            {
                return _patient.Value;
            }
            set
            {
                // Compares against RawValue so the check does not trigger a lazy load. Assigning
                // the current instance is a no-op and leaves the case clean.
                if (ReferenceEquals(value, _patient.RawValue))
                {
                    return;
                }

                // The value must be non-null, since CreateCopy is called on it. The stored child
                // is a copy owned by this case, so later edits to the caller's instance do not
                // reach it.
                _patient.SetValue(value.CreateCopy(this));
                MarkAsDirty();
            }
        }


        /// <summary>
        /// Gets or sets the case's incident.
        /// When set, the parameter is copied so the current instance is not changed due to the lacking encapsulation of C# (sic).
        /// </summary>
        public IIncidentEntity Incident
        {
            get
            {
                return _incident.Value;
            }
            set
            {
                if (ReferenceEquals(value, _incident.RawValue))
                {
                    return;
                }

                _incident.SetValue(value.CreateCopy(this));
                MarkAsDirty();
            }
        }


        /// <summary>
        /// Gets or sets the case's notes.
        /// Note the minimal validation.
        /// </summary>
        public string Notes
        {
            get
            {
                return _notes;
            }

            set
            {
                ChangePrimaryProperty(ref _notes, value);
            }
        }


        /// <summary>
        /// Gets or sets the case's status.
        /// </summary>
        public CaseStatus Status
        {
            get
            {
                return _status;
            }

            set
            {
                this.ChangePrimaryProperty(ref _status, value);
            }
        }


        /// <summary>
        /// Gets or sets whether the case needs assistance.
        /// </summary>
        public bool NeedsAssistance { get; set; }


        /// <summary>
        /// Gets the case status's localizable resource string value.
        /// </summary>
        public string StatusString
        {
            get
            {
                // The displayed text depends on NeedsAssistance as well as Status, so either value
                // changing alters the string.
                return Status.ToLocalizedString(NeedsAssistance);
            }
        }

        /// <summary>
        /// Gets or sets whether the case is from an LNRS import.
        /// </summary>
        public bool IsFromLNRS
        {
            get
            {
                return _isFromLNRS;
            }
            set
            {
                this.ChangePrimaryProperty(ref _isFromLNRS, value);
            }
        }
        
        /// <summary>
        /// Gets whether this is a CPR case.
        /// </summary>
        public bool IsCPR
        {
            get
            {
                return Cache.Read<bool>(CachedFieldIdIsCPR);
            }
        }

        /// <summary>
        /// Gets or sets the case's site.
        /// </summary>
        public string Site
        {
            get
            {
                return _site;
            }
            set
            {
                ChangePrimaryProperty(ref _site, value);
            }
        }

        #endregion Primary Properties

        #region Calculated Properties

        /// <summary>
        /// Gets the earliest PowerOnAdjustedTime occurring in all Device_Patient_Records.
        /// </summary>
        public ComNullableDateTime FirstPowerOnAdjustedTime
        {
            get
            {
                return Cache.Read<ComNullableDateTime>(CachedFieldIdFirstPowerOnTime);
            }
        }

        /// <summary>
        /// Gets the earliest CallReceiptTime occurring in all Incident_Events.
        /// </summary>
        public ComNullableDateTime FirstCallReceiptTime
        {
            get
            {
                return Cache.Read<ComNullableDateTime>(CachedFieldIdFirstCallReceiptTime);
            }
        }

        /// <summary>
        /// Gets the first CallReceipt time if there is one, otherwise the adjusted start time of the first DevicePatientRecord.
        /// </summary>
        public ComNullableDateTime GetAdjustedStartTime()
        {
            // Prefers the call receipt time whenever one exists, even if it is later than
            // power-on. For example, with power-on at 10:02 and a call received at 10:05, the
            // result is 10:05. With no call event, it is 10:02.
            if (FirstCallReceiptTime.HasValue == false)
            {
                return FirstPowerOnAdjustedTime;
            }

            return FirstCallReceiptTime;
        }

        #endregion Calculated Properties

        #region Child Properties

        /// <summary>
        /// The case's device patient records.
        /// When set, the parameter is copied so the current instance is not changed due to the lacking encapsulation of C# (sic).
        /// </summary>
        public IDevicePatientRecordList DevicePatientRecords
        {
            get
            {
                return _devicePatientRecords.Value;
            }
            set
            {
                if (ReferenceEquals(value, _devicePatientRecords.RawValue))
                {
                    return;
                }

                // Lists are copied item by item onto this case through CopyItems, for the same
                // ownership reason as the single-entity setters.
                _devicePatientRecords.SetValue(value.CopyItems(this));
                MarkAsDirty();
            }
        }

        /// <summary>
        /// The case's CaseEvents. Note that these are only initialized on request.
        /// If the events are accessed, they come pre-fetched with all Event Slots.
        /// When set, the parameter is copied so the current instance is not changed due to the lacking encapsulation of C# (sic).
        /// </summary>
        public ICaseEventList Events
        {
            get
            {
                return _events.Value;
            }
            set
            {
                if (ReferenceEquals(value, _events.RawValue))
                {
                    return;
                }

                _events.SetValue(value.CopyItems(this));
                MarkAsDirty();
            }
        }

        /// <summary>
        /// The case's CaseComments. Note that these are only initialized on request.
        /// When set, the parameter is copied so the current instance is not changed due to the lacking encapsulation of C# (sic).
        /// </summary>
        public ICaseCommentList Comments
        {
            get
            {
                return _comments.Value;
            }
            set
            {
                if (ReferenceEquals(value, _comments.RawValue))
                {
                    return;
                }

                _comments.SetValue(value.CopyItems(this));
                MarkAsDirty();
            }
        }

        /// <summary>
        /// The case's CaseAttachments. Note that these are only initialized on request.
        /// When set, the parameter is copied so the current instance is not changed due to the lacking encapsulation of C# (sic).
        /// </summary>
        public ICaseAttachmentList Attachments
        {
            get
            {
                return _attachments.Value;
            }
            set
            {
                if (ReferenceEquals(value, _attachments.RawValue))
                {
                    return;
                }

                _attachments.SetValue(value.CopyItems(this));
                MarkAsDirty();
            }
        }

        /// <summary>
        /// The case's cardiac. Note that this is only initialized on request.
        /// When set, the parameter is copied so the current instance is not changed due to the lacking encapsulation of C# (sic).
        /// </summary>
        public ICardiacEntity Cardiac
        {
            get
            {
                return _cardiac.Value;
            }
            set
            {
                if (ReferenceEquals(value, _cardiac.RawValue))
                {
                    return;
                }

                _cardiac.SetValue(value.CreateCopy(this));
                MarkAsDirty();
            }
        }

        /// <summary>
        /// The case's Outcome. Note that this is only initialized on request.
        /// When set, the parameter is copied so the current instance is not changed due to the lacking encapsulation of C# (sic).
        /// </summary>
        public IOutcomeEntity Outcome
        {
            get
            {
                return _outcome.Value;
            }
            set
            {
                if (ReferenceEquals(value, _outcome.RawValue))
                {
                    return;
                }

                _outcome.SetValue(value.CreateCopy(this));
                MarkAsDirty();
            }
        }

        #endregion Child Properties

        #region Non-Persistent Properties

        /// <summary>
        /// Gets whether the case has a CPR report.
        /// </summary>
        public bool HasCPRReport
        {
            get
            {
                return Cache.Read<bool>(CachedFieldIdHasCPRReport);
            }
        }

        #endregion Non-Persistent Properties

        #region Methods

        /// <summary>
        /// Gets a formatted string of the DeviceIds in the format "&lt;DeviceId1&gt;#&lt;RecordId1&gt;, &lt;DeviceId2&gt;#&lt;RecordId2&gt;, ...".
        /// </summary>
        /// <returns>The formatted string.</returns>
        public string FormatRecordIds()
        {
            // Ordering by DPRId makes the output independent of the list's internal order.
            return RecordIdsFormatter.Format(DevicePatientRecords.OrderBy(dpr => dpr.DPRId).Select(dpr => dpr.RecordId));
        }
        #endregion Methods

        #region IEntityWithId

        /// <summary>
        /// See <see cref="IEntityWithId.Id"/>.
        /// </summary>
        public EntityId Id
        {
            get
            {
                return _caseId;
            }

            set
            {
                // Goes through ChangeId with the class scope rather than assigning the field
                // directly.
                ChangeId(EntityIdScopeId, ref _caseId, value);
            }
        }

        /// <summary>See <see cref="IEntityWithId.SetPersistentId"/>.</summary>
        public void SetPersistentId(int persistentId)
        {
            ChangePersistentId(EntityIdScopeId, ref _caseId, persistentId);
        }

        /// <summary>See <see cref="IEntityWithId.GenerateNewId"/>.</summary>
        public void GenerateNewId()
        {
            GenerateNewId(EntityIdScopeId, ref _caseId);
        }

        #endregion IEntityWithId

        #region IEntityWithRevision

        /// <summary>See <see cref="IEntityWithRevision.Revision"/>.</summary>
        public byte[] Revision { get; set; }

        #endregion IEntityWithRevision
    }

    // lint -restore
}
