/*
 * Implements the case-data accessor and the case repository operations of the database session.
 * Nearly every loader hands a parent entity or a persistent id, together with a DatabaseHelper or
 * cache manager function, to the shared LoadEntity helper. LoadCase decides from the load mode and
 * the user's ReadWrite right whether to take a database lock. It records the lock state in a new
 * entity tree manager, loads the case and raises the case-loaded event, and it releases a lock it
 * took if anything fails. SaveCase, UnlockCase, ReleaseForeignLock and GetForeignLockInfo manage
 * saving and lock ownership. Most methods pass DataModelException through, translate SqlException
 * with ProcessSqlException and wrap other exceptions in a DataModelException.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Transactions;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Helpers;
using ObroRo.CodeStatDataAccess.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.FileCache;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;


namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Session object for local code stat data.
    /// </summary>
    internal partial class DatabaseRepositorySession : IDatabaseRepositorySession, IRepositorySession,
        IDatabaseRepositorySessionEvents, ICaseDataAccessor, IConfigurationAccessor
    {
        /// <summary>
        /// Returns the cached device episode file for the specified report.
        /// </summary>
        /// <param name="report">The report.</param>
        private ICachedFileReference GetDeviceEpisodeFile(IReportEntity report)
        {
            // Keyed by the report's persistent id rather than the entity, and served by the cache
            // manager instead of DatabaseHelper.
            return LoadEntity<int, ICachedFileReference>(report.Id.Persistent, _cacheManager.GetDeviceEpisodeFile);
        }


        #region ICaseDataAccessor Members

        string ICaseDataAccessor.GetCaseAttachmentTempFileName(ICaseAttachmentEntity caseAttachment)
        {
            return GetTempFileName();
        }

        /// <summary>
        /// These members are explicit interface implementations, so callers reach them only through
        /// an ICaseDataAccessor reference. Each one passes the parent entity and a DatabaseHelper
        /// getter to LoadEntity, which runs the query.
        /// </summary>
        IPatientEntity ICaseDataAccessor.LoadPatient(ICaseEntity @case)
        {
            return LoadEntity(@case, DatabaseHelper.GetPatient);
        }

        IIncidentEntity ICaseDataAccessor.LoadIncident(ICaseEntity @case)
        {
            return LoadEntity(@case, DatabaseHelper.GetIncident);
        }

        ICardiacEntity ICaseDataAccessor.LoadCardiac(ICaseEntity @case)
        {
            return LoadEntity(@case, DatabaseHelper.GetCardiac);
        }

        IOutcomeEntity ICaseDataAccessor.LoadOutcome(ICaseEntity @case)
        {
            return LoadEntity(@case, DatabaseHelper.GetOutcome);
        }

        IAddressEntity ICaseDataAccessor.LoadPatientAddress(ICaseEntity @case)
        {
            return LoadEntity(@case, DatabaseHelper.GetPatientAddress);
        }

        IAddressEntity ICaseDataAccessor.LoadIncidentAddress(ICaseEntity @case)
        {
            return LoadEntity(@case, DatabaseHelper.GetIncidentAddress);
        }

        /// <summary>
        /// Loads requested CPR data from local repository.
        /// </summary>
        /// <param name="report">The report exclusively containing the loaded entity.</param>
        public ICPRDataEntity LoadCPRData(IReportEntity report)
        {
            // Unlike the explicit loaders above, this public entry point rejects a null report
            // itself before anything reaches LoadEntity.
            if (report == null) { throw new ArgumentNullException("report"); }

            // CPR data hangs off a report, not off the case.
            return LoadEntity(report, DatabaseHelper.GetCPRData);
        }

        /// <summary>
        /// The list loaders differ only in the parent they are keyed by (event, incident, case,
        /// primary report or device patient record) and the DatabaseHelper list function used.
        /// </summary>
        IEventVitalList ICaseDataAccessor.LoadEventVitalList(ICaseEventEntity eventEntity)
        {
            return LoadEntity(eventEntity, DatabaseHelper.ListEventVitals);
        }

        IResponderList ICaseDataAccessor.LoadResponderList(IIncidentEntity incidentEntity)
        {
            return LoadEntity(incidentEntity, DatabaseHelper.ListIncidentResponders);
        }

        IIncidentEventList ICaseDataAccessor.LoadIncidentEventList(ICaseEntity @case)
        {
            return LoadEntity(@case, DatabaseHelper.ListIncidentEvents);
        }

        IEventValueList ICaseDataAccessor.LoadEventValueList(ICaseEventEntity @event)
        {
            return LoadEntity(@event, DatabaseHelper.ListEventValues);
        }

        ICaseCommentList ICaseDataAccessor.LoadCaseCommentList(ICaseEntity @case)
        {
            return LoadEntity(@case, DatabaseHelper.ListCaseComments);
        }

        ICaseEventList ICaseDataAccessor.LoadCaseEventList(ICaseEntity @case)
        {
            return LoadEntity(@case, DatabaseHelper.ListCaseEvents);
        }

        IReportBindingList ICaseDataAccessor.LoadEventReportBindingList(ICaseEventEntity caseEvent)
        {
            return LoadEntity(caseEvent, DatabaseHelper.ListEventReportBindings);
        }

        IReport2ReportBindingList ICaseDataAccessor.LoadReport2ReportBindingList(IReportEntity primaryReport)
        {
            // Bindings are looked up from the primary report's side.
            return LoadEntity(primaryReport, DatabaseHelper.ListReport2ReportBindings);
        }

        IDevicePatientRecordList ICaseDataAccessor.LoadDevicePatientRecordList(ICaseEntity @case)
        {
            return LoadEntity(@case, DatabaseHelper.ListDevicePatientRecords);
        }

        IReportList ICaseDataAccessor.LoadReportList(IDevicePatientRecordEntity devicePatientRecord)
        {
            return LoadEntity(devicePatientRecord, DatabaseHelper.ListReports);
        }

        public ICaseAttachmentList LoadCaseAttachmentList(ICaseEntity @case)
        {
            return LoadEntity(@case, DatabaseHelper.ListCaseAttachments);
        }

        public IValueAccessor<Stream> GetCaseAttachment(ICaseAttachmentEntity caseAttachment)
        {
            // Checked here because GetCaseAttachmentFile dereferences the attachment's Id.
            if (caseAttachment == null) { throw new ArgumentNullException("caseAttachment"); }

            // The attachment content is fetched through the cache manager as a cached file rather
            // than read from the database directly.
            ICachedFileReference fileReference = GetCaseAttachmentFile(caseAttachment);
            var accessor = new StreamedFileAccessor(fileReference.File.FullName, false);
            // Ties the cached file reference to the accessor that is handed back to the caller.
            accessor.AssociateCachedItemRef(fileReference);
            return accessor;
        }

        private ICachedFileReference GetCaseAttachmentFile(ICaseAttachmentEntity caseAttachment)
        {
            return LoadEntity<int, ICachedFileReference>(caseAttachment.Id.Persistent, _cacheManager.GetCaseAttachmentFile);
        }

        #endregion



        #region Case Data Processing Stuff

        public ICPRSamplePointsEntity LoadCPRSamplePoints(ICVDACResultEntity cvdacResult)
        {
            return LoadEntity(cvdacResult, DatabaseHelper.GetCPRSamplePoints);
        }

        public ITrueCPRCompressionList LoadTrueCPRCompressionList(ICPRDataEntity cprDataEntity)
        {
            // Keyed by the CPR data's ParentReport, so a null cprDataEntity fails here with a
            // NullReferenceException rather than an ArgumentNullException.
            return LoadEntity(cprDataEntity.ParentReport, DatabaseHelper.ListTrueCPRCompressions);
        }

        #endregion

        #region Repository Stuff

        // Loads a case.
        public ICaseEntity LoadCase(int persistentCaseId, EntityLoadMode loadMode)
        {
            // Only the three listed modes are accepted; any other value throws
            // ArgumentOutOfRangeException before authentication or database work.
            switch (loadMode)
            {
                default:
                    throw new ArgumentOutOfRangeException("loadMode");

                case EntityLoadMode.ReadOnlyWithoutLock:
                case EntityLoadMode.TryWritableWithLock:
                case EntityLoadMode.WritableWithLock:
                    {
                        // A lock is requested only for the two writable modes and only if the user
                        // has ReadWrite rights. For example, a read-only user asking
                        // TryWritableWithLock gets acquireLock false and a read-only load, while
                        // WritableWithLock for that user throws below.
                        bool acquireLock = ((loadMode != EntityLoadMode.ReadOnlyWithoutLock) &&
                                            IsAuthorized(DatabaseAccessLevel.ReadWrite));

                        // Sits outside the try blocks, so an authentication failure propagates as
                        // thrown, without the SqlException translation or DataModelException
                        // wrapping.
                        CheckAuthentication();

                        try
                        {
                            // Declared outside the inner try so the catch block can tell whether a
                            // lock was taken and must be released.
                            bool isLockAcquired = false;
                            try
                            {
                                if (acquireLock)
                                {
                                    // The lock is requested for the logged user's id; false means
                                    // another holder prevented it.
                                    isLockAcquired = InternalTryLockCase(persistentCaseId,
                                                                         _masterConnection.LoggedUser.UserId);
                                }

                                // TryWritableWithLock tolerates a failed lock and continues as a
                                // read-only load; WritableWithLock treats it as an error.
                                if (!isLockAcquired && (loadMode == EntityLoadMode.WritableWithLock))
                                {
                                    throw new EntityIsLockedException(LocalizableStrings.CaseIsLocked);
                                }

                                // The lock state is passed to the constructor and also set on the
                                // state controller, so the loaded tree reports whether it holds
                                // the lock.
                                var treeManager = new GenericEntityTreeManager(this, isLockAcquired);
                                treeManager.StateController.SetIsLockAcquired(isLockAcquired);

                                // Loading through the tree manager makes the case and the entities
                                // loaded under it share this manager and its lock state.
                                ICaseEntity @case = LoadEntity(treeManager, persistentCaseId,
                                                            DatabaseHelper.GetCase);

                                // The event fires only after the load succeeded, so listeners
                                // never see a partially loaded case.
                                InvokeCaseLoaded(@case);
                                return @case;
                            }
                            catch
                            {
                                try
                                {
                                    // If we locked the case, try to unlock it.
                                    if (isLockAcquired)
                                    {
                                        // The third argument is false, the same value
                                        // UnlockCase(ICaseEntity) uses; ReleaseForeignLock passes
                                        // true.
                                        UnlockCase(persistentCaseId, LoggedUserId, false);
                                    }
                                }
                                catch (Exception unlockException)
                                {
                                    // An unlock failure is only logged, so the rethrow below still
                                    // reports the original load error.
                                    ApplicationWideServices.Lookup<IEventLoggingService>()
                                        .EventLogger.LogError(unlockException);
                                }

                                throw; // rethrow exception
                            }
                        }
                        catch (DataModelException) { throw; }
                        catch (SqlException sqlException) { throw DatabaseHelper.ProcessSqlException(sqlException); }
                        catch (Exception e)
                        { throw new DataModelException(LocalizableStrings.UnexpectedError, e); }
                    }
            }
        }

        public void SaveCase(ICaseEntity @case, bool setStatusToUpdatedIfNew)
        {
            // The case must belong to this session; a case loaded by another session is rejected
            // before any save.
            if (@case == null) { throw new ArgumentNullException("case"); }
            if (!ReferenceEquals(@case.RepositorySession, this))
            {
                throw new InvalidOperationException(NonLocalizableStrings.CaseBelongsToAnotherRepository);
            }

            try
            {
                CheckAuthentication();

                // Captured before InternalSaveCase so the choice between the new-case and saved
                // events reflects the state before the write.
                bool isNewCase = @case.Id.IsPersistentIdEmpty();
                // For example, a case with status New saved with the flag true is written as
                // Updated; with the flag false it stays New.
                if (setStatusToUpdatedIfNew && @case.Status == CaseStatus.New)
                {
                    @case.Status = CaseStatus.Updated;
                }

                try
                {
                    // MarkAsSaved runs even when InternalSaveCase returns false; only the events
                    // depend on that result.
                    bool caseSaved = InternalSaveCase(@case);
                    @case.MarkAsSaved();

                    // If the case has been saved - send the appropriate event.
                    if (caseSaved)
                    {
                        // A case with no persistent id before the save raises NewCaseCreated, an
                        // existing one raises CaseSaved.
                        if (isNewCase)
                        {
                            InvokeNewCaseCreated(@case);
                        }
                        else
                        {
                            InvokeCaseSaved(@case);
                        }
                    }
                }
                catch (DataModelException) { throw; }
                catch (SqlException e) { throw DatabaseHelper.ProcessSqlException(e); }
                catch (Exception e) { throw new DataModelException(LocalizableStrings.UnexpectedError, e); }
            }
            catch
            {
                // Covers authentication failures and translated exceptions alike; for a new case
                // the persistent id passed here may still be empty.
                InvokeCaseSaveFailed(@case.Id.Persistent);
                throw;
            }
        }
        public bool UnlockCase(ICaseEntity @case)
        {
            if (@case == null) { throw new ArgumentNullException("case"); }
            if (!ReferenceEquals(@case.RepositorySession, this))
            {
                throw new InvalidOperationException(NonLocalizableStrings.CaseBelongsToAnotherRepository);
            }

            try
            {
                // Returns false without touching the database when the case was never persisted or
                // its tree does not hold the lock.
                if (@case.Id.IsPersistentIdEmpty() || !@case.EntityTreeManager.IsLockAcquired)
                {
                    return false; // case not locked
                }

                // On success the tree manager's lock and writable flags are both cleared, so the
                // entity is treated as read-only afterwards; on failure the entity state is left
                // as it was.
                if (UnlockCase(@case.Id.Persistent, LoggedUserId, false))
                {
                    @case.EntityTreeManager.StateController.SetIsLockAcquired(false);
                    @case.EntityTreeManager.StateController.SetIsOpenAsWritable(false);
                    InvokeCaseUnlocked(@case.Id.Persistent);
                    return true;
                }
                return false;
            }
            catch (DataModelException) { throw; }
            catch (SqlException e) { throw DatabaseHelper.ProcessSqlException(e); }
            catch (Exception e) { throw new DataModelException(LocalizableStrings.UnexpectedError, e); }
        }
        public bool ReleaseForeignLock(int persistentCaseId)
        {
            // Passes true as the third argument, unlike the ordinary unlock paths. This method has
            // no authentication check or exception translation of its own.
            bool unlocked = UnlockCase(persistentCaseId, LoggedUserId, true);

            if (unlocked)
            {
                // The log entry, naming the case id and the current user's full name, is written
                // only when a lock was actually released.
                string logMessage = string.Format(LocalizableStrings.CaseForciblyUnlockedFormatString, persistentCaseId,
                                                  UserFullName);
                ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogInfo(logMessage);
            }

            return unlocked;
        }
        public CaseLockState GetForeignLockInfo(int persistentCaseId, out IDatabaseUser lockingUser)
        {
            CheckAuthentication();
            try
            {
                // Uses a separate short-lived connection built from the connection string rather
                // than the master connection.
                using (SqlConnection connection = new SqlConnection(_connectionString))
                {
                    connection.Open();

                    // A null user id means no lock row exists for the case.
                    int? lockingRepositoryUserId = DatabaseHelper.GetCaseLockUserId(connection, LoggedUser.SessionId, persistentCaseId);

                    if (lockingRepositoryUserId == null)
                    {
                        lockingUser = null;
                        return CaseLockState.NotLocked;
                    }
                    
                    // A lock held by the logged user is reported as unlockable and returns that
                    // user.
                    if (lockingRepositoryUserId == LoggedUserId)
                    {
                        lockingUser = LoggedUser;
                        return CaseLockState.CanBeUnlocked;
                    }
                                        
                    // Administrators may release locks held by anyone. If the locking user no
                    // longer exists, the lookup error is logged and lockingUser is null, but the
                    // state is still CanBeUnlocked.
                    if (IsAuthorized(DatabaseAccessLevel.Administrator))
                    {
                        try
                        {
                            lockingUser = GetUser(lockingRepositoryUserId.Value);
                        }
                        catch (EntityDoesNotExistException e)
                        {
                            ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(e);
                            lockingUser = null;
                        }

                        return CaseLockState.CanBeUnlocked;
                    }
                    
                    // A non-administrator gets NoRightsToUnlock, and the identity of the other
                    // lock holder is not returned.
                    lockingUser = null;
                    return CaseLockState.NoRightsToUnlock;

                }

            }
            catch (DataModelException) { throw; }
            catch (SqlException e) { throw DatabaseHelper.ProcessSqlException(e); }
            catch (Exception e) { throw new DataModelException(LocalizableStrings.UnexpectedError, e); }
        }

        #endregion
    }
}
