namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    using System;
    using System.Text.RegularExpressions;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.CodeStatDataModel.Resources;
    using ObroRo.CodeStatDataModel.Utils.Exceptions;
    using ObroRo.Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Code Statistics-specific helper class to work with CPR meanings of the events..
    /// </summary>
    internal static class EventCPRMeaningHelper
    {
        /// <summary>.
        /// Cpr strings.
        /// </summary>
        private static readonly Regex ROSCRegex = new Regex(@"^\s*ROSC\s*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Both patterns ignore case and surrounding whitespace, and \s* allows no gap, so
        /// "EndRosc" matches. Text with anything more, such as "ROSC achieved", matches neither
        /// pattern.
        /// </summary>
        private static readonly Regex EndROSCRegex = new Regex(@"^\s*END\s*ROSC\s*$", RegexOptions.IgnoreCase);
        
        /// <summary>
        /// Handles String0500 of a cpr annotation event.
        /// </summary>
        /// <param name="caseEvent">
        /// Event.
        /// </param>
        /// <returns>
        /// Event CPR meaning.
        /// </returns>
        private static EventCPRMeaning GetCPRAnnotationCPRMeaning(ICaseEventEntity caseEvent)
        {
            // The annotation type value is converted straight to EventCPRMeaning. With no value,
            // the meaning is None.
            IEventValueEntity annotationType = caseEvent.Values.ByType(EventValue.String0500);
            if (annotationType != null)
            {
                return annotationType.ToEnum<ObroRo.CodeStatDataModel.Entities.Enumerations.EventCPRMeaning>();
            }
            else
            {
                return EventCPRMeaning.None;
            }   
        }

        private static bool IsDisableEventBehaviorValueSet(ICaseEventEntity caseEvent)
        {
            // A missing disable value reads as false, so the CPR meaning stays active by default.
            return caseEvent.GetBooleanEventValueOrDefault(EventValue.Boolean0501, false);
        }

        /// <summary>
        /// Handles annotation events with operator annotation text.
        /// </summary>
        /// <param name="caseEvent">
        /// Event.
        /// </param>
        /// <returns>
        /// Event CPR meaning.
        /// </returns>
        private static EventCPRMeaning GetOperatorAnnotationCPRMeaning(ICaseEventEntity caseEvent)
        {
            IEventValueEntity ev = caseEvent.Values.ByType(EventValue.String0500);
            
            if (ev != null)
            {
                // The anchored ROSC pattern never matches "END ROSC", so the order of these two
                // checks does not matter.
                if (ROSCRegex.IsMatch(ev.ValueString))
                {
                    // A disabled event yields Disabled rather than None. That keeps
                    // CanDisableCPRMeaning true, so the event can be re-enabled.
                    if (IsDisableEventBehaviorValueSet(caseEvent) == false)
                    {
                        return EventCPRMeaning.ROSC;
                    }
                    else
                    {
                        return EventCPRMeaning.Disabled;
                    }
                }
                else if (EndROSCRegex.IsMatch(ev.ValueString))
                {
                    if (IsDisableEventBehaviorValueSet(caseEvent) == false)
                    {
                        return EventCPRMeaning.EndROSC;
                    }
                    else
                    {
                        return EventCPRMeaning.Disabled;
                    }
                }
            }

            // Any other text, or no annotation value at all, carries no CPR meaning.
            return EventCPRMeaning.None;
        }

        /// <summary>
        /// Determines whether the event type can have cpr meaning
        /// </summary>
        /// <param name="eventType">
        /// The event type.
        /// </param>
        /// <returns>
        /// True if event can have cpr meaning, false if not
        /// </returns>
        public static bool CanHaveCPRMeaning(EventType eventType)
        {
            // This list must match the switch in GetCPRMeaning. A type added here without a case
            // there reaches the throw.
            switch (eventType)
            {
                case EventType.eSYSALIODeviceAnnotation:
                case EventType.EVENT_TYPE_DEFIB_SHOCK:
                case EventType.eIECPRAnnotationText:
                case EventType.eSYSALIOInitialRhythm:
                case EventType.EVENT_TYPE_MEDICATION_ADMIN_CPR_SHOCK:
                case EventType.eSYSALIOPwrOn:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the event CPR meaning.
        /// </summary>
        /// <param name="caseEvent">
        /// Event.
        /// </param>
        /// <returns>
        /// Event CPR meaning.
        /// </returns>
        public static EventCPRMeaning GetCPRMeaning(ICaseEventEntity caseEvent)
        {
            // This guard means the default branch below is reached only if the two lists differ.
            if (!CanHaveCPRMeaning(caseEvent.Type))
            {
                return EventCPRMeaning.None;
            }

            switch (caseEvent.Type)
            {
                case EventType.eSYSALIOPwrOn:
                    return EventCPRMeaning.PowerOn;

                case EventType.eSYSALIOInitialRhythm:
                    return EventCPRMeaning.InitialRhythm;

                case EventType.EVENT_TYPE_DEFIB_SHOCK:
                    return EventCPRMeaning.Shock;

                case EventType.eSYSALIODeviceAnnotation:
                    return GetOperatorAnnotationCPRMeaning(caseEvent);

                case EventType.EVENT_TYPE_MEDICATION_ADMIN_CPR_SHOCK:
                    return EventCPRMeaning.UserEnteredShock;

                case EventType.eIECPRAnnotationText:
                    // On this path only the annotation type value decides the meaning. The disable
                    // flag is not read.
                    return GetCPRAnnotationCPRMeaning(caseEvent);
                default:
                    throw new DataModelException(NonLocalizableStrings.UnexpectedEventType);
            }
        }

        /// <summary>
        /// Determines if the event can have its cpr meaning disabled, i.e. the cpr meaning link
        /// with this event can be disabled
        /// </summary>
        public static bool CanDisableCPRMeaning(ICaseEventEntity caseEvent)
        {
            // An event can never be disabled if its template does not declare the disable value.
            if (caseEvent.Template.Values.Contains(EventValue.Boolean0501) == false)
            {
                return false;
            }

            // Disabled also counts as not None, so a disabled event can still be toggled back.
            return GetCPRMeaning(caseEvent) != EventCPRMeaning.None;
        }

        /// <summary>
        /// Throws InvalidOperationException when CanDisableCPRMeaning is false. Otherwise it
        /// creates the disable value if absent, and passing false writes an explicit false.
        /// </summary>
        public static void DisableCPRMeaning(ICaseEventEntity caseEvent, bool disable)
        {
            if (CanDisableCPRMeaning(caseEvent) == false)
            {
                throw new InvalidOperationException(
                        string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            NonLocalizableStrings.CannotDisableCPRMeaningFormatString,
                            "CanDisableCPRMeaning"));
            }
            
            var disableValue = caseEvent.Values.GetByTypeOrCreateNew(EventValue.Boolean0501);
            disableValue.ValueBoolean = disable;
        }
    }
}
