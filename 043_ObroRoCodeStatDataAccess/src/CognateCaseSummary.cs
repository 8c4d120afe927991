/*
 * Copies one row of an IDataReader into an immutable case summary. The summary holds the case's
 * persistent ID, its patient and incident IDs, and two flags saying how the case was matched.
 */
using System;
using System.Data;

using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataAccess
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
                                                     "CA1031:DoNotCatchGeneralExceptionTypes",
                                                     Justification = "Reviewed. Suppression is OK here.")]
	internal class CognateCaseSummary : ICognateCaseSummary
    {
        public CognateCaseSummary(IDataReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

			// The casts require CaseID to hold a non-null int and both match columns to hold
			// non-null booleans; a DBNull there makes the cast throw InvalidCastException. The two
			// ID strings instead go through DataFieldHelper with String.Empty as their fallback.
			this.CasePersistentId        = (int)reader["CaseID"];
			this.PatientId               = DataFieldHelper.GetNullableDataField(reader["PatientID"],   String.Empty);
			this.IncidentId              = DataFieldHelper.GetNullableDataField(reader["IncidentID"],  String.Empty);
			this.MatchByPatientAndIncidentId  = (bool)reader["MatchByPatientAndIncidentID"];
			this.MatchByDprIdOrRecordId       = (bool)reader["MatchByDPRIDorRecordID"];
        }

        public int CasePersistentId { get; private set; }

        public string PatientId { get; private set; }

		public string IncidentId { get; private set; }

		public bool MatchByPatientAndIncidentId { get; private set; }

		public bool MatchByDprIdOrRecordId { get; private set; }
    }
}
