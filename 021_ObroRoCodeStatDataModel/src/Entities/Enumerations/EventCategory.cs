/*
 * Categories an event can belong to, visible to COM. The Localizable attribute ties display text
 * to EventCategoryLocalizer.
 */
using System.Runtime.InteropServices;

using ObroRo.CSS.ToolBox.Localization;


namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("C2BCDBE8-8BB0-488B-9468-8ECD9F84CC26")]
    [ComVisible(true)]
    [Localizable(typeof(EventCategoryLocalizer))]
    public enum EventCategory
    {
        /// <summary>
        /// Unspecified has no localized label, so ToLocalizedString throws for it.
        /// </summary>
        Unspecified = 0,
        DeviceEvent = 1,
        UserAnnotation = 2,
        Symptom = 3,
        Procedure = 4,
        Medication = 5,
        Assessment = 6,
        Outcome = 7,
        CPRAnnotation = 8,
        Transport = 9
    }
}
