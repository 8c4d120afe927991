/*
 * Writes one case and everything attached to it to the database, passing the same SqlTransaction
 * to every DatabaseHelper call. Before most inserts it pushes a rollback command for the affected
 * entity onto the TransactionContext, so the in-memory entities can be rolled back if the
 * transaction fails. The case row goes first, followed by its outcome, patient, incident, cardiac
 * data, comments, attachments, device records and events. Reports are added in a later pass, and
 * event-to-report and report-to-report bindings come last, after every event and report of the
 * case is written.
 */
namespace ObroRo.CodeStatDataAccess
{
    #region

    using System.Data.SqlClient;
    using System.IO.Compression;

    using ObroRo.CodeStatDataAccess.Abstract;
    using ObroRo.CodeStatDataAccess.Helpers;
    using ObroRo.CodeStatDataAccess.Helpers.Transaction;
    using ObroRo.CodeStatDataModel;
    using ObroRo.CodeStatDataModel.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;


    #endregion

    /// <summary>
    ///     Defines the implementation of the <see cref="IDatabaseRepositorySession" /> which represents a working
    ///     repository session based on database representation of the data model.
    /// </summary>
    internal partial class DatabaseRepositorySession : IDatabaseRepositorySession
    {
        #region Methods

        /// <summary>
        ///     Adds the case.
        /// </summary>
        /// <param name="case">The entity.</param>
        /// <param name="transaction">The transaction.</param>
        /// <param name="entityChangeTransaction">
        ///     The entity change transaction. Contains the commends for rolling back transaction
        ///     which performs changes on an entity.
        /// </param>
        private void AddCase(ICaseEntity @case, SqlTransaction transaction, TransactionContext entityChangeTransaction)
        {
            // The case is the only entity here that gets both an id and a revision rollback
            // command; child rows below get only id rollbacks. Pushing them before the insert
            // means they are already registered if DatabaseHelper.AddCase throws.
            entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(@case));
            entityChangeTransaction.PushCommand(new RollbackEntityRevisionCommand(@case));

            // The case row is written before any child, and the comment and attachment inserts
            // further down read @case.Id.Persistent only after this call has run.
            DatabaseHelper.AddCase(transaction, LoggedUser.SessionId, @case);

            // Outcome, patient, incident, cardiac, location and associated device go through
            // AddOrUpdate calls and get no rollback command of their own. Any of these left null
            // is skipped.
            var outcomeEntity = @case.Outcome;
            if (outcomeEntity != null)
            {
                DatabaseHelper.AddOrUpdateOutcome(transaction, LoggedUser.SessionId, outcomeEntity);
            }

            var patientEntity = @case.Patient;
            if (patientEntity != null)
            {
                // The patient's address row is inserted before the patient itself, and only the
                // address gets an id rollback command.
                if (patientEntity.Address != null)
                {
                    entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(patientEntity.Address));
                    DatabaseHelper.AddAddress(transaction, LoggedUser.SessionId, patientEntity.Address);
                }

                DatabaseHelper.AddOrUpdatePatient(transaction, LoggedUser.SessionId, patientEntity);
            }

            var incidentEntity = @case.Incident;
            if (incidentEntity != null)
            {
                // As with the patient, the incident address is inserted ahead of the incident.
                if (incidentEntity.IncidentAddress != null)
                {
                    entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(incidentEntity.IncidentAddress));
                    DatabaseHelper.AddAddress(
                        transaction,
                        LoggedUser.SessionId,
                        incidentEntity.IncidentAddress);
                }

                DatabaseHelper.AddOrUpdateIncident(transaction, LoggedUser.SessionId, incidentEntity);

