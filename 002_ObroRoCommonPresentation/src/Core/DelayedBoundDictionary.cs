/*
 * Keyed store that keeps values locally until a target object is attached, then replays them onto
 * that target through the setter delegate. Reads go to the target through the getter when both are
 * available and refresh the local copy; otherwise they come from the local dictionary. Writes
 * always update the local dictionary and are forwarded to the target when one is set.
 */
using System;
using System.Collections.Generic;

namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    /// This class is used by attached properties to store a collection of key/value pairs that can be defined 
    /// in XAML before the target is associated and the target may not be set (association may not happen at all).
    /// </summary>
    public class DelayedBoundDictionary<TTarget, TKey, TValue> : IDelayedBoundDictionary<TTarget, TKey, TValue>
        where TTarget : class
    {
        #region Private fields

        private TTarget _target;
        private readonly Dictionary<TKey, TValue> _localDictionary;
        private readonly Func<TTarget, TKey, TValue> _valueGetter;
        private readonly Action<TTarget, TKey, TValue> _valueSetter;

        #endregion

        #region Constructor

        public DelayedBoundDictionary(Func<TTarget, TKey, TValue> valueGetter, Action<TTarget, TKey, TValue> valueSetter)
        {
            // At least one delegate is required; with only a getter the dictionary is read-only,
            // and with only a setter reads return the locally stored values.
            if (valueGetter == null && valueSetter == null) throw new ArgumentException();
            _localDictionary = new Dictionary<TKey, TValue>();
            _valueGetter = valueGetter;
            _valueSetter = valueSetter;
        }

        public DelayedBoundDictionary(Func<TTarget, TKey, TValue> valueGetter)
            : this(valueGetter, null)
        {
        }

        public DelayedBoundDictionary(Action<TTarget, TKey, TValue> valueSetter)
            : this(null, valueSetter)
        {
        }

        #endregion

        #region Target

        /// <summary>
        /// Attaching the same instance again does nothing; a new non-null target receives every
        /// locally stored pair, and a null target detaches without clearing the local values.
        /// </summary>
        public void SetTarget(TTarget target)
        {
            if (ReferenceEquals(_target, target)) return;
            _target = target;
            if (_target != null)
            {
                foreach (var pair in _localDictionary)
                {
                    if (_valueSetter != null)
                    {
                        _valueSetter(_target, pair.Key, pair.Value);
                    }
                }
            }
        }

        #endregion

        #region IDelayedBoundDictionary<TTarget, TKey, TValue> Members

        public bool IsReadOnly
        {
            get { return _valueSetter == null; }
        }

        public TValue this[TKey key]
        {
            get
            {
                var target = _target;
                if (target != null && _valueGetter != null)
                {
                    var value = _valueGetter(target, key);
                    _localDictionary[key] = value;
                    return value;
                }
                else
                {
                    TValue result;
                    // A key never stored locally yields default(TValue) rather than an exception.
                    _localDictionary.TryGetValue(key, out result);
                    return result;
                }
            }
            set
            {
                // Writes on a read-only instance throw InvalidOperationException before anything
                // is stored.
                if (_valueSetter == null) throw new InvalidOperationException();
                _localDictionary[key] = value;
                var target = _target;
                if (target != null)
                {
                    _valueSetter(target, key, value);
                }
            }
        }

        #endregion
    }
}
