/*
 * Shows an ISet of a derived item type as an ISet of its base type without allowing changes.
 * Queries pass through to the wrapped set after filtering the other sequence to TWrappedSetItem,
 * since an item of any other type can never be a member. Every mutating member throws
 * InvalidOperationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox.Collections
{
	public class ReadOnlySet<TItem, TWrappedSetItem> : ISet<TItem> where TWrappedSetItem : TItem
	{
		/// <summary>
		/// Only a reference is kept, so later changes made through the original set show through
		/// this view.
		/// </summary>
		readonly ISet<TWrappedSetItem> _set;

		public ReadOnlySet(ISet<TWrappedSetItem> set)
		{
			if (set == null) throw new ArgumentNullException("set");
			_set = set;
		}

		protected static void ThrowCollectionReadOnlyError()
		{
			throw new InvalidOperationException(NonLocalizableStrings.CollectionIsReadOnly);
		}

		/// <summary>
		/// If any item of other is not a TWrappedSetItem, the result is false and f is not called,
		/// because the set cannot contain that item. For other = {a, x} with only a of the wrapped
		/// type, the lengths are 1 and 2, so the result is false.
		/// </summary>
		static bool CompareInternal(Func<IEnumerable<TWrappedSetItem>, bool> f, IEnumerable<TItem> other)
		{
			var otherItems = other.ToArray();
			var otherTWrappedSetItem = otherItems.OfType<TWrappedSetItem>().ToArray();
			return (otherTWrappedSetItem.Length == otherItems.Length) && f(otherTWrappedSetItem);
		}

		public IEnumerator<TItem> GetEnumerator()
		{
			return _set.Cast<TItem>().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void UnionWith(IEnumerable<TItem> other)
		{
			ThrowCollectionReadOnlyError();
		}

		public void IntersectWith(IEnumerable<TItem> other)
		{
			ThrowCollectionReadOnlyError();
		}

		public void ExceptWith(IEnumerable<TItem> other)
		{
			ThrowCollectionReadOnlyError();
		}

		public void SymmetricExceptWith(IEnumerable<TItem> other)
		{
			ThrowCollectionReadOnlyError();
		}

		public bool IsSubsetOf(IEnumerable<TItem> other)
		{
			// Dropping foreign items here cannot change the answer, because they are never members
			// of the set.
			return _set.IsSubsetOf(other.OfType<TWrappedSetItem>());
		}

		public bool IsSupersetOf(IEnumerable<TItem> other)
		{
			return CompareInternal(_set.IsSupersetOf, other);
		}

		public bool IsProperSupersetOf(IEnumerable<TItem> other)
		{
			return CompareInternal(_set.IsProperSupersetOf, other);
		}

		public bool IsProperSubsetOf(IEnumerable<TItem> other)
		{
			// An item of other that is no TWrappedSetItem is never in the set, so it makes a subset proper.
			var otherItems = other.ToArray();
			var otherTWrappedSetItem = otherItems.OfType<TWrappedSetItem>().ToArray();
			return otherTWrappedSetItem.Length < otherItems.Length ? _set.IsSubsetOf(otherTWrappedSetItem) : _set.IsProperSubsetOf(otherTWrappedSetItem);
		}

		public bool Overlaps(IEnumerable<TItem> other)
		{
			// Foreign items cannot be shared with the set, so filtering them out keeps the result.
			return _set.Overlaps(other.OfType<TWrappedSetItem>());
		}

		public bool SetEquals(IEnumerable<TItem> other)
		{
			return CompareInternal(_set.SetEquals, other);
		}

		public bool Add(TItem item)
		{
			ThrowCollectionReadOnlyError();
			// Edit never happens
			return false;
		}

		void ICollection<TItem>.Add(TItem item)
		{
			Add(item);
		}

		public void Clear()
		{
			ThrowCollectionReadOnlyError();
		}

		public bool Contains(TItem item)
		{
			// Casting through object is needed because C# does not allow a direct conversion
			// between two generic type parameters. A null item fails the type test, so the result
			// is false.
			return (item is TWrappedSetItem) && _set.Contains((TWrappedSetItem)(object)item);
		}

		public void CopyTo(TItem[] array, int arrayIndex)
		{
			_set.Cast<TItem>().ToArray().CopyTo(array, arrayIndex);
		}

		public bool Remove(TItem item)
		{
			ThrowCollectionReadOnlyError();
			// Edit never happens
			return false;
		}

		public int Count
		{
			get { return _set.Count; }
		}

		public bool IsReadOnly
		{
			get { return true; }
		}
	}
}
