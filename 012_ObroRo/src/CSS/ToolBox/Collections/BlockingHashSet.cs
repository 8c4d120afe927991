/*
 * Wraps a HashSet behind one private lock so it can back a producer-consumer collection; adding an
 * item that is already present leaves a single copy. Every read and write takes the same lock.
 * Enumeration and copying work on a snapshot list taken under that lock, so callers iterate
 * without holding it and later changes don't reach them.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ObroRo.CSS.ToolBox.Collections
{
    public class BlockingHashSet<TItem> : IProducerConsumerCollection<TItem>
    {
        private readonly HashSet<TItem> _items;
        private readonly object _syncRoot = new object();

        public BlockingHashSet()
        {
            _items = new HashSet<TItem>();
        }

        public BlockingHashSet(IEqualityComparer<TItem> equalityComparer)
        {
            _items = new HashSet<TItem>(equalityComparer);
        }

        IEnumerator<TItem> System.Collections.Generic.IEnumerable<TItem>.GetEnumerator()
        {
            lock (_syncRoot)
            {
                //  We return a copy of the collection to stop the iteration while locked.
                return _items.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<TItem>)this).GetEnumerator();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            lock (_syncRoot)
            {
                ((ICollection)_items.ToList()).CopyTo(array, index);
            }
        }

        public int Count
        {
            get
            {
                lock (_syncRoot)
                {
                    return _items.Count;
                }
            }
        }

        object ICollection.SyncRoot
        {
            // No external lock object is exposed; all locking stays inside this class.
            get { throw new NotSupportedException(); }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Routes through the ICollection copy, which takes the lock and copies a snapshot.
        /// </summary>
        void IProducerConsumerCollection<TItem>.CopyTo(TItem[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }

        public bool TryAdd(TItem item)
        {
            lock (_syncRoot)
            {
                // Returns true even when the item was already present and nothing was added, so a
                // producer never sees a failed add.
                _items.Add(item);
                return true;
            }
        }

        public bool TryTake(out TItem item)
        {
            lock (_syncRoot)
            {
                if (_items.Count > 0)
                {
                    // Takes whichever element the set enumerates first. HashSet gives no ordering,
                    // so items are not taken in the order they were added.
                    item = _items.First();
                    _items.Remove(item);
                    return true;
                }

                item = default(TItem);
                return false;
            }
        }

        TItem[] IProducerConsumerCollection<TItem>.ToArray()
        {
            lock (_syncRoot)
            {
                return _items.ToArray();
            }
        }
    }
}
