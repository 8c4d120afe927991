/*
 * Extends the case event list so SDK callers can add events and annotations. Each public Add
 * method converts SDK enums to the data-model event type and calls CreateEvent. CreateEvent
 * creates the entity, either free-standing or bound to a report, sets its device time and returns
 * its proxy. The annotation methods also store the text as the Annotation_Text value within the
 * same editing scope of the entity tree manager as the creation.
 */
namespace ObroRo.SDK.Extended.CaseModel.DataModelProxy {
    #region

    using System;

    using ObroRo.CodeStatDataModel.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.SDK.CaseModel;
    using ObroRo.SDK.CaseModel.DataModelProxy;
    using ObroRo.SDK.Types;
    using ObroRo.SDK.Utils;

    #endregion

    internal class CaseEventListProxyEx : CaseEventListProxy, ICaseEventListEx {

        #region `Ctors

        /// <summary>
        /// Rebuilds a list proxy over the same parent and DAL event list as the basic proxy it
        /// replaces.
        /// </summary>
        public CaseEventListProxyEx(CaseEventListProxy proxy) : base(proxy.Parent, proxy.GetDalEntity<CodeStatDataModel.Entities.Abstract.ICaseEventList>(), false) { }

        #endregion

        public ICaseEvent AddEvent(DateTime eventDeviceDateTime, SdkEventType eventType, IReport boundReport = null) {
            return CreateEvent(eventDeviceDateTime, eventType.ToOriginalType(), boundReport);
        }

        public ICaseEvent AddUserAnnotation(DateTime eventDeviceDateTime, string annotationText, IReport boundReport = null) {
            return CreateAnnotationEvent(eventDeviceDateTime, Interop.LifenetInterfaceDefs.EventType.eIEAnnotationText, annotationText, boundReport);
        }

        /// <summary>
        /// The CPR meaning is stored as text: the alias of its data-model enum value.
        /// </summary>
        public ICaseEvent AddCprAnnotation(DateTime eventDeviceDateTime, SdkEventCPRMeaning cprMeaning, IReport boundReport = null) {
            return CreateAnnotationEvent(eventDeviceDateTime, Interop.LifenetInterfaceDefs.EventType.eIECPRAnnotationText,
                cprMeaning.ToOriginalType().GetAlias(), boundReport);
        }

        private ICaseEvent CreateAnnotationEvent(DateTime deviceDateTime, Interop.LifenetInterfaceDefs.EventType type, string annotationText,
            IReport boundReport = null) {
            // Null text is rejected before any event is created, so no event without its text is
            // added to the list.
            if (annotationText == null) {
                throw new ArgumentNullException("annotationText");
            }
            // This opens an outer editing scope, and CreateEvent opens a nested one of its own.
            using (((ITrackableCollection)Collection).EntityTreeManager.StartEditing()) {
                var result = CreateEvent(deviceDateTime, type, boundReport);
                result.ToExtendedEntity().SetTextValue(SdkEventValue.Annotation_Text, annotationText);
                return result;
            }
        }

        private ICaseEvent CreateEvent(DateTime deviceDateTime, Interop.LifenetInterfaceDefs.EventType type, IReport boundReport = null) {
            using (((ITrackableCollection)Collection).EntityTreeManager.StartEditing()) {
                // A bound event is created through CreateNewReportBound with default(DateTime) as
                // its time argument. In both branches DeviceTime is then overwritten with the
                // caller's value.
                ICaseEventEntity newEntity = boundReport == null
                    ? Collection.CreateNew(type)
                    : Collection.CreateNewReportBound(type, boundReport.GetDalEntity<IReportEntity>(), default(DateTime));
                newEntity.DeviceTime = deviceDateTime;
                return GetProxy(newEntity);
            }
        }
    }
}
