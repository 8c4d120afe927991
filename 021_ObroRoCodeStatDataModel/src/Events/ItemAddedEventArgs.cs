/*
 * Event arguments that carry the one item added to a collection and compare by that item, so two
 * instances holding equal items count as equal and hash alike.
 */
namespace ObroRo.CodeStatDataModel.Events
{
    using System;

    /// <summary>
    /// A generic event class to notify subscribers that an item has been added to the collection.
    /// </summary>
    /// <typeparam name="TItem">Specifies the type of an item added to the collection.</typeparam>
    public class ItemAddedEventArgs<TItem> : EventArgs, IEquatable<ItemAddedEventArgs<TItem>>
    {
        public TItem AddedItem { get; private set; }

        public ItemAddedEventArgs(TItem addedItem)
        {
            AddedItem = addedItem;
        }

        #region Equals methods
        public bool Equals(ItemAddedEventArgs<TItem> other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            // Equality is decided by the item's own Equals, not by instance identity.
            return other.AddedItem.Equals(AddedItem);
        }

        public override int GetHashCode()
        {
            return AddedItem.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Exact type match means an instance of a derived class never equals a base-class
            // instance.
            if (ReferenceEquals(null, obj) || obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((ItemAddedEventArgs<TItem>)obj);
        }

        public static bool operator ==(ItemAddedEventArgs<TItem> left, ItemAddedEventArgs<TItem> right)
        {
            // Two null operands are equal, and a null left against a non-null right is not.
            if (ReferenceEquals(null, left))
            {
                return ReferenceEquals(null, right);
            }
            return left.Equals(right);
        }

        public static bool operator !=(ItemAddedEventArgs<TItem> left, ItemAddedEventArgs<TItem> right)
        {
            // Defined through == so both operators agree on null handling.
            return !(left == right);
        }
        #endregion
    }
}
