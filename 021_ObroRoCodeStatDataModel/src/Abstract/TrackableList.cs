using System;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;

namespace ObroRo.CodeStatDataModel.Abstract
{
    /// <summary>
    /// A list that tracks added and removed items.
    /// </summary>
    /// <remarks>
    /// Items cannot be removed from the inner collection directly,
    /// since deleted items need to be marked as modified on save.
    /// </remarks>
    /// <typeparam name="TItem">Type of list item.</typeparam>
    public abstract class TrackableList<TItem> : TrackableCollection<TItem, List<TItem>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrackableList{TItem}"/> class.
        /// </summary>
        /// <param name="entityTreeManager">Entity tree manager.</param>
        protected TrackableList(IEntityTreeManager entityTreeManager)
            : base(new List<TItem>(), entityTreeManager)
        {
        }

        /// <summary>
        /// Gets the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get.</param>
        /// <returns>The element at the specified index.</returns>
        public TItem this[int index]
        {
            // The indexer is get-only, so every change must go through Add or Delete and stays
            // tracked. An index outside 0..Count-1 makes the list throw
            // ArgumentOutOfRangeException.
            get { return InnerCollection[index]; }
        }

        /// <summary>
        /// Sorts the elements in the collection using the specified comparison.
        /// </summary>
        public void Sort(Comparison<TItem> comparer)
        {
            // Sorting reorders the inner list in place. It raises no Changed event, leaves the
            // tracking lists unchanged and is allowed even when IsWritable is false.
            InnerCollection.Sort(comparer);
        }
    }
}
