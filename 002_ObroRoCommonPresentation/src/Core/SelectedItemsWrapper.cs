/*
 * Presents a ListBox's selection as a writable, observable IList. Reads go straight to the
 * ListBox's SelectedItems, and so do writes, except in single selection mode, where Add, Insert,
 * Remove and Clear set or clear SelectedItem instead. Each SelectionChanged raised by the ListBox
 * itself becomes a Remove notification for the items taken out and an Add notification for the
 * items put in. Dispose unhooks SelectionChanged, after which no notifications are raised.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Controls;

namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    /// The selected items of a ListBox as an observable list. With SelectionMode.Single, adding an
    /// item selects it in place of the current one, since SelectedItems can't be changed then.
    /// Dispose stops the change notifications.
    /// </summary>
    public sealed class SelectedItemsWrapper : IList, INotifyCollectionChanged, IDisposable
    {
        /// <summary>
        /// The wrapped ListBox; the wrapper holds no items of its own.
        /// </summary>
        private readonly ListBox _owner;

        public SelectedItemsWrapper(ListBox owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            _owner = owner;
            _owner.SelectionChanged += Owner_OnSelectionChanged;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void Owner_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles: selectors inside the items raise it too.
            if (!ReferenceEquals(e.OriginalSource, _owner))
            {
                return;
            }

            var handler = CollectionChanged;
            // No notification is built when no one listens.
            if (handler == null)
            {
                return;
            }

            // Removals go out before additions: changing the selection from A to B raises
            // Remove(A) and then Add(B), so a follower list drops A before B comes in.
            if (e.RemovedItems.Count > 0)
            {
                handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, e.RemovedItems));
            }

            if (e.AddedItems.Count > 0)
            {
                handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, e.AddedItems));
            }
        }

        private bool IsSingleSelection
        {
            get { return _owner.SelectionMode == SelectionMode.Single; }
        }

        /// <summary>
        /// In single mode the one selected item stands at index 0, so 0 is returned; setting
        /// SelectedItem replaces any earlier selection.
        /// </summary>
        public int Add(object value)
        {
            if (IsSingleSelection)
            {
                _owner.SelectedItem = value;
                return 0;
            }

            return _owner.SelectedItems.Add(value);
        }

        public void Clear()
        {
            if (IsSingleSelection)
            {
                _owner.SelectedItem = null;
                return;
            }

            _owner.SelectedItems.Clear();
        }

        /// <summary>
        /// In single mode only the item now selected is cleared; any other value is ignored.
        /// </summary>
        public void Remove(object value)
        {
            if (IsSingleSelection)
            {
                if (Equals(_owner.SelectedItem, value))
                {
                    _owner.SelectedItem = null;
                }
                return;
            }

            _owner.SelectedItems.Remove(value);
        }

        /// <summary>
        /// Reads ignore the mode, since SelectedItems also holds the single selected item.
        /// </summary>
        public bool Contains(object value)
        {
            return _owner.SelectedItems.Contains(value);
        }

        public int IndexOf(object value)
        {
            return _owner.SelectedItems.IndexOf(value);
        }

        /// <summary>
        /// Single mode ignores the index and just selects the value.
        /// </summary>
        public void Insert(int index, object value)
        {
            if (IsSingleSelection)
            {
                _owner.SelectedItem = value;
                return;
            }

            _owner.SelectedItems.Insert(index, value);
        }

        /// <summary>
        /// Looks the item up and goes through Remove, so the single mode rules hold here too.
        /// </summary>
        public void RemoveAt(int index)
        {
            Remove(_owner.SelectedItems[index]);
        }

        public object this[int index]
        {
            get { return _owner.SelectedItems[index]; }
            set { throw new NotSupportedException(); }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public int Count
        {
            get { return _owner.SelectedItems.Count; }
        }

        public object SyncRoot
        {
            get { return _owner.SelectedItems.SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public void CopyTo(Array array, int index)
        {
            _owner.SelectedItems.CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return _owner.SelectedItems.GetEnumerator();
        }

        /// <summary>
        /// After Dispose the wrapper still reads and writes the selection but raises no
        /// CollectionChanged.
        /// </summary>
        public void Dispose()
        {
            _owner.SelectionChanged -= Owner_OnSelectionChanged;
        }
    }
}
