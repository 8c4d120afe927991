/*
 * Holds CPR sample point settings as four separate fields and packs them back into
 * CPRSamplePointFlags through ComposeFlags. Empty is obtained by unpacking the packed empty flags.
 * Equality, hashing and both operators compare all four fields, so equal values always produce
 * equal hashes.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStatDataModel.Entities.Structures
{
    /// <summary>
    /// Unpacked version of CPRSamplePointFlags, easier to read/write non-bit manipulation code
    /// </summary>
    [ComVisible(true)]
    [Guid("05B3403F-B8C1-4CE4-B256-491D2045CE50")]
    public struct CPRSamplePointInfo : IEquatable<CPRSamplePointInfo>
    {
        public bool ValidDataState;
        public bool CPRPrompted;
        public CPREventCType CEventType;
        public CPREventVType VEventType;

        /// <summary>
        /// Derived by unpacking CPRSamplePointFlags.Empty, so it holds what that packed value
        /// decodes to, which need not match default field values.
        /// </summary>
        public static readonly CPRSamplePointInfo Empty = CPRSamplePointFlags.Empty.ToCPRSamplePointInfo();

        public CPRSamplePointFlags ToCPRSamplePointFlags()
        {
            return CPRSamplePointFlagsExtensions.ComposeFlags(ValidDataState, CPRPrompted, CEventType, VEventType);
        }


        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // Exact type check, so any boxed value of another type returns false.
            if (obj.GetType() != typeof(CPRSamplePointInfo)) return false;
            return Equals((CPRSamplePointInfo)obj);
        }


        public bool Equals(CPRSamplePointInfo other)
        {
            return other.ValidDataState.Equals(ValidDataState)
                   && other.CPRPrompted.Equals(CPRPrompted)
                   && Equals(other.CEventType, CEventType)
                   && Equals(other.VEventType, VEventType);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = ValidDataState.GetHashCode();
                // Multiplying by 397 before each XOR makes field order affect the hash; unchecked
                // lets the product wrap on overflow instead of throwing.
                result = result * 397 ^ CPRPrompted.GetHashCode();
                result = result * 397 ^ CEventType.GetHashCode();
                result = result * 397 ^ VEventType.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// Delegates to the typed Equals, so comparing two structs does not box them.
        /// </summary>
        public static bool operator ==(CPRSamplePointInfo left, CPRSamplePointInfo right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CPRSamplePointInfo left, CPRSamplePointInfo right)
        {
            return !left.Equals(right);
        }

    }
}
