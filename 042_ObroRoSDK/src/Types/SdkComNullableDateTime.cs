/*
 * Holds a COM-visible nullable date-time: a flag records whether a DateTime is present, and
 * equality, hashing, formatting and conversions all check that flag first.
 */
namespace ObroRo.SDK.Types
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// The fixed Guid gives COM clients a stable identifier for this struct.
  /// </summary>
  [ComVisible(true)]
  [Guid("24A7A334-5ADD-40C6-83EE-C7E20A8E1906")]
  public struct SdkComNullableDateTime
  {
    /// <summary>
    /// Since this is a struct, default(SdkComNullableDateTime) leaves this false, so an
    /// uninitialized instance reads as empty.
    /// </summary>
    private readonly bool _hasValue;

    private readonly DateTime _value;

    public SdkComNullableDateTime(DateTime value)
    {
      this._value = value;
      this._hasValue = true;
    }

    public SdkComNullableDateTime(DateTime? value)
    {
      if(value == null)
      {
        this._hasValue = false;
        // Zeroing the stored value makes an empty instance identical, field by field, to
        // default(SdkComNullableDateTime).
        this._value = default(DateTime);
      }
      else
      {
        this._hasValue = true;
        this._value = value.Value;
      }
    }

    public bool HasValue
    {
      get
      {
        return this._hasValue;
      }
    }

    public DateTime Value
    {
      get
      {
        if(!this.HasValue)
        {
          // Reading Value on an empty instance throws NullReferenceException.
          throw new NullReferenceException();
        }

        return this._value;
      }
    }

    #region Equality impl

    /// <summary>
    /// Two empty instances are equal, and an empty and a set instance never are. Set instances
    /// compare with DateTime ==, which compares ticks and ignores Kind.
    /// </summary>
    public bool Equals(SdkComNullableDateTime other)
    {
      return
        (
          (!this.HasValue && !other.HasValue)
          ||
          (this.HasValue && other.HasValue && (other.Value == this.Value))
        );
    }

    public override bool Equals(object obj)
    {
      if(object.ReferenceEquals(null, obj))
      {
        return false;
      }

      // This is an exact type check, so a boxed DateTime or DateTime? never compares equal, even
      // though implicit conversions from both exist.
      if(obj.GetType() != typeof(SdkComNullableDateTime))
      {
        return false;
      }

      return this.Equals((SdkComNullableDateTime)obj);
    }

    public static bool operator ==(SdkComNullableDateTime left, SdkComNullableDateTime right)
    {
      return left.Equals(right);
    }

    public static bool operator !=(SdkComNullableDateTime left, SdkComNullableDateTime right)
    {
      return !left.Equals(right);
    }

    public override int GetHashCode()
    {
      if (!this.HasValue)
      {
        // Empty instances all hash to 0, which is consistent with their being equal to each other.
        return 0;
      }
      return this._value.GetHashCode();
    }

    #endregion

    #region Utility Methods

    public DateTime GetValueOrDefault()
    {
      return this.GetValueOrDefault(default(DateTime));
    }

    public DateTime GetValueOrDefault(DateTime defaultValue)
    {
      // This reads the field directly, so an empty instance returns the default value instead of
      // throwing.
      return !this._hasValue ? defaultValue : this._value;
    }

    public override string ToString()
    {
      if (!this.HasValue)
      {
        // An empty instance formats as an empty string instead of throwing.
        return string.Empty;
      }
      return this._value.ToString();
    }

    public string ToString(string format)
    {
      if (!this.HasValue)
      {
        return string.Empty;
      }
      return this._value.ToString(format);
    }
    #endregion

    #region Explicit and implicit cast operations

    public static implicit operator SdkComNullableDateTime(DateTime value)
    {
      return new SdkComNullableDateTime(value);
    }

    /// <summary>
    /// This conversion is explicit because it throws NullReferenceException on an empty value.
    /// </summary>
    public static explicit operator DateTime(SdkComNullableDateTime value)
    {
      return value.Value;
    }

    public static implicit operator SdkComNullableDateTime(DateTime? value)
    {
      return new SdkComNullableDateTime(value);
    }

    /// <summary>
    /// Empty maps to null, so this round-trips with the DateTime? constructor.
    /// </summary>
    public static explicit operator DateTime?(SdkComNullableDateTime value)
    {
      return value.HasValue ? (DateTime?)value.Value : null;
    }
    #endregion
  }
}
