/*
 * Describes one event category as a set of value templates plus the storages it may be kept in.
 * The constructor numbers the value templates in the order given, storing each position in that
 * template's ValueIndex. It then indexes them by EventValue and wraps them in an
 * EventValueTemplateList. Lookups go through GetValueTemplate, which turns a missing type into a
 * DataModelException instead of returning null.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Globalization;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;

#endregion Using

namespace ObroRo.CodeStatDataModel.Entities.Templates
{
    internal class EventEntityTemplate : IEventEntityTemplate
    {
        #region Constructors

        internal EventEntityTemplate(EventCategory category, AllowedStorages allowedStorages, params EventValueEntityTemplate[] values)
        {
            Category = category;
            AllowedStorages = allowedStorages;

            // Dictionary.Add throws ArgumentException if two templates share an EventValue, so
            // each value type may appear only once per event.
            var valueTemplates = new Dictionary<EventValue, IEventValueEntityTemplate>();
            int index = 0;
            foreach(var valueTemplate in values)
            {
                // The index is written into the template instance itself. For values A, B, C the
                // indexes are 0, 1, 2. If one instance is passed to two event templates, it keeps
                // the index from the later one.
                valueTemplate.ValueIndex = index++;
                valueTemplates.Add(valueTemplate.ValueType, valueTemplate);
            }

            _valuesList = new EventValueTemplateList(valueTemplates);

            // Computed once here. The values are fixed after construction, so the flag does not go
            // stale.
            HasNonProtectedValues = _valuesList.Contains(valueTemplate => !valueTemplate.IsProtected);
        }

        /// <summary>
        /// Shortcut for events that may be kept in any storage.
        /// </summary>
        internal EventEntityTemplate(EventCategory category, params EventValueEntityTemplate[] values)
            : this(category, AllowedStorages.Any, values)
        {
        }

        #endregion Constructors

        #region IEventEntityTemplate members

        public bool IsDeviceEvent
        {
            get { return Category == EventCategory.DeviceEvent; }
        }

        public bool HasNonProtectedValues { get; private set; }

        public EventCategory Category { get; private set; }

        private readonly IEventValueTemplateList _valuesList;

        public IEventValueTemplateList Values
        {
            get
            {
                return _valuesList;
            }
        }

        public IEventValueEntityTemplate GetValueTemplate(EventValue eventValueType)
        {
            var valueTemplate = _valuesList.ByType(eventValueType);
            if(valueTemplate != null)
            {
                return valueTemplate;
            }

            // Formatted with the invariant culture to match the non-localizable resource string it
            // uses.
            var errMessage = string.Format(
                CultureInfo.InvariantCulture,
                NonLocalizableStrings.EventValueTemplateWasNotFoundFormatString,
                eventValueType);

            throw new DataModelException(errMessage);
        }

        public AllowedStorages AllowedStorages { get; private set; }

        #endregion IEventEntityTemplate members
    }
}
