/*
 * Event arguments that carry the one item removed from a collection and compare by that item, so
 * instances holding equal items are equal and share a hash code.
 */
namespace ObroRo.CodeStatDataModel.Events
{
    using System;

    /// <summary>
    /// A generic event class to notify subscribers that an item has been deleted from the collection.
    /// </summary>
    /// <typeparam name="TItem">Specifies the type of an item deleted from the collection.</typeparam>
    public class ItemDeletedEventArgs<TItem> : EventArgs, IEquatable<ItemDeletedEventArgs<TItem>>
    {
        public TItem DeletedItem { get; private set; }

        public ItemDeletedEventArgs(TItem deletedItem)
        {
            DeletedItem = deletedItem;
        }

        #region Equals methods
        public bool Equals(ItemDeletedEventArgs<TItem> other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            // Compares via the deleted item's own Equals, so distinct argument objects can still
            // be equal.
            return other.DeletedItem.Equals(DeletedItem);
        }

        public override int GetHashCode()
        {
            // Hash comes from the item alone, matching the item-based equality above.
            return DeletedItem.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so derived and base instances never compare
            // equal.
            if (ReferenceEquals(null, obj) || obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((ItemDeletedEventArgs<TItem>)obj);
        }

        public static bool operator ==(ItemDeletedEventArgs<TItem> left, ItemDeletedEventArgs<TItem> right)
        {
            // A null left equals only a null right; otherwise Equals returns false for a null
            // right.
            if (ReferenceEquals(null, left))
            {
                return ReferenceEquals(null, right);
            }
            return left.Equals(right);
        }

        public static bool operator !=(ItemDeletedEventArgs<TItem> left, ItemDeletedEventArgs<TItem> right)
        {
            return !(left == right);
        }
        #endregion
    }
}
