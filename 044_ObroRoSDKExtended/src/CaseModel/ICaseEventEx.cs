/*
 * SDK contract that adds a writable note, the device event id and typed value setters to a case
 * event.
 */
namespace ObroRo.SDK.Extended.CaseModel {
    #region

    using ObroRo.SDK.CaseModel;
    using ObroRo.SDK.Types;

    #endregion
    public interface ICaseEventEx : ICaseEvent, ISdkEntity {

        string Note { get; set; }

        int DeviceEventId { get; }

        /// <summary>
        /// Each setter creates the value of that type on the event when it is absent.
        /// </summary>
        void SetTextValue(SdkEventValue valueType, string text);

        void SetInt32RawValue(SdkEventValue valueType, int value);

        void SetBooleanValue(SdkEventValue valueType, bool value);
    }
}
