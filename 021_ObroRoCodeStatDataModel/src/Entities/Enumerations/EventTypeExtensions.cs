namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    using ObroRo.Interop.LifenetInterfaceDefs;
    using ObroRo.CodeStatDataModel.Entities.Templates;

    public static class EventTypeExtensions
    {
        /// <summary>
        /// Determines whether this event type corresponds to a case event or not
        /// </summary>
        public static bool IsCaseEvent(this EventType type)
        {
            // Only types listed in EntityTemplates.EventTemplates count as case events, so a type
            // with no template there returns false.
            return EntityTemplates.EventTemplates.Contains(type);
        }

        /// <summary>
        /// Determines whether this event type corresponds to an incident event or not
        /// </summary>
        public static bool IsIncidentEvent(this EventType type)
        {
            // Only these incident milestones qualify: the call receipt (which the case start is read
            // from) and the six responder milestones. A new incident event type must be added here,
            // or it is treated as a non-incident event.
            switch (type)
            {
                case EventType.CallReceived:
                case EventType.EVENT_TYPE_INCIDENT_DISPATCH:
                case EventType.EVENT_TYPE_INCIDENT_EN_ROUTE:
                case EventType.EVENT_TYPE_INCIDENT_AT_SCENE:
                case EventType.EVENT_TYPE_INCIDENT_AT_PATIENT:
                case EventType.EVENT_TYPE_INCIDENT_TRANSPORT:
                case EventType.EVENT_TYPE_INCIDENT_AT_DESTINATION:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines if this event is a ROSETTA analysis event.
        /// </summary>
        /// <returns>True/False</returns>
        public static bool IsRosettaAnalysisEvent(this EventType type)
        {
            // All five ROSETTA analysis variants must stay listed together, so start, end and
            // interruption events are classified the same way.
            switch (type)
            {
                case EventType.EVENT_TYPE_DEVICE_ANALYSIS_DURATION_ROSETTA:
                case EventType.EVENT_TYPE_DEVICE_ANALYSIS_END_ROSETTA:
                case EventType.EVENT_TYPE_DEVICE_ANALYSIS_FORCED_END_ROSETTA:
                case EventType.EVENT_TYPE_DEVICE_ANALYSIS_INTERRUPTED_ROSETTA:
                case EventType.EVENT_TYPE_DEVICE_ANALYSIS_START_ROSETTA:
                    return true;

                default:
                    return false;
            }
        }
    }
}
