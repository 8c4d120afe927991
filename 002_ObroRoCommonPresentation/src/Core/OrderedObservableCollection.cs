namespace ObroRo.Common.Presentation.Core
{
    using ObroRo.CSS.ToolBox.Collections;
    using ObroRo.CSS.ToolBox.ReferenceCounting;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Keeps its items ordered by the selected key. It re-sorts after every insert and whenever a
    /// watched property of an item changes. Items must raise PropertyChanged.
    /// </summary>
    public class OrderedObservableCollection<TItem, TKey> : ObservableCollectionEx<TItem>
        where TItem : class, INotifyPropertyChanged
        where TKey : IComparable
    {
        private readonly Func<TItem, TKey> _keySelector;
        private readonly IComparer<TKey> _comparer;
        private readonly string[] _propertiesToWatch;
        /// <summary>
        /// Records that a sort was asked for while sorting was suppressed, so it can be done once
        /// the suppression ends.
        /// </summary>
        private volatile bool _needsSorting;

        private readonly LockCounter _suppressSortingCounter;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderedObservableCollection{TItem,TKey}"/> class.
        /// </summary>
        /// <param name="keySelector">
        /// Function to extract the key from the item that will be used to order the collection.
        /// </param>
        /// <param name="propertyToWatch">
        /// Name of the property that will be watched for changes and
        /// will cause the collection to be re-ordered when changed.
        /// </param>
        public OrderedObservableCollection(Func<TItem, TKey> keySelector, string propertyToWatch)
            : this(keySelector, new[] { propertyToWatch }) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderedObservableCollection{TItem,TKey}"/> class.
        /// </summary>
        /// <param name="keySelector">
        /// Function to extract the key from the item that will be used to order the collection.
        /// </param>
        /// <param name="propertiesToWatch">
        /// Name of the properties that will be watched for changes and
        /// will cause the collection to be re-ordered when changed.
        /// </param>
        public OrderedObservableCollection(Func<TItem, TKey> keySelector, IEnumerable<string> propertiesToWatch)
            : this(keySelector, null, propertiesToWatch) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderedObservableCollection{TItem,TKey}"/> class.
        /// </summary>
        /// <param name="keySelector">
        /// Function to extract the key from the item that will be used to order the collection.
        /// </param>
        /// <param name="comparer">
        /// The comparer to use when ordering items based on the key.
        /// </param>
        /// <param name="propertyToWatch">
        /// Name of the property that will be watched for changes and
        /// will cause the collection to be re-ordered when changed.
        /// </param>
        public OrderedObservableCollection(Func<TItem, TKey> keySelector, IComparer<TKey> comparer, string propertyToWatch)
            : this(keySelector, comparer, new[] { propertyToWatch }) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderedObservableCollection{TItem,TKey}"/> class.
        /// </summary>
        /// <param name="keySelector">
        /// Function to extract the key from the item that will be used to order the collection.
        /// </param>
        /// <param name="comparer">
        /// The comparer to use when ordering items based on the key.
        /// </param>
        /// <param name="propertiesToWatch">
        /// Name of the properties that will be watched for changes and
        /// will cause the collection to be re-ordered when changed.
        /// </param>
        public OrderedObservableCollection(Func<TItem, TKey> keySelector, IComparer<TKey> comparer, IEnumerable<string> propertiesToWatch)
        {
            // The comparer may be null, in which case the key's default ordering is used. An empty
            // property list means only inserts cause a sort.
            if (keySelector == null)
            {
                throw new ArgumentNullException("keySelector");
            }

            if (propertiesToWatch == null)
            {
                throw new ArgumentNullException("propertiesToWatch");
            }

            _keySelector = keySelector;
            _comparer = comparer;
            // The names are copied to an array, so later changes to the caller's sequence have no
            // effect here.
            _propertiesToWatch = propertiesToWatch.ToArray();
            _suppressSortingCounter = new LockCounter();
            _suppressSortingCounter.IsLockedChanged += SuppressSortingCounter_OnIsLockedChanged;
        }

        private void SuppressSortingCounter_OnIsLockedChanged(object sender, ObroRo.CSS.ToolBox.Events.PropertyChangedEventArgs<bool> e)
        {
            // When the last suppression ends and a sort was missed, one sort is done now.
            if (e.NewValue == false &&
                _needsSorting)
            {
                Sort();
            }
        }

        /// <inheritdoc/>
        protected override void InsertItem(int index, TItem item)
        {
            // The index given by the caller is only where the item lands at first. The Sort call
            // after it may move the item.
            item.PropertyChanged += Item_OnPropertyChanged;
            base.InsertItem(index, item);
            Sort();
        }

        /// <inheritdoc/>
        protected override void RemoveItem(int index)
        {
            // This unsubscribes while this[index] still refers to the item. Removing an item never
            // needs a re-sort.
            this[index].PropertyChanged -= Item_OnPropertyChanged;
            base.RemoveItem(index);
        }

        /// <inheritdoc/>
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.PropertyChanged -= Item_OnPropertyChanged;
            }

            base.ClearItems();
        }

        /// <inheritdoc/>
        protected override void SetItem(int index, TItem item)
        {
            this[index].PropertyChanged -= Item_OnPropertyChanged;
            item.PropertyChanged += Item_OnPropertyChanged;
            base.SetItem(index, item);
        }

        private void Item_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null property name does not match a listed name, so it does not cause a sort.
            if (_propertiesToWatch.Contains(e.PropertyName, StringComparer.InvariantCulture))
            {
                Sort();
            }
        }

        private void Sort()
        {
            if (_suppressSortingCounter.IsLocked)
            {
                _needsSorting = true;
                return;
            }

            // OrderBy is stable, so items with equal keys keep their current relative order.
            var sortedItems = _comparer == null
                ? this.OrderBy(_keySelector).ToArray()
                : this.OrderBy(_keySelector, _comparer).ToArray();

            // Replace is called only when the order actually differs, so no change notification is
            // raised for an unchanged order.
            if (!this.SequenceEqual(sortedItems))
            {
                Replace(sortedItems);
            }

            _needsSorting = false;
        }

        /// <summary>
        /// Dispose the returned object to end the suppression. For example, adding 100 items inside
        /// a using block gives one sort at the end instead of 100.
        /// </summary>
        public IDisposable SuppressSorting()
        {
            return _suppressSortingCounter.Lock();
        }
    }
}
