using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.SDK.Types
{
    /// <summary>
    ///     Provides support for representing nullable integer value with int type having int semantics
    /// </summary>
    [ComVisible(true)]
    [Guid("DA0D40D4-843F-4DF9-A24A-9D57B67C8C7D")]
    public struct SdkComNullableInt
    {
        /// <summary>
        /// For a default or unassigned instance _hasValue is false, so such an instance means "no
        /// value".
        /// </summary>
        private readonly bool _hasValue;
        private readonly int _value;

        /// <summary>
        ///     Represents nullable int value by initializing it with int value
        /// </summary>
        /// <param name="value">
        ///     The int value to initialize SdkComNullableInt with.
        /// </param>
        public SdkComNullableInt(int value)
        {
            this._value = value;
            this._hasValue = true;
        }

        /// <summary>
        ///     Represents nullable int value by initializing it with nullable int value
        /// </summary>
        /// <param name="value">
        ///     The int? value to initialize SdkComNullableInt with.
        /// </param>
        public SdkComNullableInt(int? value)
        {
            if (value == null)
            {
                this._hasValue = false;
                // Zero keeps empty instances identical field by field. Equals and GetHashCode
                // ignore this field when there is no value.
                this._value = 0;
            }
            else
            {
                this._hasValue = true;
                this._value = value.Value;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the instance has got value
        /// </summary>
        public bool HasValue
        {
            get { return _hasValue; }
        }

        /// <summary>
        ///     Gets the value stored
        /// </summary>
        /// <exception cref="System.NullReferenceException">
        ///     The exception is thrown if value is retrieved from SdkComNullableInt object which has no value.
        /// </exception>
        public int Value
        {
            get
            {
                if (!HasValue)
                {
                    // Throws NullReferenceException, unlike Nullable<int>, which throws
                    // InvalidOperationException. The explicit conversion to int goes through here
                    // and throws the same way.
                    throw new NullReferenceException();
                }
                return this._value;
            }
        }

        /// <summary>
        ///     Compares this instance to another object
        /// </summary>
        /// <param name="other">
        ///     The object to compare this one with.
        /// </param>
        /// <returns>
        ///     true - if both objects equals in their semantics; false - otherwise
        /// </returns>
        public bool Equals(SdkComNullableInt other)
        {
            // Two empty instances are equal whatever the stored field holds. An empty instance
            // never equals one holding 0.
            return (!this.HasValue && !other.HasValue)
                   ||
                   (this.HasValue && other.HasValue && other.Value == this.Value);
        }

        /// <summary>
        ///     Compares this instance to another object
        /// </summary>
        /// <param name="obj">
        ///     The object to compare this one with.
        /// </param>
        /// <returns>
        ///     true - if passed object is equals to this one in its semantics; false - otherwise
        /// </returns>
        public override bool Equals(object obj)
        {
            // Short-circuit null and incompatible objects
            if (ReferenceEquals(null, obj)
                || obj.GetType() != typeof(SdkComNullableInt))
            {
                return false;
            }
            return Equals((SdkComNullableInt)obj);
        }

        /// <summary>
        ///     Equality operator.
        /// </summary>
        public static bool operator ==(SdkComNullableInt left, SdkComNullableInt right)
        {
            return left.Equals(right);
        }

        /// <summary>
        ///     Inequality operator.
        /// </summary>
        public static bool operator !=(SdkComNullableInt left, SdkComNullableInt right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        ///     Gets hash code
        /// </summary>
        /// <returns>
        ///     Instance hash code
        /// </returns>
        public override int GetHashCode()
        {
            // An empty instance hashes to 0, the same as a stored 0, yet the two still differ
            // under Equals.
            return HasValue ? _value.GetHashCode() : 0;
        }

        /// <summary>
        ///     Retrieves value stored or default(value type) if NullableInt has no value.
        /// </summary>
        /// <returns>
        ///     Retrieved value or 0
        /// </returns>
        public int GetValueOrDefault()
        {
            return GetValueOrDefault(0);
        }

        /// <summary>
        ///     Retrieves value stored or default(value type) if NullableInt has no value.
        /// </summary>
        /// <param name="defaultValue">
        ///     Value to return if NullableInt does not hold any value.
        /// </param>
        /// <returns>
        ///     Retrieved value
        /// </returns>
        public int GetValueOrDefault(int defaultValue)
        {
            return _hasValue ? _value : defaultValue;
        }

        /// <summary>
        ///     Returns a human readable string.
        /// </summary>
        /// <returns>
        ///     Human readable representation of the object.
        /// </returns>
        public override string ToString()
        {
            // An empty instance gives an empty string. A value is formatted in the current
            // culture; for example, -5 gives "-5".
            if (!this.HasValue)
            {
                return string.Empty;
            }
            return this._value.ToString();
        }

        /// <summary>
        ///     Implicit conversion of int to SdkComNullableInt.
        /// </summary>
        public static implicit operator SdkComNullableInt(int value)
        {
            // Pass value to value holder constructor
            return new SdkComNullableInt(value);
        }

        /// <summary>
        ///     Explicit conversion of SdkComNullableInt to int.
        /// </summary>
        public static explicit operator int(SdkComNullableInt value)
        {
            // Retrieve value with check for NULL reference
            return value.Value;
        }

        /// <summary>
        ///     Implicit conversion of NullableInt to SdkComNullableInt.
        /// </summary>
        public static implicit operator SdkComNullableInt(int? value)
        {
            // Pass value to value holder constructor
            return new SdkComNullableInt(value);
        }

        /// <summary>
        ///     Explicit conversion of SdkComNullableInt to NullableInt.
        /// </summary>
        public static explicit operator int?(SdkComNullableInt value)
        {
            // Check for null and create nullable value
            if (!value.HasValue)
            {
                return null;
            }
            return new Nullable<int>(value.Value);
        }
        #region Internal stuff

        internal ComNullableInt ToOriginalType()
        {
            // Converts through int?, so an empty instance stays empty in the data model type.
            int? val = !HasValue ? (int?)null : Value;
            return new ComNullableInt(val);
        }

        #endregion
    }

    internal static class SdkComNullableIntExtensions
    {
        internal static SdkComNullableInt ToImportedType(this ComNullableInt val)
        {
            // Converts through int?, so an empty data model value stays empty here.
            int? nint = val.HasValue ? val.Value : (int?)null;
            return new SdkComNullableInt(nint);
        }
    }
}
