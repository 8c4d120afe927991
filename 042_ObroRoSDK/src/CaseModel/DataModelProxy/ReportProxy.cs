/*
 * Wraps a report entity as an SDK IReport and converts entity types to SDK enums on each read. The
 * primary event and bound event list proxies are cached and reused until the entity returns a
 * different object, so repeated calls return the same proxy instance.
 */
using ObroRo.SDK.CaseModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.SDK.Utils;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    internal class ReportProxy : SdkEntityProxy<IReportEntity>, IReport
    {
        private CaseEventProxy _primaryEventProxy;
        private CaseEventListProxy _boundEventsListProxy;
        private readonly string _longLabel;

        public ReportProxy(ISdkEntity parent, IReportEntity entity)
            : base(parent, entity)
        {
            // Built once here, so a later change to the entity's label or device model does not
            // show in ToString; for a combined report this reads "Multi - " followed by the label.
            _longLabel = string.Format("{0} - {1}", DeviceModel, Label);
        }

        public override string ToString()
        {
            return _longLabel;
        }
        
        #region IReport Attributes
        
        public SdkReportType Type
        {
            get { return Entity.Type.ToImportedType(); }
        }

        public string Label
        {
            get { return Entity.GetLabel(); }
        }

        public System.DateTime ReportStartAdjustedTime
        {
            get { return Entity.GetReportStartAdjustedTime(); }
        }

        public System.DateTime ReportStartDeviceTime
        {
            get { return Entity.GetReportStartDeviceTime(); }
        }

        public SdkDeviceModel DeviceModel
        {
            // A combined report yields Multi without touching ParentDevicePatientRecord; any other
            // report takes the converted model of its parent device record.
            get { return Entity.IsCombinedReport ? SdkDeviceModel.Multi : Entity.ParentDevicePatientRecord.DeviceModel.ToImportedType(); }
        }

        public string DeviceIdString
        {
            get { return Entity.GetDeviceIdString(); }
        }
        #endregion

        #region IReport Methods

        public ICaseEvent GetPrimaryEvent()
        {
            var primaryEventProxy = _primaryEventProxy;
            var currentEventEntity = _primaryEventProxy == null ? null : _primaryEventProxy.GetDalEntity<ICaseEventEntity>();
            var newEventEntity = Entity.GetPrimaryEvent();

            // Compares object identity, not content: a new proxy is made only when the entity
            // returns a different event object than the one wrapped by the cached proxy.
            if (!ReferenceEquals(currentEventEntity, newEventEntity))
            {
                primaryEventProxy = _primaryEventProxy = new CaseEventProxy(this, newEventEntity);
            }

            return primaryEventProxy;
        }

        public ICaseEventList SelectBoundEvents()
        {
            var boundEventsListProxy = _boundEventsListProxy;
            var currentListEntity = boundEventsListProxy == null ? null : boundEventsListProxy.GetDalEntity<ICaseEventList>();
            var newListEntity = Entity.SelectBoundEvents();

            // Same reuse rule as GetPrimaryEvent: the list proxy is rebuilt only when
            // SelectBoundEvents returns a different list object.
            if (!ReferenceEquals(currentListEntity, newListEntity))
            {
                boundEventsListProxy = _boundEventsListProxy = new CaseEventListProxy(this, newListEntity);
            }

            return boundEventsListProxy;
        }

        #endregion
    }
}
