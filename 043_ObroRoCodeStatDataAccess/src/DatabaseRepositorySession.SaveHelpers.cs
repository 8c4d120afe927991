/*
 * Saves a case's pieces to the database inside a caller-supplied SqlTransaction: identifiers are
 * filled first, then reports, addresses, incident details, comments and CPR compressions are
 * inserted, updated or deleted according to their pending-change state. Before each insert the
 * entity is pushed as a RollbackEntityIdCommand onto the shared TransactionContext, so the context
 * holds every entity whose ID the transaction assigns. Device episodes and attachments are not
 * written as plain rows. Each is copied to a temp file and uploaded through a DatabaseHelper call,
 * then registered with the file cache, and the temp file is deleted. Reads go through LoadEntity,
 * a short-lived SqlConnection or the cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox.FileCache;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CodeStatDataAccess.Helpers;
using ObroRo.CodeStatDataAccess.Resources;
using ObroRo.CSS.ToolBox;
using ObroRo.CodeStatDataAccess.Helpers.Transaction;

namespace ObroRo.CodeStatDataAccess
{
    using ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors;
    using ObroRo.CodeStatDataAccess.Abstract;
    using ObroRo.CodeStatDataModel;

    /// <summary>
    ///     Represents a database repository implementation
    /// </summary>
    internal partial class DatabaseRepositorySession : IDatabaseRepositorySession
    {
        #region Helper methods

        private void FillCaseIdentifiers(ICaseEntity @case)
        {
            // All is true on an empty DevicePatientRecords, so a case with both user IDs set and
            // no records returns here.
            if (!string.IsNullOrEmpty(@case.Patient.UserEnteredPatientId) && !string.IsNullOrEmpty(@case.Incident.UserEnteredIncidentId)
                && @case.DevicePatientRecords.All(dpr => !dpr.RecordId.IsEmpty))
            {
                return;
            }

            // Both flags are read before generation because the properties they test are
            // overwritten below.
            bool generateIncidentId = string.IsNullOrEmpty(@case.Incident.UserEnteredIncidentId);
            bool generatePatientId = string.IsNullOrEmpty(@case.Patient.UserEnteredPatientId);

            if (generateIncidentId || generatePatientId)
            {
                string incidentId = null;
                string patientId = null;
                // Both ref locals start null and only the requested ones are copied back; e.g.
                // with only the patient ID missing, generateIncidentId is false and whatever lands
                // in incidentId is ignored.
                EntityIdGenerator.GenerateIncidentAndPatientIds(@case, generateIncidentId, generatePatientId,
                    ref incidentId, ref patientId);

                if (generateIncidentId)
                {
                    @case.Incident.UserEnteredIncidentId = incidentId;
                }

                if (generatePatientId)
                {
                    @case.Patient.UserEnteredPatientId = patientId;
                }
            }

            // Reached even when both user IDs were already present, since the early return also
            // required every RecordId to be set.
            GetOrGenerateRecordIds(@case);
        }

        /// <summary>
        /// For each record with an empty RecordId, looks up a stored record ID by DPRId and reuses
        /// it, or else assigns a new strong random ID; records that already have an ID are
        /// untouched.
        /// </summary>
        public void GetOrGenerateRecordIds(ICaseEntity @case)
        {
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(_connectionString))
                {
                    foreach (var dpr in @case.DevicePatientRecords.Where(dpr => dpr.RecordId.IsEmpty))
                    {
                        // Opens lazily on the first record needing a lookup, so a case with no
                        // empty RecordIds never opens the connection.
                        if (sqlConnection.State != ConnectionState.Open)
                        {
                            sqlConnection.Open();
                        }

                        string recordId = DatabaseHelper.GetRecordIdByDprId(sqlConnection, LoggedUser.SessionId, dpr.DPRId);
                        // A null result means no stored record ID for this DPRId, so a fresh one
                        // is generated instead of parsed.
                        dpr.RecordId = recordId == null ? PermanentId.GenerateStrongRandomId() : PermanentId.FromString(recordId);
                    }
                }
            }
            catch (DataModelException)
            {
                // Rethrown unchanged; this clause must stay before the general Exception clause or
                // DataModelExceptions would be wrapped again as UnexpectedError.
                throw;
            }
            catch (SqlException ex)
            {
                // SQL errors are translated by DatabaseHelper rather than wrapped generically.
                throw DatabaseHelper.ProcessSqlException(ex);
            }
            catch (Exception ex)
            {
                throw new DataModelException(LocalizableStrings.UnexpectedError, ex);
            }
        }

        /// <summary>
        /// Delegates to LoadEntity with DatabaseHelper.ListRecordIds as the loader for the given
        /// persistent case ID.
        /// </summary>
        public IPermanentId[] ListRecordIds(int persistentCaseId)
        {
            return LoadEntity<int, IPermanentId[]>(persistentCaseId, DatabaseHelper.ListRecordIds);
        }

        /// <summary>
        /// An address with an empty persistent ID is inserted, an existing dirty one is updated,
        /// and an existing clean one causes no database call.
        /// </summary>
        private static void AddOrUpdateAddress(SqlTransaction transaction, IPermanentId sessionId,
            TransactionContext entityChangeTransaction, IAddressEntity address)
        {
            if (address.Id.IsPersistentIdEmpty())
            {
                // The rollback command is pushed before the insert, so the address is already
                // registered with the context if AddAddress throws.
                entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(address));
                DatabaseHelper.AddAddress(transaction, sessionId, address);
            }
            else if(address.IsEntityDirty())
            {
                DatabaseHelper.UpdateAddress(transaction, sessionId, address);
            }
        }

        private void AddReports(SqlTransaction transaction, TransactionContext entityChangeTransaction,
            IEnumerable<IReportEntity> reports)
        {
            // Reports are inserted in ascending OriginReportId.Runtime order, not the order of the
            // passed sequence.
            foreach (IReportEntity report in reports.OrderBy(r => r.OriginReportId.Runtime))
            {
                // Computed before AddReport because the joined text is written as part of the
                // report row.
                string groupedInterpretations = AggregateInterpretations(report);

                entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(report));
                DatabaseHelper.AddReport(transaction, LoggedUser.SessionId, report, groupedInterpretations);
                // AddDeviceEpisode reads report.Id.Persistent for the file upload, so it follows
                // AddReport.
                AddDeviceEpisode(transaction, report);

                // CPR data, its CVDAC result and its compressions are written only when HasCPRData
                // is set and CPRData is non-null.
                if (report.HasCPRData && report.CPRData != null)
                {
                    DatabaseHelper.AddOrUpdateCPRData(transaction, LoggedUser.SessionId, report.CPRData);

                    if (report.CPRData.CVDACResult != null)
                    {
                        DatabaseHelper.AddOrUpdateCVDACResult(transaction, LoggedUser.SessionId, report.CPRData.CVDACResult);
                    }

                    if (report.CPRData.TrueCPRCompressions != null)
                    {
                        foreach (ITrueCPRCompressionEntity trueCPRCompression in
                            report.CPRData.TrueCPRCompressions)
                        {
                            entityChangeTransaction
                                .PushCommand(new RollbackEntityIdCommand(trueCPRCompression));
                            // Each compression is stored under the report's persistent ID as
                            // parent.
                            DatabaseHelper.AddTrueCPRCompression(transaction, LoggedUser.SessionId,
                                report.Id.Persistent, trueCPRCompression);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Joins the device episode's interpretations with line breaks, or returns null when the
        /// report yields no episode reference; an episode with no interpretations gives an empty
        /// string, not null.
        /// </summary>
        private static string AggregateInterpretations(IReportEntity report)
        {
            // The using block disposes the reference even when returning from inside it.
            using (IDeviceEpisodeReference deviceEpisodeRef = report.CreateDeviceEpisodeReference())
            {
                if (deviceEpisodeRef != null)
                {
                    var interpretations = deviceEpisodeRef.Value.Report().Interpretations();
                    StringBuilder builder = new StringBuilder();

                    // The collection is indexed from 1 to Count inclusive, not from 0.
                    for (int i = 1; i <= interpretations.Count; i++)
                    {
                        // A separator is added only after text exists, so leading null or empty
                        // entries leave no blank line; e.g. [null, "B"] gives "B", while ["A",
                        // null, "B"] gives "A", an empty line, then "B".
                        if (builder.Length > 0)
                        {
                            builder.AppendLine();
                        }
                        builder.Append(interpretations[i] ?? string.Empty);
                    }

                    return builder.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// Uploads the attachment's file content under the attachment's persistent ID through
        /// AddFileStream.
        /// </summary>
        private void AddAttachmentData(SqlTransaction transaction, ICaseAttachmentEntity attachment)
        {
            var attachmentFile = attachment.GetAttachmentAccessor();

            AddFileStream(attachmentFile, fn => DatabaseHelper.AddCaseAttachmentData(transaction,
                LoggedUser.SessionId, attachment.Id.Persistent, fn));
        }

        /// <summary>
        /// Uploads the report's device episode file under the report's persistent ID through
        /// AddFileStream.
        /// </summary>
        private void AddDeviceEpisode(SqlTransaction transaction, IReportEntity report)
        {
            var deviceEpisodeFile = report.GetDeviceEpisodeAccessor();

            AddFileStream(deviceEpisodeFile, fn => DatabaseHelper.AddDeviceEpisode(transaction,
                LoggedUser.SessionId, report.Id.Persistent, fn));
        }

        /// <summary>
        /// Uploads an accessor's content only when it has pending changes. It saves a copy to a
        /// temp file and passes that file name to the uploader, which returns a BinaryDataInfo.
        /// That info, with a callback writing the accessor's content, is given to the cache
        /// manager. The returned cache reference replaces the old one on the accessor.
        /// </summary>
        private void AddFileStream<TValue>(IValueAccessor<TValue> accessor,
            Func<string, BinaryDataInfo> fileUploader) where TValue : class
        {
            // A null accessor or one without pending changes is skipped, so callers need not check
            // first.
            if (accessor == null || !accessor.PendingChanges.IsChanged())
            {
                return;
            }

            string fileName = GetTempFileName();
            accessor.SaveCopy(fileName);

            try
            {
                BinaryDataInfo dataInfo = fileUploader(fileName);

                // The callback receives the cache's target file and writes the accessor's content
                // to its full path.
                ICachedFileReference copyingResult = _cacheManager.GetBinaryFile(dataInfo,
                    fn => accessor.SaveAs(fn.FullName));

                ICachedItemReference oldCachedReference = accessor.AssociatedCacheItemRef;
                // The old cached item is marked only after the new cache reference has been
                // obtained, so a failing upload leaves the old association in place.
                if (oldCachedReference != null)
                {
                    oldCachedReference.MarkAbsolete();
                }

                accessor.AssociateCachedItemRef(copyingResult);
            }
            finally
            {
                // Cleanup runs whether or not the upload succeeded; a failed delete is logged
                // rather than thrown, so it neither hides an upload error nor fails a completed
                // save.
                if (File.Exists(fileName))
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception ex)
                    {
                        ApplicationWideServices.Lookup<IEventLoggingService>()
                            .EventLogger.LogError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Applies incident changes in a fixed order: address, incident row, deletions of events
        /// and responders, updates of stored ones, then inserts of added ones.
        /// </summary>
        private static void UpdateIncident(SqlTransaction transaction, IPermanentId sessionId,
            TransactionContext entityChangeTransaction, IIncidentEntity incident)
        {
            // The address is saved before the incident, so a newly added address has its ID when
            // the incident row, written for it too, takes it.
            bool addressAdded = false;
            if (incident.IncidentAddress != null)
            {
                addressAdded = incident.IncidentAddress.Id.IsPersistentIdEmpty();
                AddOrUpdateAddress(transaction, sessionId, entityChangeTransaction, incident.IncidentAddress);
            }

            // A newly inserted address forces the incident row to be written even when the
            // incident itself is clean; e.g. a new address on an unchanged incident still calls
            // AddOrUpdateIncident.
            if (addressAdded || incident.IsEntityDirty())
            {
                DatabaseHelper.AddOrUpdateIncident(transaction, sessionId, incident);
            }

            if(incident.IncidentEvents != null && incident.IncidentEvents.HasDeletedItems)
            {
                // Deleted items with an empty persistent ID were never stored, so no delete is
                // issued for them.
                foreach (IIncidentEventEntity deletedIncidentEvent in incident.IncidentEvents.DeletedItems.Where(x => !x.Id.IsPersistentIdEmpty()))
                {
                    DatabaseHelper.DeleteIncidentEvent(transaction, sessionId, deletedIncidentEvent.Id.Persistent);
                }
            }

            if (incident.Responders != null && incident.Responders.HasDeletedItems)
            {
                foreach (IResponderEntity deletedResponder in incident.Responders.DeletedItems.Where(x => !x.Id.IsPersistentIdEmpty()))
                {
                    DatabaseHelper.DeleteIncidentResponder(transaction, sessionId, deletedResponder.Id.Persistent);
                }
            }

            if (incident.Responders != null)
            {
                // Only responders with a stored ID and dirty state are updated.
                foreach (IResponderEntity updatedResponder in incident.Responders.Where(x => !x.Id.IsPersistentIdEmpty() && x.IsEntityDirty()))
                {
                    DatabaseHelper.UpdateIncidentResponder(transaction, sessionId, updatedResponder);
                }
            }

            if (incident.IncidentEvents != null)
            {
                foreach (IIncidentEventEntity updatedEvent in incident.IncidentEvents.Where(x => !x.Id.IsPersistentIdEmpty() && x.IsEntityDirty()))
                {
                    // Events are written with the parent case's persistent ID, so
                    // incident.ParentCase must be set.
                    DatabaseHelper.UpdateIncidentEvent(transaction, sessionId, incident.ParentCase.Id.Persistent, updatedEvent);
                }
            }

            if (incident.Responders != null && incident.Responders.HasAddedItems)
            {
                // Each added responder is registered for rollback before its insert, as with
                // addresses.
                foreach (IResponderEntity addedResponder in incident.Responders.AddedItems)
                {
                    entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(addedResponder));
                    DatabaseHelper.AddIncidentResponder(transaction, sessionId, addedResponder);
                }
            }

            if (incident.IncidentEvents != null)
            {
                // Unlike responders, added events are iterated without a HasAddedItems check.
                foreach (IIncidentEventEntity addedEvent in incident.IncidentEvents.AddedItems)
                {
                    entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(addedEvent));
                    DatabaseHelper.AddIncidentEvent(transaction, sessionId, incident.ParentCase.Id.Persistent, addedEvent);
                }
            }
        }

        /// <summary>
        /// Writes comment deletions first, then updates of stored dirty comments, then inserts of
        /// added comments that are dirty; added comments that are not dirty are not inserted.
        /// </summary>
        private static void UpdateCaseComments(SqlTransaction transaction, IPermanentId sessionId,
            TransactionContext entityChangeTransaction, ICaseEntity @case)
        {
            // These queries are lazy and are evaluated only when each foreach below runs.
            IEnumerable<ICaseCommentEntity> addedComments = @case.Comments.AddedItems.Where(x => x.IsEntityDirty());
            IEnumerable<ICaseCommentEntity> deletedComments = @case.Comments.DeletedItems;
            IEnumerable<ICaseCommentEntity> updatedComments = @case.Comments.Where(x => !x.Id.IsPersistentIdEmpty() && x.IsEntityDirty());

            foreach (ICaseCommentEntity deletedComment in deletedComments)
            {
                // Every deleted comment is passed to DeleteCaseComment without a persistent-ID
                // filter.
                DatabaseHelper.DeleteCaseComment(transaction, sessionId, deletedComment.Id.Persistent);
            }

            foreach (ICaseCommentEntity updatedComment in updatedComments)
            {
                DatabaseHelper.UpdateCaseComment(transaction, sessionId, updatedComment);
            }

            foreach (ICaseCommentEntity addedComment in addedComments)
            {
                entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(addedComment));
                // New comments are stored under the case's persistent ID.
                DatabaseHelper.AddCaseComment(transaction, sessionId, @case.Id.Persistent, addedComment);
            }
        }

        /// <summary>
        /// For each existing report, rewrites the row only if dirty, replaces the device episode
        /// file if it changed, and updates CPR data, CVDAC result and compressions only where each
        /// reports changes.
        /// </summary>
        private void UpdateReports(SqlTransaction transaction, TransactionContext entityChangeTransaction,
            IEnumerable<IReportEntity> reports)
        {
            foreach (IReportEntity report in reports)
            {
                bool deviceEpisodeChanged = false;
                string groupedInterpretations = null;
                var deviceEpisodeFile = report.GetDeviceEpisodeAccessor();

                // Interpretations are recomputed only for a changed episode; if the report is not
                // dirty, UpdateReport is skipped and the new text is not written, though the file
                // below is still replaced.
                if (deviceEpisodeFile != null && deviceEpisodeFile.PendingChanges.IsChanged())
                {
                    groupedInterpretations = AggregateInterpretations(report);
                    deviceEpisodeChanged = true;
                }

                if (report.IsEntityDirty())
                {
                    DatabaseHelper.UpdateReport(transaction, LoggedUser.SessionId, report, deviceEpisodeChanged, groupedInterpretations);
                }

                if (deviceEpisodeFile != null && deviceEpisodeFile.PendingChanges.IsChanged())
                {
                    // The stored episode is deleted before the new one is uploaded; AddFileStream
                    // checks the pending changes again before uploading.
                    DatabaseHelper.DeleteDeviceEpisode(transaction,
                        LoggedUser.SessionId, report.Id.Persistent);
                    AddDeviceEpisode(transaction, report);
                }

                // IsChanged gates the whole CPR block, while IsEntityDirty gates only the CPR row
                // itself.
                if (report.HasCPRData && report.CPRData != null && report.CPRData.IsChanged())
                {
                    if (report.CPRData.IsEntityDirty())
                    {
                        DatabaseHelper.AddOrUpdateCPRData(transaction,
                            LoggedUser.SessionId, report.CPRData);
                    }

                    if (report.CPRData.CVDACResult != null && report.CPRData.CVDACResult.IsChanged())
                    {
                        DatabaseHelper.AddOrUpdateCVDACResult(transaction,
                            LoggedUser.SessionId, report.CPRData.CVDACResult);
                    }

                    if (report.CPRData.TrueCPRCompressions != null && report.CPRData.TrueCPRCompressions.IsChanged())
                    {
                        UpdateTrueCPRCompressions(transaction, LoggedUser.SessionId,
                            entityChangeTransaction, report.CPRData);
                    }
                }
            }
        }

        /// <summary>
        /// Applies compression deletions, then updates of stored dirty records, then inserts of
        /// dirty added records under the parent report's persistent ID, so cprData.ParentReport
        /// must be set.
        /// </summary>
        private static void UpdateTrueCPRCompressions(SqlTransaction transaction, IPermanentId sessionId, TransactionContext entityChangeTransaction, ICPRDataEntity cprData)
        {
            IEnumerable<ITrueCPRCompressionEntity> addedRecords = cprData.TrueCPRCompressions.AddedItems.Where(x => x.IsEntityDirty());
            IEnumerable<ITrueCPRCompressionEntity> deletedRecords = cprData.TrueCPRCompressions.DeletedItems;
            IEnumerable<ITrueCPRCompressionEntity> updatedRecords = cprData.TrueCPRCompressions.Where(x => !x.Id.IsPersistentIdEmpty() && x.IsEntityDirty());

            foreach (ITrueCPRCompressionEntity deletedRecord in deletedRecords)
            {
                DatabaseHelper.DeleteTrueCPRCompression(transaction, sessionId, deletedRecord.Id.Persistent);
            }

            foreach (ITrueCPRCompressionEntity updatedRecord in updatedRecords)
            {
                DatabaseHelper.UpdateTrueCPRCompression(transaction, sessionId, updatedRecord);
            }

            foreach (ITrueCPRCompressionEntity addedRecord in addedRecords)
            {
                // Registered for rollback before the insert, as in AddReports.
                entityChangeTransaction.PushCommand(new RollbackEntityIdCommand(addedRecord));
                DatabaseHelper.AddTrueCPRCompression(transaction, sessionId,
                    cprData.ParentReport.Id.Persistent, addedRecord);
            }
        }

        /// <summary>
        /// Returns an accessor over the locally cached episode file and associates the cache
        /// reference with it, so a later AddFileStream on this accessor can mark that entry
        /// obsolete when replacing it.
        /// </summary>
        public IValueAccessor<IDeviceEpisode> GetDeviceEpisode(IReportEntity report)
        {
            if (report == null)
                throw new ArgumentNullException("report");

            ICachedFileReference localDeviceEpisode = GetDeviceEpisodeFile(report);

            DeviceEpisodeFileAccessor result = new DeviceEpisodeFileAccessor(localDeviceEpisode.File.FullName, false);
            result.AssociateCachedItemRef(localDeviceEpisode);

            return result;
        }

        /// <summary>
        /// Returns a new random temp file name from the same source as GetTempFileName; the report
        /// argument does not affect the result.
        /// </summary>
        public string GetDeviceEpisodeTempFileName(IReportEntity report)
        {
            return GetTempFileName();
        }

        /// <summary>
        /// Names come from the temp file service; AddFileStream writes its copy under such a name
        /// and deletes it afterwards.
        /// </summary>
        public string GetTempFileName()
        {
            return ApplicationWideServices.Lookup<ITempFileService>().TempFileManager.GetRandomFileName();
        }

        #endregion
    }
}
