using System;

using ObroRo.CSS.ToolBox.FileCache;
using ObroRo.CodeStatDataModel.Entities;


namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager
{
    /// <summary>
    /// Provides access to a CODE-STAT entity.
    /// </summary>
    /// <typeparam name="T">Type of the underlying value/entity which maintained by the value accessor.</typeparam>
    public interface IValueAccessor<T> where T : class
    {
        #region Properties

        /// <summary>
        /// T is restricted to reference types, so a captured value can be compared with null.
        /// </summary>
        T CaptureValue();

        void ReleaseValue();

        /// <summary>
        /// Closes this value accessor.
        /// </summary>
        void Close();

        /// <summary>
        /// Gets or sets the kind of changes pending for this value (if any). 
        /// </summary>
        ValuePendingChanges PendingChanges
        {
            // The flags combine: an edited entity that was never stored carries ValueHasChanges |
            // ValueIsNotInRepository (3). Test single bits with a mask, because equality with one
            // flag fails when both are set.
            get;
            // Setting replaces the whole flag set. To add or clear one flag, combine it with the
            // current value, or the other bit is lost.
            set;
        }

        /// <summary>
        /// Saves this entity at a new filesystem path (without affecting this <see cref="ValueAccessor{T}"/>).
        /// </summary>
        /// <param name="newPath">The new path for saving this entity to.</param>
        void SaveCopy(string newPath);

        /// <summary>
        /// Saves this entity under a new filename in the cache.
        /// </summary>
        /// <param name="fileName">The new path for saving this entity to.</param>
        void SaveAs(string fileName);

        /// <summary>
        /// Returns the item in the cache manager pertaining to this value reference/accessor object; 
        /// returns <see langword="null"/> if there is no cached item.
        /// </summary>
        ICachedItemReference AssociatedCacheItemRef
        {
            get;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Associates the specified value/entity with the specified cache item reference.
        /// </summary>
        /// <param name="cachedItem">A reference to a cached item.</param>
        void AssociateCachedItemRef(ICachedItemReference cachedItem);

        #endregion Methods
    }

    /// <summary>
    /// Represents an indication of in-memory changes to a CODE-STAT entity related to a value accessor/<see cref="ValueAccessor{T}"/>.
    /// </summary>
    [Flags]
    public enum ValuePendingChanges
    {
        /// <summary>
        /// Current internal value of the accessor represents whatever is in the backing store (that is, e.a. the 
        /// file if it is file-based).
        /// </summary>
        NoChanges = 0x0,

        /// <summary>
        /// Current internal value of the accessor has changed and would need to be saved in order 
        /// to commit it to the backing store (a file, a server...).
        /// </summary>
        ValueHasChanges = 1 << 0,

        /// <summary>
        /// Current internal value of the accessor is not saved in the backing store (a file, a server...).
        /// </summary>
        ValueIsNotInRepository = 1 << 1,
    }
}
