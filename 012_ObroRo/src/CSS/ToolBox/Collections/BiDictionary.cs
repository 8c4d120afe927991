/*
 * Keeps a one-to-one mapping between two key sets by holding two dictionaries, one per direction,
 * and updating them together. Add, the Remove methods and Clear each change both maps, so a pair
 * found from one side can also be found from the other. Lookups and Contains calls read only the
 * map for the side given. For example, after Add(1, "a"), GetFirstBySecond("a") returns 1 and
 * Add(2, "a") throws.
 */
using System.Collections.Generic;

namespace ObroRo.CSS.ToolBox.Collections
{
    /// <summary>
    /// Dictionary that allows for two way lookup.
    /// Based on http://stackoverflow.com/a/255638
    /// </summary>
    public class BiDictionary<TFirst, TSecond>
    {
        /// <summary>
        /// Both maps hold the same pairs, once forward and once reversed, so Count reads only this
        /// one.
        /// </summary>
        private readonly IDictionary<TFirst, TSecond> _firstToSecondMap;
        private readonly IDictionary<TSecond, TFirst> _secondToFirstMap;

        /// <summary>
        /// A null comparer leaves that side on the default equality comparer for its type. The two
        /// sides may use different comparers.
        /// </summary>
        public BiDictionary(IEqualityComparer<TFirst> firstComparer = null, IEqualityComparer<TSecond> secondComparer = null)
        {
            _firstToSecondMap = (firstComparer == null) ? new Dictionary<TFirst, TSecond>() : new Dictionary<TFirst, TSecond>(firstComparer);
            _secondToFirstMap = (secondComparer == null) ? new Dictionary<TSecond, TFirst>() : new Dictionary<TSecond, TFirst>(secondComparer);
        }

        public void Add(TFirst first, TSecond second)
        {
            // A key already present on either side would break the one-to-one rule, so the pair is
            // refused before either map changes.
            if (_firstToSecondMap.ContainsKey(first) || _secondToFirstMap.ContainsKey(second))
            {
                throw new System.InvalidOperationException();
            }

            try
            {
                _firstToSecondMap.Add(first, second);
                _secondToFirstMap.Add(second, first);
            }
            catch
            {
                // Undoes a half-done add. The check above proved neither key was present, so these
                // removals can only drop entries this call put in.
                _firstToSecondMap.Remove(first);
                _secondToFirstMap.Remove(second);
                throw;
            }
        }

        public void Clear()
        {
            _firstToSecondMap.Clear();
            _secondToFirstMap.Clear();
        }

        public int Count
        {
            get
            {
                return _firstToSecondMap.Count;
            }
        }

        public TSecond GetSecondByFirst(TFirst first)
        {
            // Throws KeyNotFoundException when the key is missing, as the dictionary indexer does;
            // TryGetSecondByFirst avoids that.
            return _firstToSecondMap[first];
        }

        public bool TryGetSecondByFirst(TFirst first, out TSecond second)
        {
            return _firstToSecondMap.TryGetValue(first, out second);
        }

        public bool RemoveByFirst(TFirst first)
        {
            TSecond second;
            if (!TryGetSecondByFirst(first, out second))
            {
                return false;
            }

            _firstToSecondMap.Remove(first);
            _secondToFirstMap.Remove(second);
            return true;
        }

        public TFirst GetFirstBySecond(TSecond second)
        {
            return _secondToFirstMap[second];
        }

        public bool TryGetFirstBySecond(TSecond second, out TFirst first)
        {
            return _secondToFirstMap.TryGetValue(second, out first);
        }

        public bool RemoveBySecond(TSecond second)
        {
            TFirst first;
            if (!TryGetFirstBySecond(second, out first))
            {
                return false;
            }

            _firstToSecondMap.Remove(first);
            _secondToFirstMap.Remove(second);
            return true;
        }

        public ICollection<TFirst> FirstCollection
        {
            get
            {
                // This is the dictionary's own key collection, so it reflects later adds and
                // removes.
                return _firstToSecondMap.Keys;
            }
        }

        public ICollection<TSecond> SecondCollection
        {
            get
            {
                return _secondToFirstMap.Keys;
            }
        }

        public bool ContainsFirst(TFirst first)
        {
            return _firstToSecondMap.ContainsKey(first);
        }

        public bool ContainsSecond(TSecond second)
        {
            return _secondToFirstMap.ContainsKey(second);
        }
    }
}
