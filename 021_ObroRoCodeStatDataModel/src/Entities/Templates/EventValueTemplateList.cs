/*
 * Gives read-only access to event value templates keyed by EventValue, using the dictionary passed
 * in without copying it. Enumeration yields the dictionary's values in its own order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Templates
{
	internal class EventValueTemplateList : IEventValueTemplateList 		
	{
		private readonly IDictionary<EventValue, IEventValueEntityTemplate> _values;

		internal EventValueTemplateList( IDictionary<EventValue, IEventValueEntityTemplate> values )
		{
            _values = values;
		}

        /// <summary>
        /// Yields the templates, as the generic enumerator below does.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
			return GetEnumerator();
        }

		public IEventValueEntityTemplate this[EventValue valueType]
		{
            // A missing key makes the dictionary throw KeyNotFoundException here, whereas ByType
            // returns null for the same key.
            get { return _values[valueType]; }
		}

		public IEnumerator<IEventValueEntityTemplate> GetEnumerator()
		{
			return _values.Values.GetEnumerator();
		}

		IEnumerator IEventValueTemplateList.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEventValueEntityTemplate ByIndex( int index )
		{
			// This scans every template by its ValueIndex. It returns null if none matches and
			// throws InvalidOperationException if two templates share the index.
			return this.SingleOrDefault( valueTemplate => valueTemplate.ValueIndex == index );
		}

		public int Count
		{
			get { return _values.Count; }
		}

		public IEventValueEntityTemplate ByType( EventValue type )
		{
            IEventValueEntityTemplate template;
            _values.TryGetValue( type, out template );
		    return template;
		}

        public  bool Contains( EventValue valueType )
        {
            return _values.ContainsKey( valueType );
        }

        public bool Contains( System.Func<IEventValueEntityTemplate, bool> criteria )
	    {
            // The criteria is called on each template in turn and stops at the first one that
            // returns true.
            return _values.Any( pair => criteria( pair.Value ) );
	    }
	}
}
