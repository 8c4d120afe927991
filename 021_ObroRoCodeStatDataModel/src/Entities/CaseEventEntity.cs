/*
 * Models one event of a case, built either from an event type and parent case or from a database
 * row, which chains to the same constructor and then overwrites its fields with the row's stored
 * values. The constructor checks that the type is a case event, looks up its template, and sets up
 * three lazily created child lists (values, vitals, report bindings). Each list is created empty
 * for an event without a persistent id, or loaded through the repository otherwise. Labels and the
 * CPR meaning are computed by helper classes on demand and read through the base Cache. Report
 * membership is decided by comparing this event's device patient record id with the report's
 * record.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.Templates;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities
{
    [ComVisible(true)]
    [ComDefaultInterface(typeof(ICaseEventEntity))]
    [ClassInterface(ClassInterfaceType.None)]
    [DebuggerDisplay("{AdjustedTime} - {GetFullSingleLineLabel()}")]
    [ProgIdAttribute("RS10v1CsDataModel.CaseEventEntity")]
    [Guid("9D785E01-1025-4D60-B8FE-BA857D87FC35")]
    public class CaseEventEntity : CompositeEntity, ICaseEventEntity
    {
        /// <summary>
        /// One scope object shared by every CaseEventEntity; all id operations here pass it, so
        /// event ids are mapped and generated within their own scope.
        /// </summary>
        internal static readonly EntityTreeManager.EntityIdScopeId EntityIdScopeId = new EntityTreeManager.EntityIdScopeId();

        /// <summary>
        /// Keys into the base Cache; each must stay distinct, and each is registered with its
        /// factory in InitializeCache.
        /// </summary>
        private const int CachedFieldIdLabel = 1;
        private const int CachedFieldIdLabelExtension = 2;
        private const int CachedFieldIdFullSingleLineLabel = 3;
        private const int CachedFieldIdCprMeaning = 4;

        /// <summary>
        /// Starts empty, but the constructor replaces it at once through GenerateNewId.
        /// </summary>
        private EntityId _eventId = EntityId.Empty;

        private DateTime? _deviceTime;
        /// <summary>
        /// -1 (EmptyPersistentEntityId) stands for no device event id; the row constructor uses the
        /// same value when DeviceEventID is null.
        /// </summary>
        private int _deviceEventId = Constants.EmptyPersistentEntityId;
        private bool _includeWaveform;

        private string _note = string.Empty;

        /// <summary>
        /// The list is built by the factory passed in the constructor the first time Value is read,
        /// not at construction.
        /// </summary>
        private readonly LazyInitializer<IEventValueList> _values;
        private readonly LazyInitializer<IEventVitalList> _vitals;
        private readonly LazyInitializer<IReportBindingList> _reportBindings;
        private ReferencingEntityId _devicePatientRecordId = ReferencingEntityId.Empty;

        private string _providerId = string.Empty;

        /// <summary>
        /// Order matters: Type must be set before VerifyEventType and the template lookup, which
        /// both read it. A non-case type throws DataModelException before any template or list is
        /// set up. A null parentCase fails even earlier, in the base constructor call.
        /// </summary>
        public CaseEventEntity(EventType type, ICaseEntity parentCase) : base(parentCase.EntityTreeManager)
        {
            GenerateNewId();
            InitializeCache();

            ParentCase = parentCase;

            Type = type;
            VerifyEventType();

            Template = EntityTemplates.EventTemplates.ByType(Type);

            _values = new LazyInitializer<IEventValueList>(this.CreateEventValueList);
            _reportBindings = new LazyInitializer<IReportBindingList>(this.CreateReportBindingList);
            _vitals = new LazyInitializer<IEventVitalList>(this.CreateEventVitalList);

            // The lazy holders are passed to the base AddChild, so the composite knows about all
            // three lists.
            this.AddChild(_values);
            this.AddChild(_reportBindings);
            this.AddChild(_vitals);
        }

        /// <summary>
        /// Chains to the main constructor with the row's EventTypeID, so a fresh id is generated
        /// first and then replaced by the id mapped from CaseEventID. Fields are written directly,
        /// bypassing the property setters. Null columns fall back to defaults: DeviceTime stays
        /// null, DeviceEventID becomes -1, and Note and ProviderID become empty strings.
        /// </summary>
        public CaseEventEntity(IDataRecord dataRecord, ICaseEntity parentCase) : this((EventType)dataRecord["EventTypeID"], parentCase)
        {
            _eventId = EntityTreeManager.StateController.GetEntityId(EntityIdScopeId, (int)dataRecord["CaseEventID"]);
            _deviceTime = dataRecord["DeviceTime"].GetNullableDataField<DateTime?>(null);
            _deviceEventId = dataRecord["DeviceEventID"].GetNullableDataField<int>(Constants.EmptyPersistentEntityId);
            _includeWaveform = (bool)dataRecord["IncludeWaveform"];
            _note = dataRecord["Note"].GetNullableDataField(string.Empty);
            // A null DevicePatientRecordID column is mapped from -1, the empty persistent id.
            _devicePatientRecordId = (ReferencingEntityId)EntityTreeManager.StateController.GetEntityId(DevicePatientRecordEntity.EntityIdScopeId, dataRecord["DevicePatientRecordID"].GetNullableDataField(Constants.EmptyPersistentEntityId));
            _providerId = dataRecord["ProviderID"].GetNullableDataField(string.Empty);
        }

        private void InitializeCache()
        {
            // The factories capture this, so each value is computed from the entity's state at the
            // time the Cache runs the factory.
            Cache.Add(CachedFieldIdLabel, () => LabelBuilder.GetEventLabel(this));
            Cache.Add(CachedFieldIdLabelExtension, () => LabelBuilder.GetEventLabelExtension(this));
            Cache.Add(CachedFieldIdFullSingleLineLabel, () => LabelBuilder.GetFullSingleLineEventLabel(this));
            Cache.Add(CachedFieldIdCprMeaning, () => EventCPRMeaningHelper.GetCPRMeaning(this));
        }

        /// <summary>
        /// Returns null when the tree manager forbids initialization, so the Values getter can
        /// yield null. The persistent-id check decides between an empty in-memory list and a
        /// repository load for stored events.
        /// </summary>
        private IEventValueList CreateEventValueList()
        {
            if (!EntityTreeManager.IsInitializationAllowed)
            {
                return null;
            }

            // attempt a more efficient initialization of only non-default values
            return _eventId.IsPersistentIdEmpty() ?
                new EventValueList(this) :
                RepositorySession.CaseDataAccessor.LoadEventValueList(this);
        }

        /// <summary>
        /// Same pattern as CreateEventValueList, but for vitals; LoadEventVitalList is used only
        /// when the event has a persistent id.
        /// </summary>
        private IEventVitalList CreateEventVitalList()
        {
            if (!EntityTreeManager.IsInitializationAllowed)
            {
                return null;
            }

            // attempt a more efficient initialization of only non-default values
            return _eventId.IsPersistentIdEmpty() ?
                new EventVitalList(this) :
                RepositorySession.CaseDataAccessor.LoadEventVitalList(this);
        }

        /// <summary>
        /// Same pattern again for report bindings; a null result here also makes IsBoundToReport
        /// and GetSingleBoundReport fail when they read ReportBindings.
        /// </summary>
        private IReportBindingList CreateReportBindingList()
        {
            if (!EntityTreeManager.IsInitializationAllowed)
            {
                return null;
            }

            // attemp a more efficient initialization of only non-default values
            return _eventId.IsPersistentIdEmpty() ?
                new ReportBindingList(this) :
                RepositorySession.CaseDataAccessor.LoadEventReportBindingList(this);
        }

        private void VerifyEventType()
        {
            if (!Type.IsCaseEvent())
            {
                throw new DataModelException(NonLocalizableStrings.NotACaseEvent);
            }
        }

        /// <summary>
        /// The copy gets the runtime-only form of this event's id in place of the one its
        /// constructor generated. Values, Vitals and ReportBindings go through their setters. Those
        /// lists are not the copy's own, so their items are copied via CopyItems(copy) rather than
        /// shared with this event.
        /// </summary>
        public ICaseEventEntity CreateCopy(ICaseEntity parentCaseForCopy)
        {
            var copy = new CaseEventEntity(Type, parentCaseForCopy)
            {
                _eventId = _eventId.ToRuntimeOnlyId(),
                DeviceTime = DeviceTime,
                DeviceEventId = DeviceEventId,
                IncludeWaveform = IncludeWaveform,
                Note = Note,
                Values = Values,
                Vitals = Vitals,
                DevicePatientRecordId = DevicePatientRecordId,
                ProviderId = ProviderId,
                ReportBindings = ReportBindings
            };

            // Flags the copy dirty explicitly, whatever the individual setters did.
            copy.MarkAsDirty();

            return copy;
        }

        public EventType Type
        {
            get; 
            private set;
        }

        public ComNullableDateTime DeviceTime
        {
            get { return _deviceTime; }
            set { ChangeNullablePrimaryProperty(ref _deviceTime, value); }
        }

        public int DeviceEventId
        {
            get { return _deviceEventId; }
            set { ChangePrimaryProperty(ref _deviceEventId, value); }
        }

        /// <summary>
        /// Not stored: each read converts DeviceTime through TimeHelper, and a write converts back
        /// and stores the result through the DeviceTime setter.
        /// </summary>
        public ComNullableDateTime AdjustedTime
        {
            get { return TimeHelper.DeviceToAdjusted(this); }
            set { DeviceTime = TimeHelper.AdjustedToDevice(this, value); }
        }

        public bool IncludeWaveform
        {
            get { return _includeWaveform; } 
            set { ChangePrimaryProperty(ref _includeWaveform, value); }
        }

        public string Note
        {
            get { return _note; }
            set { ChangePrimaryProperty(ref _note, value); }
        }

        public IEventValueList Values
        {
            get { return _values.Value; }
            set
            {
                // Reassigning the list this entity already holds (e.Values = e.Values) returns
                // early. Otherwise the items are copied into a list owned by this entity, so later
                // changes to the caller's list do not reach it.
                if (ReferenceEquals(value, _values.RawValue))
                {
                    return;
                }

                _values.SetValue(value.CopyItems(this));

                MarkAsDirty();
            }
        }

        public IEventVitalList Vitals
        {
            get { return _vitals.Value; }
            set
            {
                if (ReferenceEquals(value, _vitals.RawValue))
                {
                    return;
                }

                _vitals.SetValue(value.CopyItems(this));

                MarkAsDirty();
            }
        }

        public ReferencingEntityId DevicePatientRecordId
        {
            get { return _devicePatientRecordId; }
            set { ChangeReferencingId(ref _devicePatientRecordId, value); }
        }

        // Determines whether this instance is the 'primary' (main) event
        // of the specified Report (i.e. CodeStat Report or Protocols Case).
        public bool IsPrimaryEventOfReport(IReportEntity report)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            // All four checks are needed. Requiring both ids to be non-empty stops an event with
            // an empty record id or event id from matching a report whose ids are also empty.
            return 
                !DevicePatientRecordId.IsEmpty() && 
                DevicePatientRecordId == report.ParentDevicePatientRecord.Id && 
                !Id.IsEmpty() && 
                Id == report.PrimaryEventId;
        }

        // Determines whether this instance is among the events bound to the specified Report
        // (i.e. CodeStat Report or Protocols Case) (the primary event of the report is also
        // included in this criterion).
        public bool IsBoundToReport(IReportEntity report)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            // Unlike IsPrimaryEventOfReport, this only needs the report id in ReportBindings plus
            // the same device record. The id is cast to ReferencingEntityId because that is the
            // type the bindings hold.
            return 
                !DevicePatientRecordId.IsEmpty() && 
                DevicePatientRecordId == report.ParentDevicePatientRecord.Id && 
                ReportBindings.Contains((ReferencingEntityId)report.Id);
        }

        public string ProviderId
        {
            get { return _providerId; }
            set { ChangePrimaryProperty(ref _providerId, value); }
        }

        public IReportBindingList ReportBindings
        {
            get { return _reportBindings.Value; }
            set
            {
                if (ReferenceEquals(value, _reportBindings.RawValue))
                {
                    return;
                }

                _reportBindings.SetValue(value.CopyItems(this));

                MarkAsDirty();
            }
        }

        /// <summary>
        /// Returns null for zero or several bindings, and also when the event has no device record.
        /// If the single binding names a report missing from that record, it throws, treating this
        /// as a broken reference rather than an absence.
        /// </summary>
        public IReportEntity GetSingleBoundReport()
        {
            if (ReportBindings.Count != 1)
            {
                return null;
            }

            var deviceRecord = FindOwningDevicePatientRecord();
            if (deviceRecord == null)
            {
                return null;
            }

            var report = deviceRecord.Reports.ById(ReportBindings[0]);
            if (report == null)
            {
                throw new DataModelException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.ReferenceByIdInconsistencyFormatString, "ReportBindings.Item", _devicePatientRecordId));
            }

            return report;
        }

        /// <summary>
        /// The label is produced by LabelBuilder through the cache entry registered in
        /// InitializeCache.
        /// </summary>
        public string GetLabel()
        {
            return Cache.Read<string>(CachedFieldIdLabel);
        }

        public string GetLabelExtension()
        {
            return Cache.Read<string>(CachedFieldIdLabelExtension);
        }

        public string GetFullSingleLineLabel()
        {
            return Cache.Read<string>(CachedFieldIdFullSingleLineLabel);
        }

        public IEventEntityTemplate Template
        {
            get;
            private set;
        }

        public ICaseEntity ParentCase
        {
            get;
            private set;
        }

        public EventCPRMeaning GetCPRMeaning()
        {
            return Cache.Read<EventCPRMeaning>(CachedFieldIdCprMeaning);
        }

        public bool CanDisableCPRMeaning()
        {
            return EventCPRMeaningHelper.CanDisableCPRMeaning(this);
        }

        /// <summary>
        /// Separates two cases: no reference returns null, but an id that
        /// ParentCase.DevicePatientRecords does not contain throws DataModelException.
        /// </summary>
        public IDevicePatientRecordEntity FindOwningDevicePatientRecord()
        {
            // Returns null without a lookup if there is no device record id.
            if (_devicePatientRecordId.IsEmpty())
            {
                return null;
            }

            var deviceRecord = ParentCase.DevicePatientRecords.ById(_devicePatientRecordId);
            if (deviceRecord == null)
            {
                throw new DataModelException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.ReferenceByIdInconsistencyFormatString, "DevicePatientRecordId", _devicePatientRecordId));
            }

            return deviceRecord;
        }

        public void DisableCPRMeaning(bool disable)
        {
            EventCPRMeaningHelper.DisableCPRMeaning(this, disable);
        }

        /// <summary>
        /// Values.ByType gives null when no value of that type exists, and in that case the
        /// caller's default is returned.
        /// </summary>
        public string GetStringEventValueOrDefault(EventValue valueType, string defaultValue)
        {
            var value = Values.ByType(valueType);

            return value != null ? value.ValueString : defaultValue;
        }

        public bool GetBooleanEventValueOrDefault(EventValue valueType, bool defaultValue)
        {
            var value = Values.ByType(valueType);

            return value != null ? value.ValueBoolean : defaultValue;
        }

        /// <summary>
        /// Returns ValueInt32Raw, not the value converted to configured units; use
        /// GetFormattedEventValueOrDefault for display.
        /// </summary>
        public int GetInt32EventValueOrDefault(EventValue valueType, int defaultValue)
        {
            var value = Values.ByType(valueType); 

            return value != null ? value.ValueInt32Raw : defaultValue;
        }

        public string GetFormattedEventValueOrDefault(EventValue valueType, string defaultValue)
        {
            var value = Values.ByType(valueType);

            return value != null ? value.GetFormattedValue() : defaultValue;
        }

        public string GetFormattedEventVitalOrDefault(EventValue vitalType, string defaultValue)
        {
            var vital = Vitals.ByType(vitalType);

            return vital != null ? vital.GetFormattedVital() : defaultValue;
        }

        /// <summary>
        /// True only for these seven types; every other event type reports false.
        /// </summary>
        public bool IsHidden
        {
            get
            {
                switch (Type)
                {
                    case EventType.ET_CPR_STOP:
                    case EventType.ET_CPR_START:
                    case EventType.ET_SET_UNITS_ENGLISH:
                    case EventType.ET_SET_UNITS_METRIC:
                    case EventType.ET_SHOCK_ADVISED_YES:
                    case EventType.ET_SHOCK_ADVISED_NO:
                    case EventType.ET_EVENT_REPORT_BINDING:
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// The setter routes through ChangeId with this class's id scope, as SetPersistentId and
        /// GenerateNewId do.
        /// </summary>
        public EntityId Id
        {
            get { return _eventId; }
            set { ChangeId(EntityIdScopeId, ref _eventId, value); }
        }

        public void SetPersistentId(int persistentId)
        {
            ChangePersistentId(EntityIdScopeId, ref _eventId, persistentId);
        }

        /// <summary>
        /// Called by the constructor; calling it again later replaces the event's current id with a
        /// newly generated one.
        /// </summary>
        public void GenerateNewId()
        {
            GenerateNewId(EntityIdScopeId, ref _eventId);
        }
    }
}
