/*
 * Extends a case event proxy with a writable note, the device event id, and setters for typed
 * event values.
 */
namespace ObroRo.SDK.Extended.CaseModel.DataModelProxy {
    #region

    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.SDK.CaseModel.DataModelProxy;
    using ObroRo.SDK.Types;
    using ObroRo.SDK.Utils;

    #endregion

    internal class CaseEventProxyEx : CaseEventProxy, ICaseEventEx {

        #region `ctors

        public CaseEventProxyEx(CaseEventProxy proxy) : base(proxy.Parent, proxy.GetDalEntity<ICaseEventEntity>()) { }

        #endregion

        #region Implementation of ICaseEventEx

        /// <summary>
        /// Reads through the base property but writes straight to the entity.
        /// </summary>
        public string Note {
            get { return base.Note; }
            set { Entity.Note = value; }
        }

        public int DeviceEventId {
            get {
                return Entity.DeviceEventId;
            }
        }

        /// <summary>
        /// Each setter finds the event's value of the given type, or creates it, and then writes
        /// the typed field. Calling twice with the same type therefore overwrites the value and
        /// does not add a duplicate.
        /// </summary>
        public void SetTextValue(SdkEventValue valueType, string text) {
            Entity.Values.GetByTypeOrCreateNew(valueType.ToOriginalType()).ValueString = text;
        }

        public void SetInt32RawValue(SdkEventValue valueType, int value) {
            Entity.Values.GetByTypeOrCreateNew(valueType.ToOriginalType()).ValueInt32Raw = value;
        }

        public void SetBooleanValue(SdkEventValue valueType, bool value) {
            Entity.Values.GetByTypeOrCreateNew(valueType.ToOriginalType()).ValueBoolean = value;
        }

        #endregion
    }
}
