/*
 * Gives a read-only view over a dictionary of event templates keyed by EventType, with lookup by
 * key, access by position and filtered copies. The constructor keeps the caller's dictionary
 * without copying it, so later changes to that dictionary show through. The filter methods build a
 * fresh dictionary and wrap it in a new list, which leaves this list unchanged. Access by position
 * follows the dictionary's enumeration order, so an index only has meaning against that order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Templates
{
    internal class EventEntityTemplateList : IEventEntityTemplateList
    {
        internal EventEntityTemplateList(IDictionary<EventType, IEventEntityTemplate> values)
        {
            _values = values;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        /// <summary>
        /// Unlike ByType, a missing key surfaces whatever the underlying dictionary's indexer
        /// throws, which is KeyNotFoundException for Dictionary.
        /// </summary>
        public IEventEntityTemplate this[EventType type]
        {
            get { return _values[type]; }
        }

        public IEnumerator<KeyValuePair<EventType, IEventEntityTemplate>> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        /// <summary>
        /// Routes the list interface's non-generic enumerator to the typed enumerator of
        /// key/template pairs.
        /// </summary>
        IEnumerator IEventEntityTemplateList.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEventEntityTemplate TemplateByIndex(int index)
        {
            return PairByIndex(index).Value;
        }

        public EventType EventTypeByIndex(int index)
        {
            return PairByIndex(index).Key;
        }

        /// <summary>
        /// Filters the pairs by position, and Single enumerates the whole sequence on each call. It
        /// throws InvalidOperationException when index is negative or not below Count.
        /// </summary>
        private KeyValuePair<EventType, IEventEntityTemplate> PairByIndex(int index)
        {
            return this.Where((template, i) => i == index).Single();
        }

        public int Count
        {
            get { return _values.Count; }
        }

        public IEventEntityTemplate ByType(EventType type)
        {
            IEventEntityTemplate template;
            if (_values.TryGetValue(type, out template)) {
                return template;
            }
            // The message is built with the invariant culture, so it reads the same whatever the
            // UI language is.
            throw new DataModelException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.EventTemplateWasNotFoundFormatString, type));
        }

        public bool TryGetByType(EventType type, out IEventEntityTemplate template)
        {
            return _values.TryGetValue(type, out template);
        }

        public IEventEntityTemplateList SelectByCategory(EventCategory eventCategory)
        {
            return SelectAsNewCollection(template => template.Category == eventCategory);
        }

        public IEventEntityTemplateList SelectByStorageType(CaseStorageType storageType)
        {
            return SelectAsNewCollection(template => template.AllowedStorages.IsAllowed(storageType));
        }

        private IEventEntityTemplateList SelectAsNewCollection(System.Func<IEventEntityTemplate, bool> predicate)
        {
            // Keys come from an existing dictionary and are already unique, so ToDictionary cannot
            // meet a duplicate. The template objects are shared, not cloned.
            return new EventEntityTemplateList(
                this.Where(pair => predicate(pair.Value)).ToDictionary(pair => pair.Key, pair => pair.Value));
        }

        public bool Contains(EventType type)
        {
            return _values.ContainsKey(type);
        }

        public bool Contains(System.Func<IEventEntityTemplate, bool> criteria)
        {
            // Any stops at the first template that meets criteria, and it returns false on an
            // empty list.
            return _values.Any(pair => criteria(pair.Value));
        }

        private readonly IDictionary<EventType, IEventEntityTemplate> _values;
    }
}
