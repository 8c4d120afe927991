/*
 * Builds a read-only summary of one cardiac arrest record from a database row. It keeps the
 * user-entered incident and patient identifiers and a set of flags that say which arrest data
 * fields hold a real value. Each flag is computed once in the constructor: a column is read
 * through DataFieldHelper.GetNullableDataField with a sentinel fallback, and the result is
 * compared with that sentinel. None of the field values themselves are kept.
 */
using System;
using System.Data;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.ReportsDataModel.Entities
{
    public class CardiacArrestIncompleteCaseEntity : ICardiacArrestIncompleteCaseEntity
    {
        /// <summary>
        /// Throws ArgumentNullException for a null record; otherwise every column named below is
        /// read from the record during construction.
        /// </summary>
        public CardiacArrestIncompleteCaseEntity(IDataRecord dataRecord)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }

            // The as cast yields null when the column holds DBNull or any non-string value, so
            // both identifiers may be null.
            IncidentId = dataRecord["UserEnteredIncidentID"] as string;
            PatientId = dataRecord["UserEnteredPatientID"] as string;

            // Set to true unconditionally, without reading any column.
            ConfirmedArrestIsAvailable = true;
            // Each flag is true only when the value read differs from the sentinel passed as
            // fallback; for example, a ROSC column that comes back as CardiacROSC.Unspecified
            // gives false.
            ResuscitationAttemptedIsAvailable = DataFieldHelper.GetNullableDataField(dataRecord["ResuscitationAttempted"], CardiacResuscitationAttempted.Unspecified) != CardiacResuscitationAttempted.Unspecified;
            CardiacEtiologyIsAvailable = DataFieldHelper.GetNullableDataField(dataRecord["EtiologyFlag"], CardiacEtiologyFlag.Unspecified) != CardiacEtiologyFlag.Unspecified;
            ArrestWitnessedIsAvailable = DataFieldHelper.GetNullableDataField(dataRecord["ArrestWitnessedByID"], NonRemovableSelectionItemId.None) != NonRemovableSelectionItemId.None;
            InitialRhythmIsAvailable = DataFieldHelper.GetNullableDataField(dataRecord["InitialRhythmID"], NonRemovableSelectionItemId.None) != NonRemovableSelectionItemId.None;
            BystanderCPRIsAvailable = DataFieldHelper.GetNullableDataField(dataRecord["BystanderCPR"], CardiacBystanderCPR.Unspecified) != CardiacBystanderCPR.Unspecified;
            ROSCIsAvailable = DataFieldHelper.GetNullableDataField(dataRecord["ROSC"], CardiacROSC.Unspecified) != CardiacROSC.Unspecified;
        }

        public string IncidentId { get; private set; }

        public string PatientId { get; private set; }

        public bool ConfirmedArrestIsAvailable { get; private set; }

        public bool ResuscitationAttemptedIsAvailable { get; private set; }

        public bool CardiacEtiologyIsAvailable { get; private set; }

        public bool ArrestWitnessedIsAvailable { get; private set; }

        public bool InitialRhythmIsAvailable { get; private set; }

        public bool BystanderCPRIsAvailable { get; private set; }

        public bool ROSCIsAvailable { get; private set; }
    }
}
