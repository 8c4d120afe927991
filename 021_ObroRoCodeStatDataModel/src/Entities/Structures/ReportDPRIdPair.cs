namespace ObroRo.CodeStatDataModel.Entities.Structures
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A pairing of a DPR Id and a report Id, which reference one report within one DPR in a case.
    /// </summary>
    [Guid("C6A40B0D-6ACA-4CE7-9825-A5C2E7F4C9D8")]
    [ComVisible(true)]
    public struct ReportDPRIdPair
    {
        /// <summary>
        /// The Id of a DPR within a case.
        /// </summary>
        public ReferencingEntityId DevicePatientRecordId;

        /// <summary>
        /// The Id of a report within a DPR.
        /// </summary>
        public ReferencingEntityId ReportId;

        /// <summary>
        /// Equality operator for the struct.
        /// </summary>
        /// <param name="pair1">Value on the left.</param>
        /// <param name="pair2">Value on the right.</param>
        /// <returns><see langword="true"/> if the structs are equal, otherwise <see langword="false"/>.</returns>
        public static bool operator ==(ReportDPRIdPair pair1, ReportDPRIdPair pair2)
        {
            // Both operators defer to Equals(ReportDPRIdPair), so ==, != and Equals always agree.
            return pair1.Equals(pair2);
        }

        /// <summary>
        /// Inequality operator for the struct.
        /// </summary>
        /// <param name="pair1">Value on the left.</param>
        /// <param name="pair2">Value on the right.</param>
        /// <returns><see langword="true"/> if the structs are not equal, otherwise <see langword="false"/>.</returns>
        public static bool operator !=(ReportDPRIdPair pair1, ReportDPRIdPair pair2)
        {
            return !pair1.Equals(pair2);
        }

        /// <summary>
        /// Equality method for the struct.
        /// </summary>
        /// <param name="obj">An object.</param>
        /// <returns><see langword="true"/> if the values are equal, otherwise <see langword="false"/>.</returns>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(null, obj))
            {
                return false;
            }

            // Requires the exact type, so a boxed pair compares by its fields. Null or any other
            // type gives false.
            return obj.GetType() == typeof(ReportDPRIdPair) && this.Equals((ReportDPRIdPair)obj);
        }

        /// <summary>
        /// Equality method for explicit implementation of the IEquatable interface.
        /// </summary>
        /// <param name="other">Value to compare.</param>
        /// <returns><see langword="true"/> if the values are equal, otherwise <see langword="false"/>.</returns>
        public bool Equals(ReportDPRIdPair other)
        {
            // Both Ids must match, using ReferencingEntityId's own == operator.
            return other.DevicePatientRecordId == this.DevicePatientRecordId &&
                   other.ReportId == this.ReportId;
        }

        /// <summary>
        /// Gets a hash code for the value.
        /// </summary>
        /// <returns>A hash code.</returns>
        public override int GetHashCode()
        {
            // Overflow in the multiply wraps instead of throwing, even in a checked build.
            unchecked
            {
                int result = this.DevicePatientRecordId.GetHashCode();
                // Multiplying by 397 makes the order of the fields matter. For example, hashes 1
                // and 2 give 1*397 ^ 2 = 399, while the swapped hashes 2 and 1 give 2*397 ^ 1 =
                // 795.
                result = (result * 397) ^ this.ReportId.GetHashCode();
                return result;
            }
        }
    }
}
