/*
 * Base for entities that track unsaved edits, raise change events and own a lazily created value
 * cache. Property setters in subclasses go through the Change* helpers, which compare the old and
 * new values and, on a real change, call MarkAsDirty. MarkAsDirty sets the primary dirty flag,
 * bumps InternalRevision so cache blocks recompute on their next read, and raises Changed.
 * Persistent cache entries feed a second dirty flag, so IsEntityDirty refreshes them before
 * answering and ResetDirtyFlag refreshes them before clearing both flags. Every operation that
 * calls EnsureNotDisposed throws once the entity is disposed.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.CodeStatDataModel.Abstract
{
    [Guid("BCF20321-05EA-4539-A2B7-544DC7A63242")]
    [ProgId("RS10v1CsDataModel.WritableEntity")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (IWritableEntity))]
    public abstract class WritableEntity : Entity, IWritableEntity
    {
        /// <summary>
        /// Supplies the repository session, the event manager used for Changed, and the
        /// initialization notification that triggers the first persistent cache refresh.
        /// </summary>
        private readonly IEntityTreeManager _entityTreeManager;
        private CacheManager _cacheManager;
        /// <summary>
        /// Set by MarkAsDirty for direct field changes, while _isPersistedCacheDirty is set
        /// separately when a persistent cache value changes; IsEntityDirty ORs the two.
        /// </summary>
        private bool _arePrimaryFieldsDirty;
        private bool _isPersistedCacheDirty;

        /// <summary>
        /// The base call reads entityTreeManager.RepositorySession. Changed is registered with the
        /// duplicate-eliminating filter, so several MarkAsDirty calls made while events are
        /// suspended reach Changed subscribers as one occurrence, since all ChangedEventArgs
        /// compare equal.
        /// </summary>
        protected WritableEntity(IEntityTreeManager entityTreeManager) : base(entityTreeManager.RepositorySession)
        {
            _entityTreeManager = entityTreeManager;
            _changedEvent = _entityTreeManager.StateController.EventManager.RegisterEvent<ChangedEventArgs>(
                this, EntityEventFilters.EliminateDuplicatesFilter);

            _entityTreeManager.IsInitializationAllowedChanging += EntityTreeManager_OnIsInitializationAllowedChanging;
        }

        private void EntityTreeManager_OnIsInitializationAllowedChanging(
            object sender, PropertyChangingNonCancelableEventArgs<bool> e)
        {
            // Acts only on the transition from true to false. Reading Cache here creates the cache
            // manager if none exists yet.
            if (e.NewValue == false && e.NewValue != e.OldValue)
            {
                // Initialization of this Entity has just finished -- it is time to populate all cache items that are
                // flagged as 'persistent'
                Cache.RefreshPersistentValues();
            }
        }

        #region Events

        private readonly EntityEvent<ChangedEventArgs> _changedEvent;

        public event EventHandler<ChangedEventArgs> Changed
        {
            add { _changedEvent.AddSubscriber(value); }
            remove { _changedEvent.RemoveSubscriber(value); }
        }

        /// <summary>
        /// ChangedDirect handlers bypass the event manager: they run synchronously inside
        /// InvokeChanged even while events are suspended.
        /// </summary>
        public event EventHandler<ChangedEventArgs> ChangedDirect
        {
            add
            {
                EventHandler<ChangedEventArgs> initialValue, computedValue;
                // Lock-free add: the combined delegate is built from a snapshot, and the loop
                // retries if another thread replaced the field in between, so concurrent
                // subscriptions are not lost.
                do
                {
                    initialValue = ChangedDirectEventHandlers;
                    computedValue = (EventHandler<ChangedEventArgs>) Delegate.Combine(initialValue, value);
                } while (System.Threading.Interlocked.CompareExchange(
                    ref ChangedDirectEventHandlers, computedValue, initialValue) != initialValue);
            }
            remove
            {
                EventHandler<ChangedEventArgs> initialValue, computedValue;
                // Same compare-and-swap retry as add, using Delegate.Remove.
                do
                {
                    initialValue = ChangedDirectEventHandlers;
                    computedValue = (EventHandler<ChangedEventArgs>) Delegate.Remove(initialValue, value);
                } while (System.Threading.Interlocked.CompareExchange(
                    ref ChangedDirectEventHandlers, computedValue, initialValue) != initialValue);
            }
        }

        private EventHandler<ChangedEventArgs> ChangedDirectEventHandlers;

        protected void InvokeChanged(ChangedEventArgs args)
        {
            // Copied to a local so a concurrent unsubscribe cannot null the field between the
            // check and the call. Direct handlers run before the managed event, which may be
            // postponed.
            EventHandler<ChangedEventArgs> changedDirectEventHandler = ChangedDirectEventHandlers;
            if (changedDirectEventHandler != null)
            {
                changedDirectEventHandler(this, args);
            }

            _changedEvent.RaiseEvent(args);
        }

        #endregion

        #region Cache Handling

        protected CacheManager Cache
        {
            // Created on first access. Paths that only read _cacheManager, such as IsEntityDirty
            // and ResetDirtyFlag, treat a cache that was never created as holding no persistent
            // values.
            get { return _cacheManager ?? (_cacheManager = new CacheManager(this)); }
        }

        # endregion

        protected void UpdateInternalRevision()
        {
            EnsureNotDisposed();

            // For example, revision 4 becomes 5, and any cache block still holding 4 sees a
            // mismatch on its next read.
            long newInternalRevision = InternalRevision + 1;
            InternalRevision = newInternalRevision;
        }

        protected void ResetDirtyFlag()
        {
            EnsureNotDisposed();

            // Refreshing first lets persistent values recompute against the current revision. Any
            // dirty marking that produces is then cleared along with the other flag, so a save
            // leaves the entity clean.
            if (_cacheManager != null)
            {
                _cacheManager.RefreshPersistentValues();
            }
            _arePrimaryFieldsDirty = false;
            _isPersistedCacheDirty = false;
        }

        public IEntityTreeManager EntityTreeManager
        {
            get { return _entityTreeManager; }
        }

        #region IWritableEntity Members

        public long InternalRevision { get; private set; }

        public virtual bool IsChanged()
        {
            EnsureNotDisposed();

            return IsEntityDirty();
        }

        public virtual void MarkAsSaved()
        {
            EnsureNotDisposed();

            ResetDirtyFlag();
        }

        /// <summary>
        /// When ignorePersistentCache is false and a cache exists, persistent blocks are refreshed
        /// first. That refresh can set _isPersistedCacheDirty when a recomputed value differs from
        /// the stored one.
        /// </summary>
        public bool IsEntityDirty(bool ignorePersistentCache = false)
        {
            EnsureNotDisposed();

            if (!ignorePersistentCache && _cacheManager != null)
            {
                _cacheManager.RefreshPersistentValues();
                return _arePrimaryFieldsDirty || _isPersistedCacheDirty;
            }

            return _arePrimaryFieldsDirty;
        }

        public void MarkAsDirty()
        {
            EnsureNotDisposed();

            _arePrimaryFieldsDirty = true;
            UpdateInternalRevision();
            // Every call raises Changed, even if the entity was already dirty.
            InvokeChanged(ChangedEventArgs.Empty);
        }

        public void MarkPersistentCacheAsDirty()
        {
            EnsureNotDisposed();

            _isPersistedCacheDirty = true;
        }

        #endregion

        #region Properties handling

        protected void ChangeReferencingId(ref ReferencingEntityId field, ReferencingEntityId newValue)
        {
            EnsureNotDisposed();

            // Ids compare by runtime value only; equal ids leave the entity untouched and raise
            // nothing.
            if (newValue == field)
            {
                return;
            }

            field = newValue;
            MarkAsDirty();
        }

        /// <summary>
        /// Unlike the other helpers, this does not mark the entity dirty. It only reports the old
        /// and new id for the given scope to the state controller, and it does so even when they
        /// are equal.
        /// </summary>
        protected void ChangeId(EntityIdScopeId entityIdScopeId, ref EntityId field, EntityId newValue)
        {
            EnsureNotDisposed();

            EntityId oldValue = field;
            field = newValue;
            _entityTreeManager.StateController.OnEntityIdChanged(entityIdScopeId, oldValue, field);
        }

        protected void ChangePersistentId(EntityIdScopeId entityIdScopeId, ref EntityId field, int newValue)
        {
            // Keeps the runtime part of the current id and replaces only the persistent number.
            ChangeId(entityIdScopeId, ref field, new EntityId(newValue, field.Runtime));
        }

        protected void GenerateNewId(EntityIdScopeId entityIdScopeId, ref EntityId field)
        {
            // The freshly generated id goes through ChangeId, so the state controller is notified
            // of the swap.
            ChangeId(entityIdScopeId, ref field, EntityId.GenerateNew());
        }

        protected void ChangePrimaryProperty(ref String field, String newValue)
        {
            EnsureNotDisposed();

            // Null becomes empty and surrounding whitespace is trimmed before comparing, so
            // setting "  a " on a field holding "a" changes nothing and raises nothing.
            newValue = newValue == null ? String.Empty : newValue.Trim();

            if (newValue == field)
            {
                return;
            }

            field = newValue;
            MarkAsDirty();
        }

        protected void ChangePrimaryProperty(ref Object field, String newValue)
        {
            EnsureNotDisposed();

            newValue = newValue == null ? String.Empty : newValue.Trim();

            // The field must hold a string or null; any other boxed content makes this cast throw
            // InvalidCastException.
            if (newValue == (String) field)
            {
                return;
            }

            field = newValue;
            MarkAsDirty();
        }

        protected void ChangePrimaryProperty<T>(ref T field, T newValue) where T : struct
        {
            EnsureNotDisposed();

            // Change detection follows the struct type's own Equals.
            if (newValue.Equals(field))
            {
                return;
            }

            field = newValue;
            MarkAsDirty();
        }

        protected void ChangeNullablePrimaryProperty<T>(ref T? field, T? newValue) where T : struct
        {
            EnsureNotDisposed();

            // Two nulls, or two values equal by Equals, count as unchanged; null against a value
            // always counts as a change.
            if ((field.HasValue && newValue.HasValue && field.Value.Equals(newValue.Value)) ||
                (!field.HasValue && !newValue.HasValue))
            {
                return;
            }

            field = newValue;
            MarkAsDirty();
        }

        protected void ChangePrimaryProperty<T>(ref Object field, T newValue) where T : struct
        {
            EnsureNotDisposed();

            // newValue is boxed and compared with the boxed field, so with standard value-type
            // equality a null field, or a field holding another type, counts as a change.
            if (newValue.Equals(field))
            {
                return;
            }

            field = newValue;
            MarkAsDirty();
        }
        #endregion

        #region Disposing handling

        public event EventHandler Disposed;

        protected void InvokeDisposed()
        {
            EventHandler disposedEventHandler = Disposed;
            if (disposedEventHandler != null)
            {
                disposedEventHandler(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool IsDisposed { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so Disposed fires at most once.
            if (IsDisposed)
            {
                return;
            }

            // Set before the event is raised, so handlers already see IsDisposed as true, and any
            // method calling EnsureNotDisposed throws.
            IsDisposed = true;

            // Dispose(false) marks the entity disposed without raising Disposed.
            if (disposing)
            {
                InvokeDisposed();
            }
        }

        protected void EnsureNotDisposed()
        {
            if (IsDisposed)
            {
                // The message names the runtime subclass, not WritableEntity.
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        #endregion
    }
}
