namespace ObroRo.CodeStatDataModel.Abstract
{
    using System.Linq;
    using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
    using ObroRo.CodeStatDataModel.Events;

    /// <summary>
    /// A generic trackable list of entities.
    /// </summary>
    /// <typeparam name="TEntity">The entity type.</typeparam>
    public abstract class TrackableEntityList<TEntity> : TrackableList<TEntity> 
        where TEntity : IWritableEntity, IEntityWithId
    {
        #region Constructors and Finalizers

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackableEntityList{TEntity}"/> class.
        /// </summary>
        /// <param name="entityTreeManager">
        /// An entity tree manager.
        /// </param>
        protected TrackableEntityList(IEntityTreeManager entityTreeManager)
            : base(entityTreeManager)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Records an item as added to an internal list.
        /// </summary>
        /// <param name="item">An item.</param>
        protected sealed override void OnInternalItemAdded(TEntity item)
        {
            ((IChangeableEvents)item).ChangedDirect += this.ItemChanged;
        }

        /// <summary>
        /// Records an item as deleted from an internal list.
        /// </summary>
        /// <param name="item">An item.</param>
        protected sealed override void OnInternalItemDeleted(TEntity item)
        {
            ((IChangeableEvents)item).ChangedDirect -= this.ItemChanged;
        }

        /// <summary>
        /// Handles the <see cref="IChangeableEvents.ChangedDirect"/> event of a list entity.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="ChangedEventArgs"/> instance containing the event data.
        /// </param>
        private void ItemChanged(object sender, ChangedEventArgs e)
        {
            // Bubble the event up.
            this.InvokeChanged(ChangedEventArgs.Empty);
        }

        #endregion

        #region Explicit Interface Methods

        /// <summary>
        /// Checks if an object is dirty.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if a object is dirty, otherwise <see langword="false"/>.
        /// </returns>
        public override bool IsChanged()
        {
            // Added or deleted items make the list dirty even when every remaining entity is
            // clean, so this is checked before any entity is visited.
            if (this.HasAddedItems || this.HasDeletedItems)
            {
                return true;
            }

            // Two separate passes: the entity's own deep dirty flag first, then its IsChanged.
            // Either one reporting a change is enough.
            bool isChanged = this.Any(entity => entity.IsEntityDirty(true));
            if (isChanged)
            {
                return true;
            }

            return this.Any(entity => entity.IsChanged());
        }

        /// <summary>
        /// Marks all changes as saved.
        /// </summary>
        public override void MarkAsSaved()
        {
            // The writability check runs before anything is cleared. If it fails, the added and
            // deleted records are left as they were.
            this.EnsureThatListIsWritable();
            this.ClearAddedAndDeletedItemLists();
            foreach (var entity in this)
            {
                entity.MarkAsSaved();
            }
        }

        public override void Delete(TEntity item)
        {
            base.Delete(item);
            // The Id is released only after base.Delete returns. If the delete throws, the state
            // controller is never told the Id is free.
            item.EntityTreeManager.StateController.OnEntityIdReleased(item.Id);
        }

        #endregion
    }
}
