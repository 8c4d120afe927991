using System;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels
{
    /// <summary>
    /// List entry pairing an event type with its label. ToString returns the label, which lists use
    /// for display and FindItem uses for matching.
    /// </summary>
    public class EventSubCategoryItem : ViewModelLight
    {
        private readonly EventType _eventType;
        private readonly string _label;
        private readonly string _annotationText;

        public EventSubCategoryItem(EventType eventType, string label, string annotationText)
        {
            _eventType = eventType;
            // A null label or annotation becomes an empty string, so ToString never returns null.
            _label = label ?? string.Empty;
            _annotationText = annotationText ?? string.Empty;
        }

        public string AnnotationText
        {
            get { return _annotationText; }
        }

        public EventType EventType
        {
            get { return _eventType; }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.
        /// </returns>
        public override string ToString()
        {
            return _label;
        }
    }
}
