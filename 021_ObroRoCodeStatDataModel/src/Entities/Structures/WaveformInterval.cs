/*
 * An inclusive range of sample indexes, as built by CPRSamplePointsEntity, where LastSample is the
 * last matching sample, compared by value on both ends.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Structures
{
    [ComVisible(true)]
    [Guid("8E8B9197-7EC7-448E-B390-26C2895DC012")]
    public struct WaveformInterval : IEquatable<WaveformInterval>
    {
        public Int32 FirstSample;
        public Int32 LastSample;

        #region Equality members

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // An exact type check, so a boxed value of any other type is never equal.
            if (obj.GetType() != typeof(WaveformInterval)) return false;
            return Equals((WaveformInterval)obj);
        }

        public bool Equals(WaveformInterval other)
        {
            return other.FirstSample == FirstSample && other.LastSample == LastSample;
        }

        public override int GetHashCode()
        {
            // For {1, 2} this gives 397 ^ 2 = 399; unchecked lets the multiplication wrap instead
            // of throwing when FirstSample is large.
            unchecked
            {
                return (FirstSample*397) ^ LastSample;
            }
        }

        public static bool operator ==(WaveformInterval left, WaveformInterval right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(WaveformInterval left, WaveformInterval right)
        {
            return !left.Equals(right);
        }

        #endregion
    }
}
