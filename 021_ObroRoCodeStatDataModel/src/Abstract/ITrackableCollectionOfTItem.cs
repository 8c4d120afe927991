using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Events;

namespace ObroRo.CodeStatDataModel.Abstract
{
    /// <summary>
    /// Stores the collection of items and allows to monitor modifications done to its items by listening to <see cref="ITrackableCollection{TItem}"/> events.
    /// </summary>

    //COMVISIBLE: added for documentation purposes
    public interface ITrackableCollection<TItem> : ITrackableCollection, IEnumerable<TItem>
    {
        /// <summary>
        /// This event is raised when an item is added to the collection.
        /// </summary>
         event EventHandler<ItemAddedEventArgs<TItem>> ItemAdded;

        /// <summary>
        /// Each add and delete has both a plain and a Direct event, like Changed and ChangedDirect
        /// on IChangeable.
        /// </summary>
        event EventHandler<ItemAddedEventArgs<TItem>> ItemAddedDirect;

        event EventHandler<ItemDeletedEventArgs<TItem>> ItemDeleted;

        event EventHandler<ItemDeletedEventArgs<TItem>> ItemDeletedDirect;

        /// <summary>
        /// Generic lists cannot cross COM; COM clients use HasAddedItems and HasDeletedItems
        /// instead.
        /// </summary>
        [ComVisible(false)]
        IList<TItem> AddedItems { get;}

        [ComVisible(false)]
        IList<TItem> DeletedItems { get;}

        /// <summary>
        /// selector is a Func predicate over items; delegates of this kind are not exposed to COM.
        /// </summary>
        [ComVisible(false)]
        void Erase(Func<TItem, bool> selector);

    }
}
