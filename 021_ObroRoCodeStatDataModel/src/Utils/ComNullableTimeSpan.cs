namespace ObroRo.CodeStatDataModel.Utils
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The purpose of this structure is to bridge incompatibility between .NET nullable type and the COM world.
    /// It is actually a replica of .NET Nullable&lt;T&gt; type converted in a standalone struct.
    /// It can be used for the exchange, but implicit and explicit conversions operators should be used to
    /// convert it to System.Nullable&lt;T&gt;.
    /// </summary>
    [ComVisible(true)]
    [Guid("08EEC2D5-C077-471D-9E53-38E3B11E70C7")]
    public struct ComNullableTimeSpan : IEquatable<ComNullableTimeSpan>
    {
        /// <summary>
        /// Check whether this struct's instance contains an actual value.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1720:IdentifiersShouldNotContainTypeNames",
            MessageId = "bool",
            Justification = "This is a mirrored type from System.Nullable, so keep names for backward compatibility.")]
        private readonly bool _hasValue;

        /// <summary>
        /// Holds an actual value as a double value.
        /// </summary>
        private readonly double _valueInDays;

        /// <summary>
        /// Initializes a new instance of the ComNullableTimeSpan structure to the specified TimeSpan value.
        /// </summary>
        /// <param name="value">This object contains the TimeSpan value type.</param>
        public ComNullableTimeSpan(TimeSpan value)
        {
            // The span is held as a double count of days. For example, 36 hours is stored as 1.5.
            // Reading it back goes through TimeSpan.FromDays, which in the .NET Framework rounds
            // to the nearest millisecond, so ticks below a millisecond are not kept.
            _valueInDays = value.TotalDays;
            _hasValue    = true;
        }

        /// <summary>
        /// Initializes a new instance of the ComNullableTimeSpan structure to the specified <see cref="Nullable&lt;T&gt;"/> value.
        /// </summary>
        /// <param name="value">This object contains the original <see cref="Nullable&lt;T&gt;"/> value.</param>
        public ComNullableTimeSpan(TimeSpan? value)
        {
            // An empty instance always stores 0.0 days, matching default(ComNullableTimeSpan).
            // Both therefore compare equal and hash alike.
            if (!value.HasValue)
            {
                _hasValue = false;
                _valueInDays = 0.0;
            }
            else
            {
                _hasValue = true;
                _valueInDays = value.Value.TotalDays;
            }
        }

        /// <summary>
        /// Check whether this struct's instance contains an actual value.
        /// </summary>
        public bool HasValue
        {
            get { return _hasValue; }
        }

        /// <summary>
        /// Get this struct's instance in a TimeSpan value type.
        /// </summary>
        public TimeSpan Value
        {
            get
            {
                // An empty instance throws NullReferenceException here, as the explicit TimeSpan
                // conversion documents. GetValueOrDefault avoids the throw.
                if (!this.HasValue)
                {
                    throw new NullReferenceException();
                }

                return TimeSpan.FromDays(_valueInDays);
            }
        }

        /// <summary>
        /// Indicates whether the current object is equivalent to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equivalent to the
        /// <paramref name="other"/>
        /// paramater; otherwise, false.
        /// </returns>
        /// <param name="other">An object with which to compare this object.</param>
        public bool Equals(ComNullableTimeSpan other)
        {
            // Two empty instances are equal whatever days they store, and a filled instance never
            // equals an empty one. Filled values compare as exact doubles.
            return (!_hasValue && !other._hasValue) || (_hasValue && other._hasValue && (other._valueInDays == _valueInDays));
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <returns>
        /// true if <paramref name="obj"/> and this instance are the same type and represent the same value; otherwise, false.
        /// </returns>
        /// <param name="obj">Another object to compare to. </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            // The exact type check means a boxed TimeSpan never equals this struct, even when it
            // holds the same span.
            if (ReferenceEquals(null, obj) || obj.GetType() != typeof(ComNullableTimeSpan))
            {
                return false;
            }

            return Equals((ComNullableTimeSpan)obj);
        }

        /// <summary>
        /// Compare struct instances for equality.
        /// </summary>
        /// <param name="left">First ComNullableTimeSpan object.</param>
        /// <param name="right">Second ComNullableTimeSpan object.</param>
        /// <returns>True if the objects are equals, false otherwise.</returns>
        public static bool operator ==(ComNullableTimeSpan left, ComNullableTimeSpan right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Compare struct instances for inequality.
        /// </summary>
        /// <param name="left">First ComNullableTimeSpan object.</param>
        /// <param name="right">Second ComNullableTimeSpan object.</param>
        /// <returns>True if the objects are not equal, false otherwise.</returns>
        public static bool operator !=(ComNullableTimeSpan left, ComNullableTimeSpan right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            // Empty instances hash to 0, which agrees with Equals treating every empty instance as
            // equal.
            if (!_hasValue)
            {
                return 0;
            }

            return _valueInDays.GetHashCode();
        }

        /// <summary>
        /// Get this struct's instance in a TimeSpan? value type if HasValue is true and the default TimeSpan value otherwise.
        /// </summary>
        /// <returns>This struct's instance converted to a TimeSpan or default TimeSpan if does not have a value.</returns>
        public TimeSpan GetValueOrDefault()
        {
            // default(TimeSpan) is TimeSpan.Zero, so an empty instance reads as a zero span here.
            return GetValueOrDefault(default(TimeSpan));
        }

        /// <summary>
        /// Get this struct's instance in a TimeSpan? value type if HasValue is true and the defaultValue value otherwise.
        /// </summary>
        /// <param name="defaultValue">A value to return in the case of empty struct instance.</param>
        /// <returns>This struct's instance converted to a TimeSpan or defaultValue if does not have a value.</returns>
        public TimeSpan GetValueOrDefault(TimeSpan defaultValue)
        {
            if (!_hasValue)
            {
                return defaultValue;
            }

            return TimeSpan.FromDays(_valueInDays);
        }

        /// <summary>
        /// Returns the text representation of the value of this instance.
        /// </summary>
        /// <returns>
        /// The text representation of the value of this instance, or <see cref="String.Empty"/> if it does not contain a value.
        /// </returns>
        public override string ToString()
        {
            if (!_hasValue)
            {
                // An empty instance prints as an empty string, not as 00:00:00.
                return string.Empty;
            }

            return TimeSpan.FromDays(_valueInDays).ToString();
        }

        /// <summary>
        /// Converts a TimeSpan to a ComNullableTimeSpan.
        /// </summary>
        /// <param name="value">A time interval</param>
        /// <returns>A converted nullable value.</returns>
        public static implicit operator ComNullableTimeSpan(TimeSpan value)
        {
            // This conversion is implicit because every TimeSpan fits. Converting back to TimeSpan
            // is explicit because it throws when the instance is empty.
            return new ComNullableTimeSpan(value);
        }

        /// <summary>
        /// Converts a ComNullableTimeSpan to explicit TimeSpan.
        /// </summary>
        /// <param name="value">A nullable value.</param>
        /// <returns>An actual value.</returns>
        /// <exception cref="System.NullReferenceException">Thrown if the input object has no value.</exception>
        public static explicit operator TimeSpan(ComNullableTimeSpan value)
        {
            return value.Value;
        }

        /// <summary>
        /// Converts a <see cref="Nullable&lt;TimeSpan&gt;"/> to a ComNullableTimeSpan.
        /// </summary>
        /// <param name="value">A <see cref="Nullable&lt;TimeSpan&gt;"/> object.</param>
        /// <returns>A converted nullable value.</returns>
        public static implicit operator ComNullableTimeSpan(TimeSpan? value)
        {
            // A null TimeSpan? becomes an empty instance rather than throwing.
            return new ComNullableTimeSpan(value);
        }

        /// <summary>
        /// Converts a ComNullableTimeSpan to a <see cref="Nullable&lt;TimeSpan&gt;"/>.
        /// </summary>
        /// <param name="value">A ComNullableTimeSpan object.</param>
        /// <returns><see cref="Nullable&lt;TimeSpan&gt;"/></returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
            Justification = "This type is a struct, so dispose isn't needed.")]
        public static explicit operator TimeSpan?(ComNullableTimeSpan value)
        {
            // An empty instance maps to a null TimeSpan? without an exception. A filled one comes
            // back through Value, rounded as described above.
            if (!value._hasValue)
            {
                return default(TimeSpan?);
            }

            return new TimeSpan?(value.Value);
        }
    }
}
