using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ObroRo.CSS.ToolBox.Collections
{
    public static class DictionaryExtensions
    {
        public static IDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this IDictionary<TKey, TValue> dictionaryToWrap)
        {
            // Null is rejected here, before the wrapper is built.
            if (dictionaryToWrap == null) throw new ArgumentNullException("dictionaryToWrap");
            return new ReadOnlyDictionary<TKey, TValue>(dictionaryToWrap);
        }

        /// <summary>Returns default value for the requested key if it cannot be resolved from the collection.
        /// Does not require non-Nullable item type for ICollection.</summary>
	    public static TValue TryGetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
		    if (dictionary == null) throw new ArgumentNullException("dictionary");
            TValue value;
            // A missing key leaves default(TValue), so it cannot be told apart from a stored
            // default.
            dictionary.TryGetValue(key, out value);
            return value;
	    }

        /// <summary>Returns the given key if its corresponding value cannot be resolved from the collection.
        /// </summary>
	    public static TKeyValue TryGetValueOrKey<TKeyValue>(this IDictionary<TKeyValue, TKeyValue> dictionary, TKeyValue key)
	    {
		    if (dictionary == null) throw new ArgumentNullException("dictionary");
            TKeyValue value;
            // A missing key maps to itself, so the dictionary acts as a partial substitution
            // table.
            if (dictionary.TryGetValue(key, out value)) return value;
		    return key;
	    }
    }
}
