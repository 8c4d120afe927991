/*
 * Presents a device patient record entity from the data model as the SDK's IDevicePatientRecord.
 * Scalar properties read through to the entity on every access, turning day counts into TimeSpan
 * values and the device model into its SDK enum. The report list, record id and location info
 * proxies are each built on first access and then reused, so repeated reads return the same
 * object. The report list and location proxies receive this record as their parent.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    internal class DevicePatientRecordProxy : SdkEntityProxy<IDevicePatientRecordEntity>, IDevicePatientRecord
    {
        private readonly Lazy<IReportList> _reports;
        private readonly Lazy<ISdkPermanentId> _recordId;
        private readonly Lazy<ILocationInfo> _locationInfo;

        public DevicePatientRecordProxy(ISdkEntity parent, IDevicePatientRecordEntity entity)
            : base(parent, entity)
        {
            // A Lazy<T> built this way runs each factory at most once, even under concurrent
            // reads. The lambdas capture the constructor's entity argument.
            _reports = new Lazy<IReportList>(() => new ReportListProxy(this, entity.Reports));
            _recordId = new Lazy<ISdkPermanentId>(() => new SdkPermanentIdProxy(entity.RecordId));
            _locationInfo = new Lazy<ILocationInfo>(() => new LocationInfoProxy(this, entity.LocationInfo));
        }

        public override string ToString()
        {
            return Entity.DPRId;
        }

        public string DprId
        {
            get { return Entity.DPRId; }
        }

        public ISdkPermanentId RecordId
        {
            get { return _recordId.Value; }
        }

        public SdkDeviceModel DeviceModel
        {
            get { return Entity.DeviceModel.ToImportedType(); }
        }

        public string DeviceId
        {
            get { return Entity.DeviceId; }
        }

        public string DeviceSerialNumber
        {
            get { return Entity.DeviceSerialNumber; }
        }

        public TimeSpan TimeAdjustment
        {
            // For example, a stored value of 2 days yields a TimeSpan of 48 hours. Duration and
            // PacingDuration convert the same way.
            get { return TimeSpan.FromDays(Entity.ActualTimeAdjustmentInDays); }
        }

        public DateTime PowerOnDeviceTime
        {
            get { return Entity.PowerOnDeviceTime; }
        }

        public DateTime PowerOnAdjustedTime
        {
            get { return Entity.PowerOnAdjustedTime; }
        }

        public TimeSpan Duration
        {
            get { return TimeSpan.FromDays(Entity.DurationInDays); }
        }

        public TimeSpan PacingDuration
        {
            get { return TimeSpan.FromDays(Entity.PacingDurationInDays); }
        }

        public IReportList Reports
        {
            get { return _reports.Value; }
        }

        public ILocationInfo LocationInfo
        {
            get { return _locationInfo.Value; }
        }
    }
}
