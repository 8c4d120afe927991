/*
 * COM-visible pair of age units and an optional age value. ToString, equality and hashing all
 * convert to the data-model PatientAge and defer to it, so they follow that type's rules.
 * SdkPatientAgeExtensions converts the other way, and PatientProxy.Age uses that conversion.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.SDK.Types
{
    /// <summary>
    ///     Encapsulates patient age value and unit definition
    /// </summary>
    [ComVisible(true)]
    [Guid("10AF090F-B5A2-4D91-A5ED-AA726BCFA692")]
    public struct SdkPatientAge
    {
        // Should be public as COM visible struct
        public SdkAgeUnits Units;
        public SdkComNullableInt AgeValue;
        
        public override string ToString()
        {
            return ToOriginalType().ToString();
        }

        public override bool Equals(object obj)
        {
            // Only a boxed SdkPatientAge can be equal; null and other types give false.
            return obj is SdkPatientAge && Equals((SdkPatientAge)obj);
        }

        public bool Equals(SdkPatientAge other)
        {
            // Each comparison builds two PatientAge values. An AgeValue without a value converts
            // to a ComNullableInt without a value.
            return ToOriginalType().Equals(other.ToOriginalType());
        }

        public override int GetHashCode()
        {
            return ToOriginalType().GetHashCode();
        }

        public static bool operator ==(SdkPatientAge left, SdkPatientAge right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(SdkPatientAge left, SdkPatientAge right)
        {
            return !left.Equals(right);
        }

        internal PatientAge ToOriginalType()
        {
            return new PatientAge()
               {
                   AgeValue = AgeValue.ToOriginalType(),
                   Units = Units.ToOriginalType()
               };
        }
    }

    internal static class SdkPatientAgeExtensions
    {
        /// <summary>
        /// Converts field by field, mirroring ToOriginalType, so a round trip keeps both units and
        /// the optional value.
        /// </summary>
        internal static SdkPatientAge ToImportedType(this PatientAge val)
        {
            return new SdkPatientAge()
               {
                   AgeValue = val.AgeValue.ToImportedType(),
                   Units = val.Units.ToImportedType()
               };
        }
    }
}
