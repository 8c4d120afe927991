/*
 * Exposes a list for indexing, counting and enumeration without offering any way to change it. The
 * constructor keeps the given list by reference rather than copying it, so later changes made
 * through that list show through.
 */
using System.Collections;
using System.Collections.Generic;

namespace ObroRo.CodeStatDataModel.Abstract
{
    public abstract class ReadOnlyList<TItem> : IEnumerable<TItem>
    {
        private readonly List<TItem> _items;

        /// <summary>
        /// The list is stored as given; a null list is not rejected here, and only fails when first
        /// used.
        /// </summary>
        protected ReadOnlyList(List<TItem> items)
        {
            _items = items;
        }

        public TItem this[int index]
        {
            get { return _items[index]; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
