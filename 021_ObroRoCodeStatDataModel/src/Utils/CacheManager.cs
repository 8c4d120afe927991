/*
 * Per-entity cache of computed values keyed by an integer tag. Each tag maps to a block that
 * remembers the owner's InternalRevision from its last set or refresh. Reading a block after the
 * revision has moved runs the block's isActual check and recomputes unless it passes. Blocks
 * flagged persistent also report changed values back to the owner through
 * MarkPersistentCacheAsDirty, which feeds the owner's dirty state. Every public method wraps any
 * failure in CacheException.
 */
using System;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStatDataModel.Utils
{
    public class CacheManager
    {
        #region Cached Values Management

        private readonly IWritableEntity _cacheOwner;
        private readonly Dictionary<int, CacheBlock> _cache;


        public CacheManager(IWritableEntity cacheOwner)
        {
            if (cacheOwner == null)
            {
                throw new ArgumentNullException("cacheOwner");
            }
            _cacheOwner = cacheOwner;

            _cache = new Dictionary<int, CacheBlock>();
        }

        public void Add<TValue>(
            int cachedItemTag, bool persistent, Func<bool> isActual, Func<TValue> valueCalculator)
        {
            try
            {
                // A tag that is already present makes Dictionary.Add throw, which surfaces as
                // CacheException. The lambda boxes TValue so blocks store plain objects.
                _cache.Add(cachedItemTag, new CacheBlock(_cacheOwner, persistent, isActual, () => valueCalculator()));
            }
            catch (Exception e)
            {
                throw new CacheException(NonLocalizableStrings.UnexpectedError, e);
            }
        }

        public void Add<TValue>(int cachedItemTag, bool persistent, Func<TValue> valueCalculator)
        {
            // isActual defaults to always false, so any revision change forces recomputation; the
            // two-argument overload also makes the entry non-persistent.
            Add(cachedItemTag, persistent, () => false, valueCalculator);
        }

        public void Add<TValue>(int cachedItemTag, Func<TValue> valueCalculator)
        {
            Add(cachedItemTag, false, valueCalculator);
        }

        public TValue Read<TValue>(int cachedItemTag)
        {
            try
            {
                // A missing tag, a TValue that does not match the stored value, or a failing
                // calculator all come out as CacheException.
                return (TValue) _cache[cachedItemTag].GetActualValue();
            }
            catch (Exception e)
            {
                throw new CacheException(NonLocalizableStrings.UnexpectedError, e);
            }
        }

        public void Write<TValue>(int cachedItemTag, bool markOwnerAsChangedIfPersistent, TValue value)
        {
            try
            {
                // Writing syncs the block to the current revision, so reads in the same revision
                // return the written value without recalculating.
                _cache[cachedItemTag].SetValue(value, markOwnerAsChangedIfPersistent);
            }
            catch (Exception e)
            {
                throw new CacheException(NonLocalizableStrings.UnexpectedError, e);
            }
        }

        public void RefreshPersistentValues()
        {
            try
            {
                foreach (CacheBlock item in _cache.Values)
                {
                    item.RefreshIfPersistent();
                }
            }
            catch (Exception e)
            {
                throw new CacheException(NonLocalizableStrings.UnexpectedError, e);
            }
        }

        private class CacheBlock
        {
            private readonly IWritableEntity _cacheOwner;
            private readonly bool _persistent;
            private readonly Func<bool> _isActual;
            private readonly Func<object> _valueCalculator;

            private long _owningEntityRevision;
            private object _value;

            internal CacheBlock(
                IWritableEntity cacheOwner, bool persistent, Func<bool> isActual, Func<object> valueCalculator)
            {
                if (cacheOwner == null)
                {
                    throw new ArgumentNullException("cacheOwner");
                }
                _cacheOwner = cacheOwner;

                _persistent = persistent;

                if (isActual == null)
                {
                    throw new ArgumentNullException("isActual");
                }
                _isActual = isActual;

                if (valueCalculator == null)
                {
                    throw new ArgumentNullException("valueCalculator");
                }
                _valueCalculator = valueCalculator;

                // Starting from the owner's current revision means the first read computes only
                // because no value is stored yet.
                _owningEntityRevision = cacheOwner.InternalRevision;
            }

            internal void SetValue(object value, bool markOwnerAsChangedIfPersistent)
            {
                if (value == null)
                {
                    // Null is rejected, so a calculator that returns null makes the read fail.
                    throw new ArgumentNullException("value");
                }

                // The owner is dirtied only by a persistent block written with the flag set, and
                // only when the value differs by Equals.
                if (_persistent &&
                    markOwnerAsChangedIfPersistent && !value.Equals(_value))
                {
                    _cacheOwner.MarkPersistentCacheAsDirty();
                }

                _value = value;
                _owningEntityRevision = _cacheOwner.InternalRevision;
            }

            internal object GetActualValue()
            {
                RefreshValue();
                return _value;
            }

            internal void RefreshIfPersistent()
            {
                if (_persistent)
                {
                    RefreshValue(true);
                }
            }

            private void RefreshValue(bool doNotRefreshIfRevisionIsActual = false)
            {
                // The revision is synced before deciding. Trace: a block created at revision 3
                // computes on its first read at 3 because it holds no value, and does not mark the
                // owner dirty. After MarkAsDirty moves the revision to 4, the next read recomputes
                // unless isActual passes, and it passes true to SetValue, so a changed persistent
                // value dirties the owner.
                bool anotherRevisionRequested = _owningEntityRevision != _cacheOwner.InternalRevision;
                _owningEntityRevision = _cacheOwner.InternalRevision;

                if (anotherRevisionRequested)
                {
                    if (_value != null && _isActual())
                    {
                        return;
                    }
                }
                else
                {
                    // Within the same revision an existing value is kept. RefreshIfPersistent also
                    // skips a block that was never computed, leaving it empty until the revision
                    // moves or it is read.
                    if (doNotRefreshIfRevisionIsActual || _value != null)
                    {
                        return;
                    }
                }

                SetValue(_valueCalculator(), anotherRevisionRequested);
            }
        }

        #endregion
    }
}
