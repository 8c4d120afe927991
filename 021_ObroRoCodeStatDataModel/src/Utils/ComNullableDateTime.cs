/*
 * A COM-visible struct that mirrors Nullable<DateTime>, holding a presence flag and a DateTime. It
 * converts implicitly from DateTime and DateTime? and implicitly to DateTime?. Converting to a
 * plain DateTime is explicit, because reading an empty instance throws. With no value, it equals
 * other empty instances, hashes to 0 and prints as an empty string.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Utils
{
   /// <summary>
   /// Based on http://stackoverflow.com/questions/804481/how-to-m-imic-nullable-types-in-c-for-value-and-reference-types
   /// 
   /// We should strive to eliminate usages of this class and move to Nullable<T> when the COM visbility issue will be resolved.
   /// </summary>

   [ComVisible(true)]
   [Guid("C7B9C590-0CAE-448A-8AA9-DFFD5767C066")]
   public struct ComNullableDateTime : IEquatable<ComNullableDateTime>
   {
      #region Private

      /// <summary>
      /// This is false in default(ComNullableDateTime), so an uninitialized instance reads as
      /// having no value.
      /// </summary>
      private readonly bool _hasValue;
      private readonly DateTime _value;

      #endregion

      #region Construction

      public ComNullableDateTime(DateTime value)
      {
         _value = value;
         _hasValue = true;
      }

      public ComNullableDateTime(DateTime? value)
      {
         if (!value.HasValue)
         {
            _hasValue = false;
            // With no value, _value holds new DateTime(), which is the same date the parameterless
            // GetValueOrDefault returns.
            _value = new DateTime();
         }
         else
         {
            _hasValue = true;
            _value = value.Value;
         }
      }

      #endregion

      #region Properties

      public bool HasValue
      {
         get { return _hasValue; }
      }

      public DateTime Value
      {
         get
         {
            // Reading Value with no date throws NullReferenceException. Check HasValue or call
            // GetValueOrDefault to avoid this.
            if (!HasValue)
               throw new NullReferenceException();

            return _value;
         }
      }

      #endregion

      #region 'operators' (Equals & GetHashCode & GetValueOrDefault, ToString)

      public bool Equals(ComNullableDateTime other)
      {
         // Two empty instances are equal, and an empty one never equals a set one. Otherwise
         // DateTime's == compares ticks only, so equal ticks with a different Kind still match.
         return !HasValue && !other.HasValue ||
                HasValue && other.HasValue && other.Value == Value;
      }

      public override bool Equals(object obj)
      {
         if (ReferenceEquals(null, obj))
            return false;

         if (obj.GetType() != typeof (ComNullableDateTime))
            return false;

         return Equals((ComNullableDateTime) obj);
      }

      public static bool operator ==(ComNullableDateTime left, ComNullableDateTime right)
      {
         return left.Equals(right);
      }

      public static bool operator !=(ComNullableDateTime left, ComNullableDateTime right)
      {
         return !left.Equals(right);
      }

      public override int GetHashCode()
      {
         // Returning 0 for every empty instance keeps the hash consistent with all empties being
         // equal.
         return HasValue ? _value.GetHashCode() : 0;
      }

      public DateTime GetValueOrDefault()
      {
         return GetValueOrDefault(new DateTime());
      }

      public DateTime GetValueOrDefault(DateTime defaultValue)
      {
         if (!_hasValue)
            return defaultValue;
         return _value;
      }

      public override string ToString()
      {
         if (!HasValue)
            return string.Empty;

         return _value.ToString();
      }

      public string ToString(string format)
      {
         if (!HasValue)
            return string.Empty;

         return _value.ToString(format);
      }

      #endregion

      #region Implicit/explicit conversions

      public static implicit operator ComNullableDateTime(DateTime value)
      {
         return new ComNullableDateTime(value);
      }

      /// <summary>
      /// This goes through Value, so casting an empty instance throws NullReferenceException.
      /// </summary>
      public static explicit operator DateTime(ComNullableDateTime value)
      {
         return value.Value;
      }

      public static implicit operator ComNullableDateTime(DateTime? value)
      {
         return new ComNullableDateTime(value);
      }

      public static implicit operator DateTime?(ComNullableDateTime value)
      {
         // An empty instance becomes a null DateTime?, so passing it through DateTime? and back
         // keeps the no-value state.
         if (!value.HasValue)
            return new DateTime?();
         return value.Value;
      }

      #endregion
   }
}
