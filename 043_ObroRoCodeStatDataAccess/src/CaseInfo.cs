/*
 * Reads the two user-entered identifiers of a case from one data record into read-only strings.
 * Missing or database-null fields become empty strings, and all other values are trimmed.
 */
using System;
using System.Data;

using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Determines data about a single case. Used while loading case headers
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
                                                     "CA1031:DoNotCatchGeneralExceptionTypes",
                                                     Justification = "Reviewed. Suppression is OK here.")]
    internal class CaseInfo
    {
        public CaseInfo(IDataRecord dataRecord)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }

            UserEnteredIncidentId   = GetNullableString(dataRecord["UserEnteredIncidentID"]);
            UserEnteredPatientId   = GetNullableString(dataRecord["UserEnteredPatientID"]);
        }

        /// <summary>
        /// A null reference and DBNull both yield String.Empty, so the properties are never null.
        /// Any other value is converted with ToString and trimmed at both ends, so a stored "  P-17
        /// " becomes "P-17". Both fields are read once, in the constructor, which throws on a null
        /// record.
        /// </summary>
        private static string GetNullableString(object dataField)
        {
            if (dataField != null && !Convert.IsDBNull(dataField))
            {
                return dataField.ToString().Trim();
            }

            return String.Empty;
        }

        /// <summary>
        /// Gets case description information
        /// </summary>
        public string UserEnteredIncidentId { get; private set; }

        /// <summary>
        /// Gets patient ID
        /// </summary>
        public string UserEnteredPatientId { get; private set; }
    }
}
