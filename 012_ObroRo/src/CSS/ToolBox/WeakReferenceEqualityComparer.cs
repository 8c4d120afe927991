/*
 * Compares weak references by the objects they point to rather than by the wrappers themselves, so
 * two wrappers of equal targets count as equal.
 */
using System;
using System.Collections.Generic;

namespace ObroRo.CSS.ToolBox
{
    public class WeakReferenceEqualityComparer<T> : IEqualityComparer<WeakReference<T>> where T : class
    {
        #region IEqualityComparer implementation

        public bool Equals(WeakReference<T> x, WeakReference<T> y)
        {
            var xTarget = ReferenceEquals(x, null) ? default(T) : x.Target;
            var yTarget = ReferenceEquals(y, null) ? default(T) : y.Target;

            if (ReferenceEquals(xTarget, null) || ReferenceEquals(xTarget, null))
            {
                return ReferenceEquals(xTarget, yTarget);
            }

            return xTarget.Equals(yTarget);
        }

        public int GetHashCode(WeakReference<T> obj)
        {
            // A null wrapper or a collected target hashes to 0, so such entries share one bucket.
            // A live key's hash therefore changes to 0 once its target is collected.
            if (ReferenceEquals(obj, null))
            {
                return 0;
            }

            T target = obj.Target;

            if (ReferenceEquals(target, null))
            {
                return 0;
            }

            return target.GetHashCode();
        }
        #endregion
    }
}
