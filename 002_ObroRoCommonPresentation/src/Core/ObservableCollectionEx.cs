namespace ObroRo.CSS.ToolBox.Collections
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Observable collection that adds and removes several items at once and reports, through
    /// CollectionReset, the items that a Clear or a Replace took away and the ones it put in.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Raised after the Reset notification of a Clear or a Replace, with the new items and the
        /// old ones.
        /// </summary>
        public event EventHandler<CollectionResetEventArgs> CollectionReset;

        private void InvokeCollectionReset(IList<T> newItems, IList<T> oldItems)
        {
            var handler = CollectionReset;
            if (handler != null)
            {
                handler(this, new CollectionResetEventArgs(newItems.ToArray(), oldItems.ToArray()));
            }
        }

        /// <summary>
        /// Adds the items one by one, so each raises its own Add notification.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToArray())
            {
                Add(item);
            }
        }

        /// <summary>
        /// Removes the items one by one; items not in the collection are skipped.
        /// </summary>
        public void RemoveRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToArray())
            {
                Remove(item);
            }
        }

        /// <summary>
        /// Replaces the whole content with the given items, raising one Reset notification and
        /// then CollectionReset.
        /// </summary>
        public void Replace(IEnumerable<T> items)
        {
            CheckReentrancy();

            // The new items are copied first, so the collection itself may be passed.
            var newItems = items.ToArray();
            var oldItems = Items.ToArray();

            Items.Clear();
            foreach (var item in newItems)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            InvokeCollectionReset(newItems, oldItems);
        }

        /// <inheritdoc/>
        protected override void ClearItems()
        {
            // The Reset notification carries no items, so the removed ones go out with
            // CollectionReset.
            var oldItems = Items.ToArray();
            base.ClearItems();
            InvokeCollectionReset(new T[0], oldItems);
        }
    }
}
