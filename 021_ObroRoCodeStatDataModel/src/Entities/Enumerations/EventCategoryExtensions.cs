/*
 * Supplies display text for EventCategory values. EventCategoryLocalizer, the Localizer named by
 * the enum's Localizable attribute, forwards to the ToLocalizedString extension, which maps each
 * category to a string in LocalizableEventRelatedStrings. Both paths therefore give the same text
 * and throw for the same values.
 */
using ObroRo.CSS.ToolBox.Localization;
using ObroRo.CodeStatDataModel.Resources;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public sealed class EventCategoryLocalizer : Localizer<EventCategory>
    {
        /// <summary>
        /// Converts the Enum instance to its localized equivalent
        /// </summary>
        /// <param name="value">value to localize to a string</param>
        /// <returns>localized string</returns>
        public override string ToLocalizedString(EventCategory value)
        {
            // The call is qualified with the class name so it reaches the extension method. An
            // unqualified ToLocalizedString(value) inside this override would bind to the override
            // itself and recurse.
            return EventCategoryExtensions.ToLocalizedString(value);
        }
    }

    public static class EventCategoryExtensions
    {
        /// <summary>
        /// Converts the category to its localized string representation 
        /// </summary>
        public static string ToLocalizedString(this EventCategory category)
        {
            switch (category)
            {
                case EventCategory.DeviceEvent:
                    return LocalizableEventRelatedStrings.EventCategoryLabelDeviceEvent;

                case EventCategory.UserAnnotation:
                    return LocalizableEventRelatedStrings.EventCategoryLabelUserAnnotation;

                case EventCategory.Symptom:
                    return LocalizableEventRelatedStrings.EventCategoryLabelSymptom;

                case EventCategory.Procedure:
                    return LocalizableEventRelatedStrings.EventCategoryLabelProcedure;

                case EventCategory.Medication:
                    return LocalizableEventRelatedStrings.EventCategoryLabelMedication;

                case EventCategory.Assessment:
                    return LocalizableEventRelatedStrings.EventCategoryLabelAssessment;
                
                case EventCategory.Outcome:
                    return LocalizableEventRelatedStrings.EventCategoryLabelOutcome;

                case EventCategory.CPRAnnotation:
                    return LocalizableEventRelatedStrings.EventCategoryLabelCPRAnnotation;

                case EventCategory.Transport:
                    return LocalizableEventRelatedStrings.EventCategoryLabelTransport;
                
                // Unspecified (0) has no case and lands here, as does any number cast to
                // EventCategory outside 1 to 9. Callers must filter those out before asking for a
                // label.
                default:
                    throw new System.ArgumentOutOfRangeException("category");
            }
        }
    }
}
