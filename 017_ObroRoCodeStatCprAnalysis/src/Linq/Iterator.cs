/*
 * A C++-style position in an IList, made of a list reference and an index that can be stepped,
 * compared and used to read or write the element.
 */
using System;
using System.Collections.Generic;

namespace ObroRo.CodeStat.CprAnalysis.Linq
{
	public struct Iterator<T>
	{
		private readonly IList<T> _list;
		private int _index;

		/// <summary>
		/// The index may equal Count so that an end position can exist, but Value at that position
		/// is out of the list's range.
		/// </summary>
		internal Iterator(IList<T> list, int index)
		{
			if (index < 0 || index > list.Count)
			{
				throw new IndexOutOfRangeException();
			}

			_list = list;
			_index = index;
		}

		public T Value
		{
			get { return _list[_index]; }
			set { _list[_index] = value; }
		}

		//////////////////////////////////////////////////
		// Iterator Movement
		//////////////////////     

		public static Iterator<T> operator ++(Iterator<T> value)
		{
			// This changes the struct copy only; ++iter takes effect because C# assigns the
			// returned value back to the variable.
			value._index = value._index + 1;
			return value;
		}
		 
		public static Iterator<T> operator --(Iterator<T> value)
		{
			value._index = value._index -1;
			return value;
		}

		//////////////////////////////////////////////////
		// Equability
		//////////////////////     

		public static bool operator <(Iterator<T> left, Iterator<T> right)
		{
			// Ordering compares indices only and ignores which list each iterator refers to.
			return left._index < right._index;
		}

		public static bool operator >(Iterator<T> left, Iterator<T> right)
		{
			return left._index > right._index;
		}

		public static bool operator ==(Iterator<T> left, Iterator<T> right)
		{
			// Equality requires the same list reference as well as the same index.
			return (left._list == right._list && left._index == right._index);
		}

		public static bool operator !=(Iterator<T> left, Iterator<T> right)
		{
			return !(left == right);
		}

		public override int GetHashCode()
		{
			return _index.GetHashCode() ^ _list.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

            var iterator = ((Iterator<T>)obj);
			return (_list == iterator._list && _index == iterator._index);
		}

		public override string ToString()
		{
			// For example, index 2 in a five-element list prints [2 of 5].
			return string.Format("[{0} of {1}]", _index, _list.Count);
		}
	}
}
