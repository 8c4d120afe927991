/*
 * Builds an IEqualityComparer from two delegates that the caller supplies for equality and
 * hashing.
 */
using System;
using System.Collections.Generic;

namespace ObroRo.CSS.ToolBox
{
	public class DelegateComparer<T> : IEqualityComparer<T>
	{
		private readonly Func<T, T, bool> _equals;
		private readonly Func<T, int> _getHashCode;

		public DelegateComparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
		{
			if (equals == null) throw new ArgumentNullException("equals");
			if (getHashCode == null) throw new ArgumentNullException("getHashCode");

			_equals = equals;
			_getHashCode = getHashCode;
		}

		public bool Equals(T x, T y)
		{
			return _equals(x, y);
		}

		public int GetHashCode(T obj)
		{
			// A null argument hashes to 0, so _getHashCode is never called with null.
			return ReferenceEquals(obj, null) ? 0 : _getHashCode(obj);
		}
	}
}
