/*
 * Reads raw field values with null handling and provides ComNullableInt, a nullable integer struct
 * with COM visibility. GetNullableDataField turns null or DBNull into a caller-given default,
 * casts everything else to the requested type and trims any string result. ComNullableInt treats
 * two empty values as equal and converts to and from int and Int32?.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.Utils
{
	/// <summary>
	/// This class holds extensions methods to <see cref="DataRow"/> and <see cref="IDataRecord"/> instances 
	/// to make accessing data fields with null values easier. String values are trimmed.
	/// </summary>
	public static class DataFieldHelper
	{
		public static T GetNullableDataField<T>(this Object dataField, T @default)
		{
			T retval = dataField == null || Convert.IsDBNull(dataField) ? @default : (T) dataField;
			return retval is String ? (T) (Object) retval.ToString().Trim() : retval;
		}
	}

	[ComVisible(true)]
	[Guid("0AB8E99C-36B1-4B01-856C-4BCD4059E915")]
	public struct ComNullableInt : IEquatable<ComNullableInt>
	{
		private readonly bool _hasValue;
		private readonly int _value;

		public ComNullableInt(int value)
		{
			_value = value;
			_hasValue = true;
		}

		public ComNullableInt(Int32? value)
		{
			if (!value.HasValue)
			{
				_hasValue = false;
				_value = 0;
				return;
			}

			_hasValue = true;
			_value = value.Value;
		}

		public bool HasValue
		{
			get { return _hasValue; }
		}

		public int Value
		{
			get
			{
				if (!HasValue)
				{
					// Reading Value when empty throws NullReferenceException, not
					// InvalidOperationException as Nullable<int> does.
					throw new NullReferenceException();
				}
				return _value;
			}
		}

		public bool Equals(ComNullableInt other)
		{
			// Two empty values are equal, and an empty value is never equal to 0.
			return (!HasValue && !other.HasValue) || (HasValue && other.HasValue && other.Value == Value);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj) || obj.GetType() != typeof(ComNullableInt))
			{
				return false;
			}
			return Equals((ComNullableInt)obj);
		}

		public static bool operator ==(ComNullableInt left, ComNullableInt right)
		{
			return left.Equals(right);
		}
		public static bool operator !=(ComNullableInt left, ComNullableInt right)
		{
			return !left.Equals(right);
		}

		public override int GetHashCode()
		{
			// An empty value hashes to 0, the same as a stored 0. This is allowed, because equal
			// values still hash alike.
			if (!HasValue)
			{
				return 0;
			}

			return _value.GetHashCode();
		}

		public int GetValueOrDefault()
		{
			return GetValueOrDefault(0);
		}

		public int GetValueOrDefault(int defaultValue)
		{
			return _hasValue ? _value : defaultValue;
		}

		public override string ToString()
		{
			return HasValue ? _value.ToString() : String.Empty;
		}

		public static implicit operator ComNullableInt(int value)
		{
			return new ComNullableInt(value);
		}
		public static explicit operator int(ComNullableInt value)
		{
			return value.Value;
		}
		public static implicit operator ComNullableInt(Int32? value)
		{
			return new ComNullableInt(value);
		}
		public static explicit operator Int32?(ComNullableInt value)
		{
			// Empty maps to null and a value maps to itself, so a round trip through Int32? keeps
			// both cases.
			return value.HasValue ? new Int32?(value.Value) : null;
		}
	}
}
