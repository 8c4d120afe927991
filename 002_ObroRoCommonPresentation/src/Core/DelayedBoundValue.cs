/*
 * Holds a value for a target that may only become available later, and reads and writes it through
 * caller-supplied getter and setter delegates. Until SetTarget supplies a non-null target, reads
 * and writes use a local copy. On attach, the getter pulls the target's value if nothing was set
 * locally, otherwise the setter pushes the local value. Once attached, reads go through the getter
 * and writes go through the setter, and both keep the local copy current.
 */
using System;

namespace ObroRo.Common.Presentation.Core
{
    /// <inheritdoc />
    /// <typeparam name="TTarget">Type of the target object.</typeparam>
    /// <typeparam name="TValue">Type of the value to be bound in the target object.</typeparam>
    /// <summary>
    /// Value to be set into a target object when it gets available later.
    /// </summary>
    public class DelayedBoundValue<TTarget, TValue> : IDelayedBoundValue<TTarget, TValue> where TTarget: class
    {
        private TTarget _target;
        private TValue _localValue;
        private readonly Func<TTarget, TValue> _valueGetter;
        private readonly Action<TTarget, TValue> _valueSetter;
        /// <summary>
        /// Stays true until the value is written or read from a target; SetTarget uses it to choose
        /// between pulling the target's value and pushing the local one.
        /// </summary>
        private bool _localValueIsNotSet = true;
        
        public DelayedBoundValue(Func<TTarget, TValue> valueGetter, Action<TTarget, TValue> valueSetter, TValue initialValue = default)
        {
            // At least one delegate is required; with neither there would be no way to reach the
            // target.
            if (valueGetter == null && valueSetter == null) throw new ArgumentException();
            _valueGetter = valueGetter;
            _valueSetter = valueSetter;
            _localValue = initialValue;
        }

        public DelayedBoundValue(Func<TTarget, TValue> valueGetter, TValue initialValue = default)
            : this(valueGetter, null, initialValue)
        {   
        }

        public DelayedBoundValue(Action<TTarget, TValue> valueSetter, TValue initialValue = default)
            : this(null, valueSetter, initialValue)
        {
        }

        public void SetTarget(TTarget target)
        {
            // Passing the same target again, including null, is a no-op, so re-attaching never
            // re-pushes.
            if (ReferenceEquals(_target, target))
            {
                return;
            }
            
            _target = target;
            if (_target != null)
            {
                // Example with getter and setter: with no write before attach, the target's value
                // is adopted and nothing is written. After Value = 5, 5 is pushed to the target. A
                // getter-only instance whose flag is already false does nothing here.
                if (_valueGetter != null && _localValueIsNotSet)
                {
                    _localValue = _valueGetter.Invoke(_target);
                    _localValueIsNotSet = false;
                }
                else if (_valueSetter != null)
                {
                    _valueSetter.Invoke(_target, _localValue);
                }
            }
        }

        /// <summary>
        /// Read-only means no setter; writing Value then throws.
        /// </summary>
        public bool IsReadOnly => _valueSetter == null;

        public TValue Value
        {
            get
            {
                // Without a target or a getter, this returns the last local value: the initial
                // value, the last write, or the last value read.
                if (_target != null && _valueGetter != null)
                {
                    _localValue = _valueGetter.Invoke(_target);
                    _localValueIsNotSet = false;
                }

                return _localValue;
            }
            set
            {
                if (_valueSetter == null)
                {
                    throw new InvalidOperationException();
                }
                
                _localValue = value;
                _localValueIsNotSet = false;

                if (_target != null)
                {
                    _valueSetter.Invoke(_target, _localValue);
                }
            }
        }
    }
}
