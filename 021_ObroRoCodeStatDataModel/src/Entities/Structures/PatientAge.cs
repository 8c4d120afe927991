/*
 * A COM-visible value type pairing an age unit with a nullable integer age. Two ages are equal
 * when both Units and AgeValue match, AgeValue being compared with its own == operator. Every age
 * without a value hashes to 0, whatever its unit. ToString fills a localized format string with
 * the value and the unit's localized name.
 */
using System;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Entities.Structures
{
   [Guid("C9A3968A-CFE5-44A2-95D7-0A0848FB019C")]
   [ComVisible(true)]
   public struct PatientAge : IEquatable<PatientAge>
   {
      public AgeUnits Units;
      public ComNullableInt AgeValue;        

      public override string ToString()
      {
         return string.Format(LocalizableStrings.PatientAgeFormatString, AgeValue, Units.ToLocalizedString());
      }

      #region Equals members

      public override bool Equals(object obj)
      {
         if (ReferenceEquals(null, obj))
            return false;

         // This exact type test rejects every boxed value that is not a PatientAge, so the
         // unboxing cast below cannot fail.
         if (obj.GetType() != typeof (PatientAge))
            return false;

         return Equals((PatientAge) obj);
      }

      public bool Equals(PatientAge other)
      {
         return Equals(other.Units, Units) && other.AgeValue == AgeValue;
      }

      public override int GetHashCode()
      {
         unchecked
         {
            if (!AgeValue.HasValue)
               return 0;

            // Multiplying the unit's hash by 397 before the XOR keeps, for example, unit 1 with
            // age 2 apart from unit 2 with age 1. The unchecked block lets the product wrap
            // instead of throwing if the build checks arithmetic.
            return (Units.GetHashCode()*397) ^ AgeValue.Value;
         }
      }

      public static bool operator ==(PatientAge left, PatientAge right)
      {
         return left.Equals(right);
      }

      public static bool operator !=(PatientAge left, PatientAge right)
      {
         return !left.Equals(right);
      }

      #endregion
   }
}
