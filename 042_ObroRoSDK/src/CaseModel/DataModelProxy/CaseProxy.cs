/*
 * Exposes a data-layer case entity through the SDK ICase interface. Scalar properties read or
 * write the wrapped entity directly, and some convert to SDK types on each read. Child objects are
 * wrapped in proxies that are built on first access and then reused. Each child proxy receives
 * this case as its parent, and the case itself is created with a null parent as the top of that
 * tree.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    internal class CaseProxy : SdkEntityProxy<ICaseEntity>, ICase
    {
        /// <summary>
        /// Each Lazy runs its factory once, on the first read of the matching property; later reads
        /// return the same proxy instance.
        /// </summary>
        private readonly Lazy<IPatient> _patient;
        private readonly Lazy<IIncident> _incident;
        private readonly Lazy<ICaseEventList> _caseEvents;
        private readonly Lazy<IDevicePatientRecordList> _devicePatientRecords;
        private readonly Lazy<ICaseCommentList> _comments;

        public CaseProxy(ICaseEntity entity): base(null, entity)
        {
            // The lambdas capture entity, so entity.Patient, entity.Events and the rest are read
            // only when a child property is first used, not here.
            _patient = new Lazy<IPatient>(() => new PatientProxy(this, entity.Patient));
            _incident = new Lazy<IIncident>(() => new IncidentProxy(this, entity.Incident));
            _caseEvents = new Lazy<ICaseEventList>(() => new CaseEventListProxy(this, entity.Events));
            _devicePatientRecords = new Lazy<IDevicePatientRecordList>(() => new DevicePatientRecordListProxy(this, entity.DevicePatientRecords));
            _comments = new Lazy<ICaseCommentList>(() => new CaseCommentListProxy(this, entity.Comments));
        }

        public SdkDeviceModel DeviceModel
        {
            get
            {
                // Converted with ToImportedType on every read, so no SDK value is cached.
                return Entity.DeviceModel.ToImportedType();
            }
        }

        public string DeviceId
        {
            get
            {
                return Entity.DeviceId;
            }
        }

        /// <summary>
        /// Any status other than Completed reads as false. Writing false always stores Updated,
        /// whatever the status was before.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return Entity.Status == ObroRo.CodeStatDataModel.Entities.Enumerations.CaseStatus.Completed;
            }
            set
            {
                Entity.Status = value ? ObroRo.CodeStatDataModel.Entities.Enumerations.CaseStatus.Completed : ObroRo.CodeStatDataModel.Entities.Enumerations.CaseStatus.Updated;
            }
        }

        public string DataSourceDescription
        {
            get
            {
                // DataSourceDescription is stored in the entity's Site field.
                return Entity.Site;
            }
            set
            {
                Entity.Site = value;
            }
        }

        public SdkComNullableDateTime AdjustedStartTime
        {
            get
            {
                // Recomputed by the entity and converted to the COM nullable date-time type on
                // every read.
                return Entity.GetAdjustedStartTime().ToImportedType();
            }
        }

        public string Notes
        {
            get
            {
                return Entity.Notes;
            }
            set
            {
                Entity.Notes = value;
            }
        }

        public IPatient Patient
        {
            get
            {
                return _patient.Value;
            }
        }

        public IIncident Incident
        {
            get
            {
                return _incident.Value;
            }
        }

        public ICaseEventList CaseEvents
        {
            get
            {
                return _caseEvents.Value;
            }
        }

        public IDevicePatientRecordList DevicePatientRecords
        {
            get
            {
                return _devicePatientRecords.Value;
            }
        }

        public ICaseCommentList Comments
        {
            get
            {
                return _comments.Value;
            }
        }
    }
}
