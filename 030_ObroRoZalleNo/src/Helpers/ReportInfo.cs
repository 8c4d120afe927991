using System;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.ZalleNo.Helpers {
    /// <summary>
    /// Compares ReportExtendedId values by their DevicePatientRecordId and ReportId.
    /// </summary>
    internal class ReportInfoComparer : IEqualityComparer<ReportExtendedId> {
        public bool Equals(ReportExtendedId x, ReportExtendedId y) {
            // This check also makes two null ids equal.
            if (ReferenceEquals(x, y)) return true;
            // Exactly one null never matches.
            if (x == null || y == null) return false;

            return x.DevicePatientRecordId == y.DevicePatientRecordId && x.ReportId == y.ReportId;
        }

        public int GetHashCode(ReportExtendedId reportExtendedId) {
            // Standard EqualsComparer.
            if (reportExtendedId == null) throw new ArgumentNullException("reportExtendedId");

            // Ids that are equal under Equals must also have equal Runtime values, or dictionary
            // lookups miss. XOR ignores which id is which, so swapping the two gives the same
            // hash: a collision, not an error.
            return (reportExtendedId.DevicePatientRecordId.Runtime ^ reportExtendedId.ReportId.Runtime).GetHashCode();
        }
    }

    /// <summary>
    /// Extends the data collections as used in the DataModel for reports to also include dependency on DevicePatientRecordEntity.. 
    /// </summary>
    internal class ReportData<T> : Dictionary<ReportExtendedId, T> {

        // ===========================================================================================================================
        #region Constructors

        /// <summary>
        /// Ctor.
        /// </summary>
        public ReportData()
            : base(new ReportInfoComparer()) {
        }

        #endregion
    }

    /// <summary>
    /// This is the key for ReportData. Two instances with the same record and report ids address
    /// the same entry, so a second Add with that pair throws.
    /// </summary>
    internal class ReportExtendedId {

        // ===========================================================================================================================
        #region Constructors

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="dprId">copy by ref.</param>
        /// <param name="reportId">copy by ref.</param>
        public ReportExtendedId(ReferencingEntityId dprId, ReferencingEntityId reportId) {
            DevicePatientRecordId = dprId;
            ReportId = reportId;
        }

        #endregion
        // ===========================================================================================================================
        #region Public ReportExtendedId members

        public ReferencingEntityId DevicePatientRecordId { get; private set; }

        public ReferencingEntityId ReportId { get; private set; }

        #endregion

    }
}
