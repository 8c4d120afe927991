namespace ObroRo.SDK.Extended.CaseModel
{
    using System;
    using ObroRo.SDK.CaseModel;
    using ObroRo.SDK.Types;

    /// <summary>
    /// This interface is used to extend the case event list with additional authoring methods and deletion of events.
    /// </summary>
    public interface ICaseEventListEx : ICaseEventList
    {
        /// <summary>
        /// Adds a new event to the end of the list, with the provided device date time, and sets the type to the provided type.
        /// Optionally, a bound report can be specified.
        /// </summary>
        /// <param name="eventDeviceDateTime">The device date time.</param>
        /// <param name="eventType">The event type.</param>
        /// <param name="boundReport">Optional bound report.</param>
        /// <returns>The newly added event.</returns>
        ICaseEvent AddEvent(DateTime eventDeviceDateTime, SdkEventType eventType, IReport boundReport = null);

        /// <summary>
        /// Adds a new event to the end of the list of user annotations,
        /// with the provided device date time, and sets the type to the provided type. Optionally, a bound report can be specified.
        /// </summary>
        /// <param name="eventDeviceDateTime">The device date time.</param>
        /// <param name="annotationText">The annotation text.</param>
        /// <param name="boundReport">Optional bound report.</param>
        /// <returns>The newly added event.</returns>
        ICaseEvent AddUserAnnotation(DateTime eventDeviceDateTime, string annotationText, IReport boundReport = null);

        /// <summary>
        /// Adds a new event to the end of the list of CPR annotations,
        /// with the provided device date time, and sets the type to the provided type. Optionally, a bound report can be specified.
        /// </summary>
        /// <param name="eventDeviceDateTime">The device date time.</param>
        /// <param name="cprMeaning">The CPR meaning of the event.</param>
        /// <param name="boundReport">Optional bound report.</param>
        /// <returns>The newly added event.</returns>
        ICaseEvent AddCprAnnotation(DateTime eventDeviceDateTime, SdkEventCPRMeaning cprMeaning, IReport boundReport = null);

        /// <summary>
        /// Deletes the given case event.
        /// </summary>
        /// <param name="caseEvent">The case event to delete.</param>
        /// <returns>True if the event was successfully deleted.</returns>
        bool Delete(ICaseEvent caseEvent);
    }
}
