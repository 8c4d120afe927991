/*
 * Wraps a KeyedList inside a TrackableCollection and adds lookup by key, where each item's key
 * comes from the supplied extractor. Every keyed member passes straight through to the inner
 * KeyedList.
 */
using System;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CSS.ToolBox.Collections;

namespace ObroRo.CodeStatDataModel.Abstract
{
    public abstract class TrackableKeyedList<TKey, TItem> : TrackableCollection<TItem, KeyedList<TKey, TItem>>
    {
        protected TrackableKeyedList(IEntityTreeManager entityTreeManager, Func<TItem, TKey> keyExtractor)
            : this(entityTreeManager, keyExtractor, null)
        {
        }

        protected TrackableKeyedList(IEntityTreeManager entityTreeManager, Func<TItem, TKey> keyExtractor, IEqualityComparer<TKey> keyEqualityComparer)
            : base(new KeyedList<TKey, TItem>(keyExtractor, keyEqualityComparer), entityTreeManager)
        {
        }

        public TItem this[TKey key]
        {
            get { return InnerCollection[key]; }
        }

        public bool ContainsKey(TKey key)
        {
            return InnerCollection.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TItem value)
        {
            return InnerCollection.TryGetValue(key, out value);
        }

        /// <summary>
        /// Goes straight to the inner KeyedList rather than through the trackable wrapper's add and
        /// delete path, so it only changes the key under which the item is stored.
        /// </summary>
        public void UpdateItemKey(TKey oldKey, TKey newKey, TItem item)
        {
            InnerCollection.UpdateItemKey(oldKey, newKey, item);
        }
    }
}
