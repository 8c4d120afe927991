/*
 * Builds case summary report data from one case entity, wrapping its case, patient, incident,
 * outcome and cardiac parts in report entities during construction. Responders are normalised to
 * one entry per nonzero ResponderNumber value: the incident's responder when it has one with that
 * number, a default entry otherwise. Four helpers walk the custom field enums for patient,
 * response, cardiac and outcome and keep only fields whose entity reports IsVisible. Every
 * property is assigned once in the constructor and has a private setter, so nothing outside the
 * class reassigns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.ReportsDataModel.ReportData {
    public class CaseSummaryReportData : CaseReportData , ICaseSummaryReportData {
        public CaseSummaryReportData( ICaseEntity caseEntity ) : base( caseEntity ) {
            CaseSummaryDetails = new CaseSummaryReportEntity( caseEntity );
            PatientSummaryDetails = new PatientSummaryReportEntity( caseEntity.Patient );
            ResponseSummaryDetails = new ResponseSummaryReportEntity( caseEntity.Incident );
            OutcomeSummaryDetails = new OutcomeSummaryReportEntity( caseEntity.Outcome );
            CardiacSummaryDetails = new CardiacSummaryReportEntity( caseEntity.Cardiac );

            var responders = new List<IResponderSummaryReportEntity>( );
            // Enum.GetValues returns values ordered by underlying value and 0 is skipped, so the
            // list follows responder number order; e.g. if the enum held 0, 1 and 2 and the
            // incident had only responder 2, the list would be a default for 1 followed by the
            // real responder 2.
            foreach ( ResponderNumber responderNumber in Enum.GetValues( typeof( ResponderNumber ) ) ) {
                int number = (int)responderNumber;
                if ( number != 0 ) {
                    // SingleOrDefault throws InvalidOperationException if two responders share a
                    // number, so responder numbers must be unique within an incident.
                    IResponderEntity responder = caseEntity.Incident.Responders.SingleOrDefault( it => (int)it.ResponderNumber == number );
                    if ( responder != null ) {
                        responders.Add( new ResponderSummaryReportEntity( responder ) );
                    } else {
                        // A missing responder still gets an entry built from the number alone, so
                        // the list length depends only on the enum, not on the incident.
                        responders.Add( ResponderSummaryReportEntity.CreateDefault( number ) );
                    }
                }
            }
            RespondersDetails = responders;

            TransportResponseEntityDetails = new TransportResponseEntity( caseEntity.Incident );
            PatientCustomFieldsDetails = BuildPatientCustomFields( caseEntity.Patient );
            ResponseCustomFieldsDetails = BuildResponseCustomFields( caseEntity.Incident );
            CardiacCustomFieldsDetails = BuildCardiacCustomFields( caseEntity.Cardiac );
            OutcomeCustomFieldsDetails = BuildOutcomeCustomFields( caseEntity.Outcome );
            // StorageType is read through a cast to IEntity, so the case entity must also
            // implement IEntity or the cast throws InvalidCastException.
            StorageType = ( (IEntity)caseEntity ).RepositorySession.StorageType;
        }

        /// <summary>
        /// The loop starts at index 1, so the first value in Enum.GetValues order (the lowest
        /// underlying value) never becomes a field; e.g. a four-value enum yields at most three
        /// fields.
        /// </summary>
        private static IEnumerable<ICustomFiledEntity> BuildPatientCustomFields( IPatientEntity patientEntity ) {
            Array values = Enum.GetValues( typeof( CustomPatientField ) );
            var fields = new List<ICustomFiledEntity>( );
            for ( int i = 1 ; i < values.Length ; i++ ) {
                var field = new PatientCustomFieldEntity( patientEntity , (CustomPatientField)values.GetValue( i ) );
                // Only visible fields are kept, so the returned list can be empty but is never
                // null.
                if ( field.IsVisible ) {
                    fields.Add( field );
                }
            }
            return fields;
        }

        /// <summary>
        /// Same pattern as the patient helper, skipping the first CustomResponseField value and
        /// keeping only visible fields.
        /// </summary>
        private static IEnumerable<ICustomFiledEntity> BuildResponseCustomFields( IIncidentEntity incidentEntity ) {
            Array values = Enum.GetValues( typeof( CustomResponseField ) );
            var fields = new List<ICustomFiledEntity>( );
            for ( int i = 1 ; i < values.Length ; i++ ) {
                var field = new ResponseCustomFieldEntity( incidentEntity , (CustomResponseField)values.GetValue( i ) );
                if ( field.IsVisible ) {
                    fields.Add( field );
                }
            }
            return fields;
        }

        /// <summary>
        /// Same pattern for CustomCardiacField, with each field wrapped in
        /// CurdiacCustomFieldEntity.
        /// </summary>
        private static IEnumerable<ICustomFiledEntity> BuildCardiacCustomFields( ICardiacEntity cardiacEntity ) {
            Array values = Enum.GetValues( typeof( CustomCardiacField ) );
            var fields = new List<ICustomFiledEntity>( );
            for ( int i = 1 ; i < values.Length ; i++ ) {
                var field = new CurdiacCustomFieldEntity( cardiacEntity , (CustomCardiacField)values.GetValue( i ) );
                if ( field.IsVisible ) {
                    fields.Add( field );
                }
            }
            return fields;
        }

        /// <summary>
        /// Same pattern for CustomOutcomeField, skipping its first value.
        /// </summary>
        private static IEnumerable<ICustomFiledEntity> BuildOutcomeCustomFields( IOutcomeEntity outcomeEntity ) {
            Array values = Enum.GetValues( typeof( CustomOutcomeField ) );
            var fields = new List<ICustomFiledEntity>( );
            for ( int i = 1 ; i < values.Length ; i++ ) {
                var field = new OutcomeCustomFieldEntity( outcomeEntity , (CustomOutcomeField)values.GetValue( i ) );
                if ( field.IsVisible ) {
                    fields.Add( field );
                }
            }
            return fields;
        }

        public ICaseSummaryReportEntity CaseSummaryDetails { get; private set; }

        public IPatientSummaryReportEntity PatientSummaryDetails { get; private set; }

        public IResponseSummaryReportEntity ResponseSummaryDetails { get; private set; }

        public IOutcomeSummaryReportEntity OutcomeSummaryDetails { get; private set; }

        public ICardiacSummaryReportEntity CardiacSummaryDetails { get; private set; }

        public IEnumerable<IResponderSummaryReportEntity> RespondersDetails { get; private set; }

        public IEnumerable<ICustomFiledEntity> PatientCustomFieldsDetails { get; private set; }

        public IEnumerable<ICustomFiledEntity> ResponseCustomFieldsDetails { get; private set; }

        public IEnumerable<ICustomFiledEntity> OutcomeCustomFieldsDetails { get; private set; }

        public IEnumerable<ICustomFiledEntity> CardiacCustomFieldsDetails { get; private set; }

        public ITransportResponseEntity TransportResponseEntityDetails { get; private set; }

        public CaseStorageType StorageType { get; private set; }
    }
}
