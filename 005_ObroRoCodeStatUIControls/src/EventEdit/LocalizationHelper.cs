/*
 * Two helpers that turn event enumerations into display text for the event editor.
 */
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates;
using ObroRo.Common.Presentation.Core;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.EventEdit
{
    public static class LocalizationHelper
    {
        public static EnumLocalizer<EventCategory> CreateLocalizer(EventCategory eventCategory)
        {
            return new EnumLocalizer<EventCategory>(eventCategory, eventCategory.ToLocalizedString());
        }

        /// <summary>
        /// Fills each placeholder {0} to {4} of the label template with an empty string, leaving
        /// only its fixed text; a template using an index above 4 makes string.Format throw.
        /// </summary>
        public static string GetEventTypeName(this CaseStorageType storageType, EventType eventType)
        {
            return string.Format(
                EntityTemplates.GetEventLabelTemplate(storageType, eventType),
                new object[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty });
        }
    }
}
