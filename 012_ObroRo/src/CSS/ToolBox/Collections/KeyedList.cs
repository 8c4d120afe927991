/*
 * Stores items in a dictionary keyed by a value that a caller-supplied function takes from each
 * item, so items can be looked up by key as well as used as a collection. Every add, contains and
 * remove runs _keyExtractor on the item to find its entry. UpdateItemKey moves an item to a new
 * key and leaves the list unchanged if that key is taken.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ObroRo.CSS.ToolBox.Collections
{
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers", Justification = "This is a strongly-typed list of simple items.")]
	public class KeyedList<TKey, TValue> : ICollection<TValue>
	{
		/// <summary>
		/// Called on every Add, Contains and Remove, so it should return the same key for an item
		/// for as long as that item is stored.
		/// </summary>
		private readonly Func<TValue, TKey> _keyExtractor;
		private readonly Dictionary<TKey, TValue> _items;

		public KeyedList(Func<TValue, TKey> keyExtractor) : this(keyExtractor, null)
		{
		}

		public KeyedList(Func<TValue, TKey> keyExtractor, IEqualityComparer<TKey> keyEqualityComparer)
		{
			if (keyExtractor == null) throw new ArgumentNullException("keyExtractor");
			_keyExtractor = keyExtractor;
			// A null comparer makes the dictionary use default key equality.
			_items = new Dictionary<TKey, TValue>(keyEqualityComparer);
		}

		#region Implementation of IEnumerable
		public IEnumerator<TValue> GetEnumerator()
		{
			return _items.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
		#region Implementation of ICollection<TValue>
		public void Add(TValue item)
		{
			// Dictionary.Add throws ArgumentException when another item already yields the same
			// key.
			_items.Add(_keyExtractor(item), item);
		}

		public void Clear()
		{
			_items.Clear();
		}

		public bool Contains(TValue item)
		{
			// The key lookup is a quick rejection. ContainsValue then scans all values and is true
			// if any stored value equals item, not only the one under its key.
			if (!_items.ContainsKey(_keyExtractor(item))) return false;
			return _items.ContainsValue(item);
		}

		public void CopyTo(TValue[] array, int arrayIndex)
		{
			_items.Values.CopyTo(array, arrayIndex);
		}

		public bool Remove(TValue itemToRemove)
		{
			// The value scan comes first, so an item that is not stored returns false even when
			// another item shares its key.
			if (!_items.ContainsValue(itemToRemove)) return false;
			return RemoveByKey(_keyExtractor(itemToRemove));
		}

		public bool RemoveByKey(TKey itemToRemove)
		{
			return _items.Remove(itemToRemove);
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public TValue this[TKey key]
		{
			get
			{
				return _items[key];
			}
		}

		public bool ContainsKey(TKey key)
		{
			return _items.ContainsKey(key);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return _items.TryGetValue(key, out value);
		}
		#endregion

		/// <summary>
		/// If another entry already has newKey, ArgumentException is thrown before oldKey is
		/// removed, so the list is left as it was.
		/// </summary>
		public void UpdateItemKey(TKey oldKey, TKey newKey, TValue item)
		{
			// NOTE: following method calls will throw exceptions, if the related keys don't exists
            if (!_items.Comparer.Equals(oldKey, newKey) && _items.ContainsKey(newKey)) throw new ArgumentException("An item with the same key has already been added.", "newKey");
            // Runs only after the newKey check above, so a failure here leaves only the old entry
            // missing if oldKey was absent.
            if (!RemoveByKey(oldKey)) throw new ArgumentOutOfRangeException("oldKey");
            // The item is stored under newKey as given, and _keyExtractor is not applied here.
            _items.Add(newKey, item);
		}
	}
}
