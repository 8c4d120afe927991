using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Abstract
{
   /// <summary>
   /// <para>This class serves as the base class for an entity that can own a list of child entities, allowing all children in the
   /// list to be queried for unsaved changes and have their save state reset en masse.</para>
   /// <para>It is based on the Composite pattern, so instances of this class and its child entities can be referenced through the
   /// IChangable interface.</para>
   /// </summary>
   [Guid("00ABB484-EECC-4C7F-BC0B-95EEFBDFB246")]
   [ProgId("RS10v1CsDataModel.CompositeEntity")]
   [ClassInterface(ClassInterfaceType.None)]
   [ComDefaultInterface(typeof (IWritableEntity))]
   [ComVisible(true)]
   public abstract class CompositeEntity : WritableEntity
   {
      private readonly List<IChangeable> _childEntities;

      protected CompositeEntity(IEntityTreeManager entityTreeManager) : base(entityTreeManager)
      {
         _childEntities = new List<IChangeable>();
      }

      #region Entity Change Status Methods

      /// <summary>
      /// This method checks to see if the entity itself or any child entity has unsaved changes.
      /// </summary>
      /// <returns>true if the entity or any of its children has unsaved changes, false otherwise</returns>
      public override bool IsChanged()
      {
         EnsureNotDisposed();

         // The entity's own flag is checked first. Any() then stops at the first changed child.
         if (IsEntityDirty(false))
            return true;

         return _childEntities.Any(entity => entity.IsChanged());
      }

      /// <summary>
      /// This method resets the save state of the entity and all its child entities to unmodified.
      /// </summary>
      public override void MarkAsSaved()
      {
         EnsureNotDisposed();

         // The own flag is reset before the children. A child that throws leaves later children
         // still marked as changed.
         ResetDirtyFlag();
         
         foreach (IChangeable entity in _childEntities)         
            entity.MarkAsSaved();         
      }

      #endregion

      #region Protected Composite Methods

      /// <summary>
      /// The lazy child is not put in the list here. It joins only when its value is first created
      /// or set, so a child that was never initialized is neither checked by IsChanged nor
      /// disposed. A later SetValue swaps the entry through ReplaceChild.
      /// </summary>
      protected void AddChild<TChild>(LazyInitializer<TChild> lazyEntity) where TChild : class, IChangeable
      {
         EnsureNotDisposed();

         lazyEntity.Initialized += ChildEntityInitialized;
         lazyEntity.Replaced += ChildEntityReplaced;
      }

      private void ChildEntityInitialized<TChild>(object sender, LazyIsInitializedEventArgs<TChild> e) where TChild : class, IChangeable
      {
         AddChild(e.Value);
      }

      private void ChildEntityReplaced<TChild>(object sender, LazyIsReplacedEventArgs<TChild> e) where TChild : class, IChangeable
      {
         ReplaceChild(e.OldValue, e.NewValue);
      }

      /// <summary>
      /// This method adds a child entity to the list of child entities under this entity
      /// </summary>
      /// <param name="childEntity">The child entity being added</param>
      protected void AddChild(IChangeable childEntity)
      {
         EnsureNotDisposed();

         _childEntities.Add(childEntity);
         // Nothing stops duplicates: adding the same child twice gives two entries and two
         // subscriptions, so each change is reported twice.
         childEntity.ChangedDirect += ChildEntityChanged;
      }

      private void ChildEntityChanged(object sender, ChangedEventArgs e)
      {
         // A child change bumps this entity's revision and raises its own Changed, so a change
         // deep in the tree reaches every ancestor.
         UpdateInternalRevision();
         InvokeChanged(ChangedEventArgs.Empty);
      }

      protected void ReplaceChild(IChangeable oldChild, IChangeable newChild)
      {
         EnsureNotDisposed();

         // The match is by reference, not by Equals, and only the first match is replaced. A child
         // that was never added throws ArgumentException.
         int oldIndex = _childEntities.FindIndex(entity => ReferenceEquals(entity, oldChild));
         if (oldIndex < 0)
            throw new ArgumentException("oldChild");

         // Unsubscribe before overwriting, or the old child would keep raising changes on this
         // entity.
         _childEntities[oldIndex].ChangedDirect -= ChildEntityChanged;        
         _childEntities[oldIndex] = newChild;
         newChild.ChangedDirect += ChildEntityChanged;        
      }

      #endregion

      protected override void Dispose(bool disposing)
      {
         try
         {
            if (disposing)
            {
               // Dispose all child entities
               IEnumerable<IDisposable> disposables = _childEntities.OfType<IDisposable>()
                  .Concat(_childEntities.OfType<IEnumerable>().SelectMany(x => x.OfType<IDisposable>()));

               foreach (IDisposable disposable in disposables)
               {
                  disposable.Dispose();
               }
            }
         }
         finally
         {
            // Runs in finally, so base disposal still happens if a child's Dispose throws.
            base.Dispose(disposing);
         }
      }
   }
}