                // Each responder and incident event gets its own id rollback command. A null
                // collection is skipped, and an empty one writes nothing.
                if (incidentEntity.Responders != null)
                {
                    foreach (IResponderEntity responderEntity in incidentEntity.Responders)
                    {
                        entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(responderEntity));
                        DatabaseHelper.AddIncidentResponder(transaction, LoggedUser.SessionId, responderEntity);
                    }
                }

                if (incidentEntity.IncidentEvents != null)
                {
                    foreach (IIncidentEventEntity incidentEventEntity in incidentEntity.IncidentEvents)
                    {
                        entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(incidentEventEntity));
                        // Incident events are keyed by the persistent id of the incident's
                        // ParentCase, not read from @case directly.
                        DatabaseHelper.AddIncidentEvent(
                            transaction,
                            LoggedUser.SessionId,
                            incidentEntity.ParentCase.Id.Persistent,
                            incidentEventEntity);
                    }
                }
            }

            if (@case.Cardiac != null)
            {
                DatabaseHelper.AddOrUpdateCardiac(transaction, LoggedUser.SessionId, @case.Cardiac);
            }

            // Comments and attachments pass the case's persistent id explicitly, so they must
            // follow the AddCase call above.
            if (@case.Comments != null)
            {
                foreach (ICaseCommentEntity caseCommentEntity in @case.Comments)
                {
                    entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(caseCommentEntity));
                    DatabaseHelper.AddCaseComment(
                        transaction,
                        LoggedUser.SessionId,
                        @case.Id.Persistent,
                        caseCommentEntity);
                }
            }

            if (@case.Attachments != null)
            {
                foreach (ICaseAttachmentEntity caseAttachmentEntity in @case.Attachments)
                {
                    entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(caseAttachmentEntity));
                    DatabaseHelper.AddCaseAttachment(
                        transaction,
                        LoggedUser.SessionId,
                        @case.Id.Persistent,
                        caseAttachmentEntity);

                    // The attachment's content is written by AddAttachmentData right after its
                    // row, inside the same transaction.
                    AddAttachmentData(transaction, caseAttachmentEntity);
                }
            }

            if (@case.DevicePatientRecords != null)
            {
                foreach (IDevicePatientRecordEntity device in @case.DevicePatientRecords)
                {
                    entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(device));
                    DatabaseHelper.AddDevicePatientRecord(transaction, LoggedUser.SessionId, device);

                    // The location is written only when IsFilled is true, and the associated
                    // device only when its model is not DeviceModel.Unspecified. Otherwise the
                    // device record row is the only thing stored for that device.
                    if (device.LocationInfo.IsFilled)
                    {
                        DatabaseHelper.AddOrUpdateLocation(transaction, LoggedUser.SessionId, device.LocationInfo);
                    }

                    if (device.AssociatedDevice.DeviceModel != DeviceModel.Unspecified)
                    {
                        DatabaseHelper.AddOrUpdateAssociatedDevice(
                            transaction,
                            LoggedUser.SessionId,
                            device.AssociatedDevice);
                    }
                }
            }

            // Each case event is inserted before its values and vitals, and every one of these
            // rows gets its own id rollback command.
            if (@case.Events != null)
            {
                foreach (ICaseEventEntity caseEvent in @case.Events)
                {
                    entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(caseEvent));
                    DatabaseHelper.AddCaseEvent(transaction, LoggedUser.SessionId, caseEvent);

                    if (caseEvent.Values != null)
                    {
                        foreach (IEventValueEntity eventValue in caseEvent.Values)
                        {
                            entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(eventValue));
                            DatabaseHelper.AddEventValue(transaction, LoggedUser.SessionId, eventValue);
                        }
                    }

                    if (caseEvent.Vitals != null)
                    {
                        foreach (IEventVitalEntity eventVital in caseEvent.Vitals)
                        {
                            entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(eventVital));
                            DatabaseHelper.AddEventVital(transaction, LoggedUser.SessionId, eventVital);
                        }
                    }
                }
            }

            // This second pass over device records adds reports only after all case events exist.
            // AddReports receives the TransactionContext so it can register rollback commands for
            // what it writes.
            if (@case.DevicePatientRecords != null)
            {
                foreach (IDevicePatientRecordEntity device in @case.DevicePatientRecords)
                {
                    if (device.Reports != null)
                    {
                        AddReports(transaction, entityChangeTransaction, device.Reports);
                    }
                }
            }

            if (@case.Events != null)
            {
                foreach (ICaseEventEntity ev in @case.Events)
                {
                    // Bindings are written only for events whose ReportBindings collection is
                    // non-null and non-empty. Because this loop follows the report pass, every
                    // event and report has already been added when the links are stored.
                    if (ev.ReportBindings != null && ev.ReportBindings.Count > 0)
                    {
                        DatabaseHelper.AddEvent2ReportBindings(
                            transaction,
                            LoggedUser.SessionId,
                            ev);
                    }
                }
            }

            if (@case.DevicePatientRecords != null)
            {
                foreach (IDevicePatientRecordEntity device in @case.DevicePatientRecords)
                {
                    if (device.Reports != null)
                    {
                        foreach (IReportEntity report in device.Reports)
                        {
                            // Report-to-report bindings come last and are skipped when
                            // SecondaryReportBindings is null or empty. No rollback command is
                            // pushed for either kind of binding.
                            if (report.SecondaryReportBindings != null && report.SecondaryReportBindings.Count > 0)
                            {
                                DatabaseHelper.AddReport2ReportBindings(
                                    transaction,
                                    LoggedUser.SessionId,
                                    report);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
