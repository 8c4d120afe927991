using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Resources;

namespace ObroRo.CodeStatDataModel.Abstract
{
    /// <summary>
    /// A collection that tracks added and removed items.
    /// </summary>
    /// <remarks>
    /// Items cannot be removed from the inner collection directly,
    /// since deleted items need to be marked as modified on save.
    /// </remarks>
    /// <typeparam name="TItem">Type of collection item.</typeparam>
    /// <typeparam name="TInnerCollection">Type of inner collection.</typeparam>
    public abstract class TrackableCollection<TItem, TInnerCollection> : ITrackableCollection<TItem>
        where TInnerCollection : class, ICollection<TItem>
    {
        #region Members

        /// <summary>
        /// The inner collection holds the live content. _addedItems and _deletedItems only record
        /// how it differs from the last save, so changing the content through InnerCollection
        /// directly skips that record.
        /// </summary>
        private readonly TInnerCollection _items;

        private readonly IEntityTreeManager _entityTreeManager;

        private readonly EntityEvent<ChangedEventArgs> _changedEvent;
        private readonly EntityEvent<ItemAddedEventArgs<TItem>> _itemAddedEvent;
        private readonly EntityEvent<ItemDeletedEventArgs<TItem>> _itemDeletedEvent;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackableCollection{TItem,TInnerCollection}"/> class.
        /// </summary>
        /// <param name="innerCollection">Collection to which collection will delegate work.</param>
        /// <param name="entityTreeManager">Entity tree manager.</param>
        protected TrackableCollection(TInnerCollection innerCollection, IEntityTreeManager entityTreeManager)
        {
            // Both arguments are checked here because no later member checks them again before
            // using them.
            if (innerCollection == null)
            {
                throw new ArgumentNullException("innerCollection");
            }
            if (entityTreeManager == null)
            {
                throw new ArgumentNullException("entityTreeManager");
            }

            _items = innerCollection;

            _entityTreeManager = entityTreeManager;

            // New collections start writable. A derived class can clear this through the protected
            // setter, and after that Add, AddRange, Delete, Erase and
            // ForceAddWithoutMarkingAsChanged throw NotSupportedException.
            IsWritable = true;

            // The three events are registered in the constructor, so the public event accessors
            // always have a registered object to delegate to.
            _changedEvent = entityTreeManager.StateController.EventManager.
                RegisterEvent<ChangedEventArgs>(this, EntityEventFilters.EliminateDuplicatesFilter);

            _itemAddedEvent = entityTreeManager.StateController.EventManager.
                RegisterEvent<ItemAddedEventArgs<TItem>>(this, EntityEventFilters.EliminateDuplicatesFilter);

            _itemDeletedEvent = entityTreeManager.StateController.EventManager.
                RegisterEvent<ItemDeletedEventArgs<TItem>>(this, EntityEventFilters.EliminateDuplicatesFilter);
        }

        #endregion

        #region Events

        /// <summary>
        /// Fires when object was changed.
        /// </summary>
        public event EventHandler<ChangedEventArgs> Changed
        {
            add { _changedEvent.AddSubscriber(value); }
            remove { _changedEvent.RemoveSubscriber(value); }
        }
        /// <summary>
        /// Subscribes without en event manager; should only be used by an event manager.
        /// </summary>
        public event EventHandler<ChangedEventArgs> ChangedDirect
        {
            // Handlers added here are plain delegates. InvokeChanged calls them synchronously,
            // before the event manager's subscribers.
            add { _changed += value; }
            remove { _changed -= value; }
        }
        private EventHandler<ChangedEventArgs> _changed;

        /// <summary>
        /// Fires when item is added to the collection.
        /// </summary>
        public event EventHandler<ItemAddedEventArgs<TItem>> ItemAdded
        {
            add { _itemAddedEvent.AddSubscriber(value); }
            remove { _itemAddedEvent.RemoveSubscriber(value); }
        }
        /// <summary>
        /// Subscribes without en event manager; should only be used by an event manager.
        /// </summary>
        public event EventHandler<ItemAddedEventArgs<TItem>> ItemAddedDirect
        {
            add { _itemAdded += value; }
            remove { _itemAdded -= value; }
        }
        private EventHandler<ItemAddedEventArgs<TItem>> _itemAdded;

        /// <summary>
        /// Fires when item is deleted from the collection.
        /// </summary>
        public event EventHandler<ItemDeletedEventArgs<TItem>> ItemDeleted
        {
            add { _itemDeletedEvent.AddSubscriber(value); }
            remove { _itemDeletedEvent.RemoveSubscriber(value); }
        }
        /// <summary>
        /// Subscribes without en event manager; should only be used by an event manager.
        /// </summary>
        public event EventHandler<ItemDeletedEventArgs<TItem>> ItemDeletedDirect
        {
            add { _itemDeleted += value; }
            remove { _itemDeleted -= value; }
        }
        private EventHandler<ItemDeletedEventArgs<TItem>> _itemDeleted;

        /// <summary>
        /// Invokes the <see cref="Changed"/> event.
        /// </summary>
        /// <param name="args">Changed event arguments.</param>
        protected void InvokeChanged(ChangedEventArgs args)
        {
            // The delegate is copied to a local first, so a handler that unsubscribes between the
            // null check and the call cannot cause a NullReferenceException.
            var changedHandler = _changed;
            if (changedHandler != null)
            {
                changedHandler(this, args);
            }

            _changedEvent.RaiseEvent(args);
        }

        /// <summary>
        /// Invokes the <see cref="ItemAdded"/> event.
        /// </summary>
        /// <param name="item">Item that was added.</param>
        protected void InvokeItemAdded(TItem item)
        {
            var itemAddedEventArgs = new ItemAddedEventArgs<TItem>(item);

            var itemAddedHandler = _itemAdded;
            if (itemAddedHandler != null)
            {
                itemAddedHandler(this, itemAddedEventArgs);
            }
            
            // If RemovePostponedEvents reports a pending deleted event for this same item, that
            // event is dropped and no added event is raised. A delete followed by an add of one
            // item therefore reaches managed subscribers as nothing, while direct subscribers
            // still see both calls.
            if (!_itemDeletedEvent.RemovePostponedEvents(new ItemDeletedEventArgs<TItem>(item)))
            {
                _itemAddedEvent.RaiseEvent(itemAddedEventArgs);
            }
        }

        /// <summary>
        /// Invokes the <see cref="ItemDeleted"/> event.
        /// </summary>
        /// <param name="item">Item that was deleted.</param>
        protected void InvokeItemDeleted(TItem item)
        {
            var itemDeletedEventArgs = new ItemDeletedEventArgs<TItem>(item);

            var itemDeletedHandler = _itemDeleted;
            if (itemDeletedHandler != null)
            {
                itemDeletedHandler(this, itemDeletedEventArgs);
            }

            // This mirrors InvokeItemAdded: an add still pending for the item cancels out against
            // this delete.
            if (!_itemAddedEvent.RemovePostponedEvents(new ItemAddedEventArgs<TItem>(item)))
            {
                _itemDeletedEvent.RaiseEvent(itemDeletedEventArgs);
            }
        }

        #endregion

        #region Protected Virtuals and Abstracts

        /// <summary>
        /// Indicates whether the object is changed since last call to <see cref="MarkAsSaved"/>.
        /// </summary>
        /// <returns>True if object is changed.</returns>
        public abstract bool IsChanged();

        /// <summary>
        /// Marks the object as saved. Object will no longer be changed after call to this method.
        /// </summary>
        public abstract void MarkAsSaved();

        /// <summary>
        /// Occurs before item is deleted from the collection.
        /// </summary>
        /// <param name="item">Deleted item.</param>
        /// <remarks>
        /// This method can be used by derived classes to perform additional actions when item is deleted.
        /// </remarks>
        protected virtual void OnItemDeleting(TItem item)
        {
        }

        /// <summary>
        /// Occurs after item has been deleted from the collection.
        /// </summary>
        /// <param name="item">Deleted item.</param>
        /// <remarks>
        /// This method can be used by derived classes to perform additional actions when item is deleted.
        /// </remarks>
        protected virtual void OnItemDeleted(TItem item)
        {
        }

        /// <summary>
        /// Occurs before item is added to the collection.
        /// </summary>
        /// <param name="item">Added item.</param>
        /// <remarks>
        /// This method can be used by derived classes to perform additional actions when item is added.
        /// </remarks>
        protected virtual void OnItemAdding(TItem item)
        {
        }

        /// <summary>
        /// Occurs after item has been added to the collection.
        /// </summary>
        /// <param name="item">Added item.</param>
        /// <remarks>
        /// This method can be used by derived classes to perform additional actions when item is added.
        /// </remarks>
        protected virtual void OnItemAdded(TItem item)
        {
        }

        /// <summary>
        /// Used to perform additional actions for internal collection when item is added.
        /// </summary>
        /// <param name="item">Item that was added.</param>
        protected virtual void OnInternalItemAdded(TItem item)
        {
        }

        /// <summary>
        /// Used to perform additional actions for internal collection when item is deleted.
        /// </summary>
        /// <param name="item">Item that was deleted.</param>
        protected virtual void OnInternalItemDeleted(TItem item)
        {
        }

        #endregion

        #region IList<TItem> like members

        /// <summary>
        /// Exposes the inner collection.
        /// </summary>
        protected TInnerCollection InnerCollection
        {
            get { return _items; }
        }

        /// <summary>
        /// Throws an exception if list is read only.
        /// </summary>
        protected void EnsureThatListIsWritable()
        {
            if (!IsWritable)
            {
                throw new NotSupportedException(NonLocalizableStrings.CollectionIsReadOnly);
            }
        }

        /// <summary>
        /// Clears lists of the added and deleted items.
        /// </summary>
        protected void ClearAddedAndDeletedItemLists()
        {
            // Only the tracking lists are cleared. The items currently in the collection stay
            // where they are.
            _addedItems.Clear();
            _deletedItems.Clear();
        }

        #endregion

        #region ITrackableCollection<TItem> members

        /// <summary>
        /// Gets the associated entity tree manager.
        /// </summary>
        public IEntityTreeManager EntityTreeManager
        {
            get { return _entityTreeManager; }
        }

        /// <summary>
        /// Gets whether this collection is configured to be writable.
        /// </summary>
        public bool IsWritable { get; protected set; }

        /// <summary>
        /// _addedItems and _deletedItems never hold the same item, because Add first takes the item
        /// out of _deletedItems and Delete first takes it out of _addedItems. For example, adding X
        /// and then deleting X before a save leaves both lists empty.
        /// </summary>
        private readonly List<TItem> _addedItems = new List<TItem>();

        /// <summary>
        /// Gets whether this collection contains any items that have been added since last call to Save().
        /// </summary>
        public bool HasAddedItems
        {
            get { return _addedItems.Count > 0; }
        }

        private readonly List<TItem> _deletedItems = new List<TItem>();

        /// <summary>
        /// Gets whether this collection contains any items that have been deleted since last call to Save().
        /// </summary>
        public bool HasDeletedItems
        {
            get { return _deletedItems.Count > 0; }
        }

        /// <summary>
        /// Returns items that have been added since last call to Save().
        /// </summary>
        public IList<TItem> AddedItems
        {
            // AsReadOnly wraps the live list rather than copying it, so a view obtained earlier
            // shows later adds and deletes.
            get { return _addedItems.AsReadOnly(); }
        }

        /// <summary>
        /// Returns items that have been deleted since last call to Save().
        /// </summary>
        public IList<TItem> DeletedItems
        {
            get { return _deletedItems.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the repository session.
        /// </summary>
        public IRepositorySession RepositorySession
        {
            get { return _entityTreeManager.RepositorySession;  }
        }

        /// <summary>
        /// Gets an enumerator that iterates through items.
        /// </summary>
        /// <returns>Enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<TItem>)_items).GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator that iterates through items.
        /// </summary>
        /// <returns>Enumerator.</returns>
        public IEnumerator<TItem> GetEnumerator()
        {
            return ((IEnumerable<TItem>)_items).GetEnumerator();
        }

        /// <summary>
        /// Deletes a specified item from the collection. Item will be actually removed from repository on next call to Save().
        /// </summary>
        /// <param name="item">Item to remove.</param>
        public virtual void Delete(TItem item)
        {
            EnsureThatListIsWritable();

            // OnItemDeleting runs even when the item is not in the collection, because the removal
            // result is only checked afterwards.
            OnItemDeleting(item);

            // Deleting an item that is not present changes nothing else: no tracking entry, no
            // hooks after this point and no events.
            if (_items.Remove(item))
            {
                OnInternalItemDeleted(item);

                // An item added since the last save is simply forgotten. Only an item that was
                // already present at the last save is queued in _deletedItems.
                if (!_addedItems.Remove(item))
                {
                    _deletedItems.Add(item);
                }

                OnItemDeleted(item);
                InvokeItemDeleted(item);

                InvokeChanged(ChangedEventArgs.Empty);
            }
        }

        /// <summary>
        /// Deletes specified items from the collection. Items will be actually removed from repository on next call to Save().
        /// </summary>
        /// <param name="selector">Filter by which the items to be deleted should be identified.</param>
        public void Erase(Func<TItem, bool> selector)
        {
            EnsureThatListIsWritable();

            // The matches are copied into an array before any Delete call, because Delete removes
            // from _items and enumerating _items while removing would throw.
            var entitiesToErase = _items.Where(selector).ToArray();
            foreach (var entity in entitiesToErase)
            {
                Delete(entity);
            }
        }

        /// <summary>
        /// Gets count of items in collection.
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Adds an item to the collection. Item will be actually saved to repository on next call to Save().
        /// If item with same id already exists in collection, addition is ignored, and item in collection is returned.
        /// </summary>
        /// <param name="item">Item to add.</param>
        public virtual TItem Add(TItem item)
        {
            EnsureThatListIsWritable();

            // A duplicate add returns at once, without calling any hooks, tracking the item or
            // raising events.
            if (_items.Contains(item))
            {
                return item;
            }

            OnItemAdding(item);

            _items.Add(item);
            OnInternalItemAdded(item);

            // Re-adding an item whose deletion has not been saved cancels that deletion. The item
            // is not recorded as added.
            if (!_deletedItems.Remove(item))
            {
                _addedItems.Add(item);
            }

            OnItemAdded(item);
            InvokeItemAdded(item);

            InvokeChanged(ChangedEventArgs.Empty);

            return item;
        }

        /// <summary>
        /// Adds specified items to the collection. Items will be actually saved to repository on next call to Save().
        /// If item with same id already exists in collection, addition is ignored, and item in collection is used.
        /// </summary>
        /// <param name="items">Items to add.</param>
        public void AddRange(IEnumerable<TItem> items)
        {
            EnsureThatListIsWritable();

            // Writability is checked once before the loop, so a read-only collection adds nothing.
            // Each item goes through Add separately, with its own duplicate check and events.
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Adds an item to the collection. This method is intended for special requests and
        /// does not invoke changed event, does not mark entity tree session as changed,
        /// does not add item to added items list and does not invoke item added event.
        /// </summary>
        /// <param name="item">Item that should be added.</param>
        protected void ForceAddWithoutMarkingAsChanged(TItem item)
        {
            // There is no Contains check here, so whether a duplicate is accepted depends only on
            // the inner collection.
            EnsureThatListIsWritable();

            OnItemAdding(item);

            _items.Add(item);
            OnInternalItemAdded(item);

            OnItemAdded(item);
            // ItemAdded is still raised, and it still cancels any pending deleted event for the
            // same item.
            InvokeItemAdded(item);
        }

        /// <summary>
        /// Indicates whether collection contains an item with given id.
        /// </summary>
        /// <param name="item">Entity for which to check whether it exists in collection.</param>
        /// <returns>True if item with given id exists in collection.</returns>
        public bool Contains(TItem item)
        {
            return _items.Contains(item);
        }

        #endregion
    }
}
