/*
 * Keeps a keyed list of writable entities that records added and deleted items and forwards every
 * member's direct change notification as the list's own Changed event. Adding an item subscribes
 * the list to its ChangedDirect event, and deleting it unsubscribes again. IsChanged counts
 * structural changes first and then asks each entity, and MarkAsSaved resets both levels. Deleting
 * an entity also hands its Id back to the tree's state controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Events;

namespace ObroRo.CodeStatDataModel.Abstract
{
    public abstract class TrackableKeyedEntityList<TKey, TEntity> : TrackableKeyedList<TKey, TEntity>
            where TEntity : IWritableEntity, IEntityWithId
    {
        protected TrackableKeyedEntityList(IEntityTreeManager entityTreeManager, Func<TEntity, TKey> keyExtractor)
            : base(entityTreeManager, keyExtractor)
        {
        }

        protected TrackableKeyedEntityList(IEntityTreeManager entityTreeManager, Func<TEntity, TKey> keyExtractor, IEqualityComparer<TKey> keyEqualityComparer)
            : base(entityTreeManager, keyExtractor, keyEqualityComparer)
        {
        }

        /// <summary>
        /// Sealed, so derived lists cannot replace this subscribe and unsubscribe pairing.
        /// </summary>
        protected sealed override void OnInternalItemAdded(TEntity item)
        {
            item.ChangedDirect += ItemChanged;
        }

        protected sealed override void OnInternalItemDeleted(TEntity item)
        {
            item.ChangedDirect -= ItemChanged;
        }

        private void ItemChanged(object sender, ChangedEventArgs e)
        {
            // The list raises its own event with empty arguments, so listeners learn that the list
            // changed but not which entity did.
            InvokeChanged(ChangedEventArgs.Empty);
        }

        public override bool IsChanged()
        {
            EnsureThatListIsWritable();
            // Adds and deletes decide the result first; only then is each entity checked, for
            // dirtiness and then for IsChanged.
            if (HasAddedItems || HasDeletedItems) { return true; }
            return this.Any(entity => entity.IsEntityDirty(true)) || this.Any(entity => entity.IsChanged());
        }

        public override void MarkAsSaved()
        {
            EnsureThatListIsWritable();
            ClearAddedAndDeletedItemLists();
            foreach (var entity in this)
            {
                entity.MarkAsSaved();
            }
        }

        public override void Delete(TEntity item)
        {
            base.Delete(item);
            // Runs after base.Delete, so if the base removal throws, the Id is not released.
            item.EntityTreeManager.StateController.OnEntityIdReleased(item.Id);
        }
    }
}
