/*
 * Implements a repository session bound to one case database. The constructor checks its
 * arguments, stores the connection details and then calls LoadAndCheckRuntimeInfo. The session
 * raises case lifecycle events on its dispatcher. For saved, loaded, created and deleted cases it
 * first writes a patient data access log message, but only when the logging policy enables it. It
 * answers authorization checks by ranking access levels, and it keeps caches of selection item
 * lists, field definitions, event providers and settings. Those caches are filled on first use or
 * all at once by SynchronizeAll, and the same object serves as both case data accessor and
 * configuration accessor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Threading;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataAccess
{
    internal partial class DatabaseRepositorySession : IDatabaseRepositorySession, IRepositorySession, IDatabaseRepositorySessionEvents, ICaseDataAccessor, IConfigurationAccessor
    {
        /// <summary>
        /// Forwards to the static CaseDatabase.SupportedVersion, so every session reports the same
        /// supported version.
        /// </summary>
        private static Version SupportedDatabaseVersion { get { return CaseDatabase.SupportedVersion; } }
        
        /// <summary>
        /// Holds one list per selection item category; SynchronizeAll refreshes every category
        /// except None.
        /// </summary>
        private readonly Dictionary<SelectionItemCategory, SelectionItemList> _selectionItems = new Dictionary<SelectionItemCategory, SelectionItemList>();
        /// <summary>
        /// Cache of predefined field definitions; the getter treats an empty dictionary as not yet
        /// loaded and fills it through SynchronizeFieldDefinitions.
        /// </summary>
        private readonly Dictionary<DataEntryField, IPredefinedFieldDefinitionEntity> _predefinedFieldDefinitions = new Dictionary<DataEntryField, IPredefinedFieldDefinitionEntity>();
        /// <summary>
        /// Cache of custom field definitions, loaded the same way as the predefined ones.
        /// </summary>
        private readonly Dictionary<DataEntryField, ICustomFieldDefinitionEntity> _customFieldDefinitions = new Dictionary<DataEntryField, ICustomFieldDefinitionEntity>();
        private readonly CacheManager _cacheManager = new CacheManager();
        private readonly Dispatcher _sessionDispatcher;
        private readonly IMasterDatabaseConnection _masterConnection;
        private readonly EventLoggingPolicy _loggingPolicy;
        private readonly string _connectionString;
        private readonly string _databaseName;
        /// <summary>
        /// Stays null until the EventProviders getter or SynchronizeAll loads it; the getter uses
        /// null as its not-loaded marker.
        /// </summary>
        private IEventProviderList _eventProviders;
        private ISettingsEntity _settings;

        /// <summary>
        /// Throws ArgumentNullException for a null masterConnection, connectionString or
        /// databaseName; sessionDispatcher and loggingPolicy are stored as given.
        /// </summary>
        internal DatabaseRepositorySession(Dispatcher sessionDispatcher, IMasterDatabaseConnection masterConnection, string connectionString, string databaseName, EventLoggingPolicy loggingPolicy)
        {
            if (masterConnection == null) 
                throw new ArgumentNullException("masterConnection");
            if (connectionString == null) 
                throw new ArgumentNullException("connectionString");
            if (databaseName == null) 
                throw new ArgumentNullException("databaseName");

            _sessionDispatcher = sessionDispatcher;
            _loggingPolicy = loggingPolicy;
            _masterConnection = masterConnection;
            _databaseName = databaseName;
            _connectionString = connectionString;

            // Runs only after every field has been assigned; if it throws, the exception leaves
            // the constructor and no session is returned to the caller.
            LoadAndCheckRuntimeInfo();
        }

        #region IDatabaseRepositorySessionEvents implementation

        public event EventHandler<CaseSavedEventArgs> CaseSaved;
        /// <summary>
        /// Writes the log entry before raising the event, so it is written before any handler runs;
        /// handlers receive the persistent id and revision.
        /// </summary>
        protected void InvokeCaseSaved(ICaseEntity caseEntity)
        {
            LogCaseSavedEvent(caseEntity);

            SessionDispatcher.InvokeEventHandlerWithDispatcher(
                CaseSaved,
                this, new CaseSavedEventArgs(caseEntity.Id.Persistent, caseEntity.Revision));
        }

        public event EventHandler<CaseUnlockedEventArgs> CaseUnlocked;
        /// <summary>
        /// Unlike the other raisers, this one is public and writes no log entry.
        /// </summary>
        public void InvokeCaseUnlocked(int casePersistentId)
        {
            SessionDispatcher.InvokeEventHandlerWithDispatcher(
                CaseUnlocked,
                this, new CaseUnlockedEventArgs(casePersistentId));
        }

        public event EventHandler<CaseSaveFailedEventArgs> CaseSaveFailed;
        /// <summary>
        /// Raises the failure event with only the persistent id and writes no log entry.
        /// </summary>
        protected void InvokeCaseSaveFailed(int casePersistentId)
        {
            SessionDispatcher.InvokeEventHandlerWithDispatcher(
                CaseSaveFailed,
                this, new CaseSaveFailedEventArgs(casePersistentId));
        }

        public event EventHandler<CaseDeletedEventArgs> CaseDeleted;
        /// <summary>
        /// The CaseInfo and record ids are used only to build the log message; subscribers receive
        /// just the persistent id.
        /// </summary>
        protected void InvokeCaseDeleted(int casePersistentId, CaseInfo deletedCase, IPermanentId[] recordIds)
        {
            LogCaseDeletedEvent(deletedCase, recordIds);

            SessionDispatcher.InvokeEventHandlerWithDispatcher(
                CaseDeleted,
                this, new CaseDeletedEventArgs(casePersistentId));
        }

        public event EventHandler<CaseLoadedEventArgs> CaseLoaded;
        protected void InvokeCaseLoaded(ICaseEntity caseEntity)
        {
            LogCaseLoadedEvent(caseEntity);

            SessionDispatcher.InvokeEventHandlerWithDispatcher(
                CaseLoaded,
                this, new CaseLoadedEventArgs(caseEntity.Id.Persistent, caseEntity.Revision));
        }

        public event EventHandler<NewCaseCreatedEventArgs> NewCaseCreated;

        protected void InvokeNewCaseCreated(ICaseEntity caseEntity)
        {
            LogCaseCreatedEvent(caseEntity);

            SessionDispatcher.InvokeEventHandlerWithDispatcher(
                NewCaseCreated,
                this,
                new NewCaseCreatedEventArgs(caseEntity.Id.Persistent));
        }

        /// <summary>
        /// The message is passed as a lambda, so the formatting and the identification string are
        /// built only when the policy enables patient data access logging.
        /// </summary>
        private void LogCaseSavedEvent(ICaseEntity caseEntity)
        { 
            LogPatientDataAccessEvent(() =>
                String.Format(
                LocalizableStrings.CaseSavedEventLogMessage,
                UserLogonName,
                BuildCaseIdentificationString(caseEntity)));
        }

        private void LogCaseLoadedEvent(ICaseEntity caseEntity)
        {
            LogPatientDataAccessEvent(() =>
                String.Format(
                LocalizableStrings.CaseLoadedEventLogMessage,
                UserLogonName,
                BuildCaseIdentificationString(caseEntity)));
        }

        private void LogCaseCreatedEvent(ICaseEntity caseEntity)
        {
            LogPatientDataAccessEvent(() =>
                String.Format(
                LocalizableStrings.CaseCreatedEventLogMessage,
                UserLogonName,
                BuildCaseIdentificationString(caseEntity)));
        }

        
        /// <summary>
        /// Receives the record ids separately, because the deleted case is described by a CaseInfo
        /// rather than a loaded case entity.
        /// </summary>
        private void LogCaseDeletedEvent(CaseInfo deletedCase, IEnumerable<IPermanentId> recordIds)
        {
            LogPatientDataAccessEvent(() =>
                String.Format(
                    LocalizableStrings.CaseDeletedEventLogMessage,
                    UserLogonName,
                    BuildCaseIdentificationString(deletedCase, recordIds)));
        }

        /// <summary>
        /// Fills CaseIdentificationString with the database name, the user-entered incident and
        /// patient ids, and the case's formatted record ids.
        /// </summary>
        private string BuildCaseIdentificationString(ICaseEntity caseEntity)
        {
            return String.Format(
                LocalizableStrings.CaseIdentificationString,
                DatabaseName,
                caseEntity.Incident.UserEnteredIncidentId,
                caseEntity.Patient.UserEnteredPatientId,
                caseEntity.FormatRecordIds());
        }

        /// <summary>
        /// Uses the same format as the entity overload, but takes the ids from CaseInfo and formats
        /// the record ids with RecordIdsFormatter.
        /// </summary>
        private string BuildCaseIdentificationString(CaseInfo caseInfo, IEnumerable<IPermanentId> recordIds)
        {
            return String.Format(
                LocalizableStrings.CaseIdentificationString,
                DatabaseName,
                caseInfo.UserEnteredIncidentId,
                caseInfo.UserEnteredPatientId,
                RecordIdsFormatter.Format(recordIds));
        }

        internal void LogPatientDataAccessEvent(Func<string> messageGetter)
        {
            // This is a flag test: any policy that has the LogPatientDataAccess bit set gives a
            // nonzero result and logs, whatever other bits it has; without the bit the message
            // getter is never called.
            if((_loggingPolicy & EventLoggingPolicy.LogPatientDataAccess) != 0)
            {
                // The logging service is looked up through ApplicationWideServices on every call
                // rather than stored in the session.
                var eventLoggingService = ApplicationWideServices.Lookup<IEventLoggingService>();
                eventLoggingService.EventLogger.LogMessage(AppEventLoggerTypes.ET_INFORMATION, LogCategory.Info, messageGetter());
            }
        }

        #endregion

        #region IRepositorySession implementation

        /// <summary>
        /// Both accessors return the session itself, so callers reach the same object through
        /// either interface.
        /// </summary>
        public ICaseDataAccessor CaseDataAccessor { get { return this; } }
        public IConfigurationAccessor ConfigurationAccessor { get { return this; } }

        public bool IsRepositoryWritable()
        {
            return IsAuthorized(DatabaseAccessLevel.ReadWrite);
        }

        /// <summary>
        /// Levels rank Administrator above ReadWrite above ReadOnly. For example, a ReadWrite
        /// session passes a ReadOnly or ReadWrite request but fails an Administrator request, and a
        /// session level outside these three passes no check.
        /// </summary>
        public bool IsAuthorized(DatabaseAccessLevel requestedLevel)
        {
            var sessionAccessLevel = DatabaseAccessLevel;

            switch (requestedLevel)
            {
                case DatabaseAccessLevel.ReadOnly:
                    return sessionAccessLevel == DatabaseAccessLevel.Administrator ||
                           sessionAccessLevel == DatabaseAccessLevel.ReadWrite ||
                           sessionAccessLevel == DatabaseAccessLevel.ReadOnly;

                case DatabaseAccessLevel.ReadWrite:
                    return sessionAccessLevel == DatabaseAccessLevel.Administrator ||
                           sessionAccessLevel == DatabaseAccessLevel.ReadWrite;

                case DatabaseAccessLevel.Administrator:
                    return sessionAccessLevel == DatabaseAccessLevel.Administrator;
            }
            
            // Reached only when the requested level is not one of the three levels handled above.
            throw new ArgumentOutOfRangeException("requestedLevel");
        }

        /// <summary>
        /// Refreshes the caches in a fixed order: the selection item lists, then the field
        /// definitions, then the providers, then the settings.
        /// </summary>
        public void SynchronizeAll(SynchronizationOptions options = SynchronizationOptions.Default)
        {
            // Note that we don't synchronize responders or SelectionItemCategory.None here, since they're lazy-loaded and can be 
            // quite large

            var nonResponderSelectionItemCategories =
                ((SelectionItemCategory[]) Enum.GetValues(typeof (SelectionItemCategory)))
                .Where(x => x != SelectionItemCategory.None);

            // Makes one call per enum value except None, in the order Enum.GetValues returns them.
            foreach (var selectionItemCategory in nonResponderSelectionItemCategories)
            {
                SynchronizeSelectionItemList(selectionItemCategory, options);
            }

            SynchronizeFieldDefinitions(options);
            SynchronizeProviders(options);
            SynchronizeSettings(options);
        }

        public IEventProviderList EventProviders
        {
            get
            {
                if (_eventProviders == null)
                {
                    // Loads the providers on first access; the property returns whatever
                    // SynchronizeProviders leaves in the field.
                    SynchronizeProviders(SynchronizationOptions.Default);
                }
                return _eventProviders;
            }
        }

        public IPredefinedFieldDefinitionEntity GetPredefinedFieldDefinition(DataEntryField fieldId)
        {
            // Rejects an id that is not a predefined field before the cache is touched.
            if (!fieldId.IsPredefinedField())
                throw new ArgumentOutOfRangeException("fieldId");

            // An empty cache counts as not loaded, so a call synchronizes the field definitions
            // whenever this dictionary has no entries.
            if (_predefinedFieldDefinitions.Count == 0)
                SynchronizeFieldDefinitions(SynchronizationOptions.Default);
            
            IPredefinedFieldDefinitionEntity result;
            // TryGetValue leaves result null on a miss, so an unknown predefined field returns
            // null instead of throwing.
            _predefinedFieldDefinitions.TryGetValue(fieldId, out result);
            return result;
        }

        public ICustomFieldDefinitionEntity GetCustomFieldDefinition(DataEntryField fieldId)
        {
            // Rejects an id that is not a custom field, in the same way the predefined getter
            // does.
            if (!fieldId.IsCustomField())
                throw new ArgumentOutOfRangeException("fieldId");

            // Also calls SynchronizeFieldDefinitions, which the predefined getter uses too,
            // whenever this cache has no entries.
            if (_customFieldDefinitions.Count == 0)
                SynchronizeFieldDefinitions(SynchronizationOptions.Default);

            ICustomFieldDefinitionEntity result;
            // A custom field with no stored definition yields null.
            _customFieldDefinitions.TryGetValue(fieldId, out result);
            return result;
        }

        #endregion
    }
}
