/*
 * Opens one case file as an in-memory repository session. The constructor reads the file through a
 * CaseAccessor and builds the root case entity. The Load methods then build each child entity or
 * list on demand from the accessor's XML model, give it persistent ids and call MarkAsSaved, so
 * freshly loaded data starts out unchanged. SaveCase writes the whole tree back by synchronizing a
 * new CaseAccessor over the same file, swapping it in and raising CaseSaved through the session
 * dispatcher. Configuration data (event providers, field definitions, selection lists, settings)
 * is built lazily and refreshed by the Synchronize methods according to SynchronizationOptions
 * flags. Each Load method that takes an entity first checks that it belongs to this session's
 * single case instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using ObroRo.CodeStat.IncomingDataProcessor;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.ZalleNo.CaseAccess;
using ObroRo.ZalleNo.CaseAccess.CPR;
using ObroRo.ZalleNo.CaseAccess.Events;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Helpers.Extensions;
using ObroRo.ZalleNo.Resources;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.GeneralSettings.Abstract;

namespace ObroRo.ZalleNo
{
    /// <summary>
    /// Acts at once as the session, the case data reader and the configuration reader.
    /// CaseDataReader, ConfigurationReader, CaseDataAccessor and ConfigurationAccessor all return
    /// this instance. One session holds exactly one case, whose root entity is CaseEntity.
    /// </summary>
    internal class CaseFileRepositorySession : ICaseFileRepositorySession, ICaseDataAccessor, IConfigurationAccessor
    {
        /// <summary>
        /// Dispatcher handed in by the creator. It is exposed as SessionDispatcher and used to
        /// raise CaseSaved.
        /// </summary>
        private readonly Dispatcher _sessionDispatcher;

        /// <summary>
        /// Current view of the case file's contents, and every loader reads from it. SaveCase
        /// replaces it with a freshly synchronized accessor, so loads made after a save see the
        /// saved state.
        /// </summary>
        private CaseAccessor _caseAccessor;
        /// <summary>
        /// Fixed for the session's lifetime. Each GenericEntityTreeManager built here receives its
        /// negation as the writable flag, and IsRepositoryWritable returns the same negation.
        /// </summary>
        private readonly bool _isReadOnly;
        /// <summary>
        /// Null until SynchronizeProviders first runs, whether called directly, through
        /// SynchronizeAll or through the EventProviders getter.
        /// </summary>
        private IEventProviderList _eventProviders;

        /// <summary>
        /// Built lazily by SynchronizeSettings from application-wide general settings, not from the
        /// case file.
        /// </summary>
        private ISettingsEntity _settings;

        /// <summary>
        /// Reads the case file and builds the root entity. The optional casePreprocessor callback
        /// runs first. Then, when preProcessIncomingCase is true, the incoming-data processor runs
        /// with CaseOrigin.DeviceFile. Both see the entity before its saved state is recorded.
        /// </summary>
        internal CaseFileRepositorySession(Dispatcher sessionDispatcher, ILNCaseFile caseFile, bool isReadOnly, bool expandCaseXml, Action<ICaseEntity> casePreprocessor, bool preProcessIncomingCase)
        {
            // Any failure while opening or preprocessing is rethrown as a CaseFileException that
            // carries the original as its inner exception.
            try
            {
                _sessionDispatcher = sessionDispatcher;


                _isReadOnly = isReadOnly;

                // The third argument is true here, while SaveCase builds its replacement accessor
                // with false for both flags.
                _caseAccessor = new CaseAccessor(caseFile, expandCaseXml, true);

                // Case-insensitive comparison of the originator's application id with a fixed GUID
                // string. The result only feeds IsFromLNRS.
                bool isLnrsApplication = string.Compare(_caseAccessor.Case.Originator.ApplicationId, "{AADC42E6-09F0-11D2-9FE8-00805F61EC2B}", StringComparison.InvariantCultureIgnoreCase) == 0;
                // The tree manager gets this session as its data source and !isReadOnly as its
                // writable flag; LoadCase and SaveCase later test that flag through
                // IsOpenAsWritable. A reviewed case starts as Completed, any other case as New.
                CaseEntity = new CaseEntity(new GenericEntityTreeManager(this, !isReadOnly))
                             {
                                 Notes = _caseAccessor.Case.Notes,
                                 Site = _caseAccessor.Case.Site,
                                 Status = _caseAccessor.Case.IsReviewed ? CaseStatus.Completed : CaseStatus.New,
                                 NeedsAssistance = false,
                                 IsFromLNRS = isLnrsApplication
                             };
                // The root case always has persistent id 1, and LoadCase compares requested ids
                // against it. _nextPersistentId starts at the same value, so generated child ids
                // begin at 2.
                CaseEntity.SetPersistentId(1);

                // The caller's hook may change the entity before anything else touches it; a null
                // hook is skipped.
                if (casePreprocessor != null)
                    casePreprocessor(CaseEntity);

                if (preProcessIncomingCase)
                    IncomingDataProcessor.ProcessCase(CaseEntity, CaseOrigin.DeviceFile);

                // Called after both preprocessing steps, so changes they make become part of the
                // saved state rather than pending edits.
                CaseEntity.MarkAsSaved();
            }
            catch (Exception ex)
            {
                throw new CaseFileException(NonLocalizableStrings.UnexpectedError, ex);
            }

            // Runs outside the try block, so failures here are not wrapped in CaseFileException.
            // It only registers empty lists with their loaders. Items are filled on the first
            // GetSelectionItemList or synchronize call.
            InitSelectionItems();
        }

        /// <summary>
        /// Shared counter for child persistent ids. It starts at 1 to match the root case id.
        /// Interlocked.Increment returns the incremented value, so the first id handed out is 2,
        /// then 3, and so on across all loaders in this session. Attachment and provider ids use
        /// separate local counters starting at 1.
        /// </summary>
        private int _nextPersistentId = 1;

        /// <summary>
        /// Raises CaseSaved through the dispatcher helper with this session as sender. SaveCase
        /// calls it only after the new accessor is in place and the case is marked saved.
        /// </summary>
        protected void InvokeCaseSaved()
        {
            SessionDispatcher.InvokeEventHandlerWithDispatcher(CaseSaved, this, EventArgs.Empty);
        }

        /// <summary>
        /// Atomic increment, so concurrent loaders never receive the same id. Ids are never reused:
        /// reloading a list hands out new values each time.
        /// </summary>
        private int GeneratePersistentId()
        {
            return Interlocked.Increment(ref _nextPersistentId);
        }

        /// <summary>
        /// Raised after each successful SaveCase.
        /// </summary>
        public event EventHandler<EventArgs> CaseSaved; 

        /// <summary>
        /// Registers each selection item category with an empty list and the action that refills
        /// it. Categories backed by case data or by fixed items get a loader; the others get
        /// ClearSelectionItem and stay empty after any reload. Each list gets its own tree manager
        /// with the session's writable flag. Any category left out here makes
        /// SynchronizeSelectionItemList and GetSelectionItemList throw KeyNotFoundException for it,
        /// and SynchronizeAll visits every category except None.
        /// </summary>
        private void InitSelectionItems()
        {
            // Besides being a normal category, Race's list is the marker GetSelectionItemList
            // checks to decide whether lists have been loaded yet.
            _selectionItems.Add(SelectionItemCategory.Race, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.Race), LoadRaces));
            _selectionItems.Add(SelectionItemCategory.IncidentType, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.IncidentType), () => ClearSelectionItem(SelectionItemCategory.IncidentType)));
            _selectionItems.Add(SelectionItemCategory.IncidentLocationType, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.IncidentLocationType), () => ClearSelectionItem(SelectionItemCategory.IncidentLocationType)));
            _selectionItems.Add(SelectionItemCategory.IncidentGeographicCode, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.IncidentGeographicCode), () => ClearSelectionItem(SelectionItemCategory.IncidentGeographicCode)));
            _selectionItems.Add(SelectionItemCategory.LocationInsideFacility, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.LocationInsideFacility), LoadLocationsInsideFacility));
            _selectionItems.Add(SelectionItemCategory.City, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.City), () => ClearSelectionItem(SelectionItemCategory.City)));
            _selectionItems.Add(SelectionItemCategory.StateOrProvince, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.StateOrProvince), () => ClearSelectionItem(SelectionItemCategory.StateOrProvince)));
            _selectionItems.Add(SelectionItemCategory.PostalCode, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.PostalCode), () => ClearSelectionItem(SelectionItemCategory.PostalCode)));
            _selectionItems.Add(SelectionItemCategory.CountyOrRegion, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.CountyOrRegion), () => ClearSelectionItem(SelectionItemCategory.CountyOrRegion)));
            _selectionItems.Add(SelectionItemCategory.Country, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.Country), () => ClearSelectionItem(SelectionItemCategory.Country)));
            _selectionItems.Add(SelectionItemCategory.ResponderType, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.ResponderType), LoadResponderTypes));
            _selectionItems.Add(SelectionItemCategory.StatusAtDispatch, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.StatusAtDispatch), LoadStatusesAtDispatch));
            _selectionItems.Add(SelectionItemCategory.TypeOfIntervention, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.TypeOfIntervention), LoadTypesOfIntervention));
            _selectionItems.Add(SelectionItemCategory.InitialRhythm, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.InitialRhythm), LoadInitialRhythms));
            _selectionItems.Add(SelectionItemCategory.ArrestWitnessedBy, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.ArrestWitnessedBy), LoadArrestWitnessTypes));
            _selectionItems.Add(SelectionItemCategory.Destination, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.Destination), () => ClearSelectionItem(SelectionItemCategory.Destination)));
            _selectionItems.Add(SelectionItemCategory.Vehicle, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.Vehicle), () => ClearSelectionItem(SelectionItemCategory.Vehicle)));
            _selectionItems.Add(SelectionItemCategory.Site, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.Site), () => ClearSelectionItem(SelectionItemCategory.Site)));
            _selectionItems.Add(SelectionItemCategory.Organization, new KeyValuePair<ISelectionItemList, Action>(new SelectionItemList(new GenericEntityTreeManager(this, !_isReadOnly), SelectionItemCategory.Organization), () => ClearSelectionItem(SelectionItemCategory.Organization)));
        }

        /// <summary>
        /// Definition caches keyed by field. SynchronizeFieldDefinitions fills both together, and
        /// each is treated as unloaded while empty. Field initializers run before the constructor
        /// body, so these dictionaries exist when InitSelectionItems runs.
        /// </summary>
        private readonly Dictionary<DataEntryField, IPredefinedFieldDefinitionEntity> _predefinedFieldDefinitions = new Dictionary<DataEntryField, IPredefinedFieldDefinitionEntity>();
        private readonly Dictionary<DataEntryField, ICustomFieldDefinitionEntity> _customFieldDefinitions = new Dictionary<DataEntryField, ICustomFieldDefinitionEntity>();
        /// <summary>
        /// For each category, Key is the list handed out to callers and Value is the action that
        /// erases and refills that same list in place, so a list held by a caller is reloaded
        /// rather than replaced.
        /// </summary>
        private readonly Dictionary<SelectionItemCategory, KeyValuePair<ISelectionItemList, Action>> _selectionItems = new Dictionary<SelectionItemCategory, KeyValuePair<ISelectionItemList, Action>>();

        /// <summary>
        /// Identity check, not id comparison: an entity from another session, or a copy with equal
        /// ids, fails. A null argument also fails here with DataModelException, because CaseEntity
        /// is always set once the constructor has succeeded.
        /// </summary>
        private void CheckCaseReference(ICaseEntity caseEntity)
        {
            if (!ReferenceEquals(caseEntity, CaseEntity))
                throw new DataModelException(NonLocalizableStrings.InvalidCaseEntityReference);
        }

        /// <summary>
        /// Copies every address part from the XML address and gives the entity a fresh persistent
        /// id from the shared counter. Both callers mark the entity saved afterwards.
        /// </summary>
        private void FillAddressEntity(IAddressEntity entity, XAddress xAddress)
        {
            entity.SetPersistentId(GeneratePersistentId());
            entity.Line1 = xAddress.Line1;
            entity.Line2 = xAddress.Line2;
            entity.City = xAddress.City;
            entity.StateOrProvince = xAddress.StateOrProvince;
            entity.PostalCode = xAddress.PostalCode;
            entity.CountyOrRegion = xAddress.CountyOrRegion;
            entity.Country = xAddress.Country;
        }

        /// <summary>
        /// Returns a random temp file name from the application-wide temp file manager.
        /// </summary>
        public string GetDeviceEpisodeTempFileName(IReportEntity report)
        {
            return ApplicationWideServices.Lookup<ITempFileService>().TempFileManager.GetRandomFileName();
        }

        #region Attachment API

        /// <summary>
        /// Materializes an attachment into a new temp file and returns a streamed accessor over it.
        /// An attachment without a persistent id yields an empty file. Otherwise the stored
        /// attachment is written out, looked up by the same persistent id that
        /// LoadCaseAttachmentList assigned (1, 2, 3 in the accessor's attachment order).
        /// </summary>
        public IValueAccessor<Stream> GetCaseAttachment(ICaseAttachmentEntity caseAttachment)
        {
            if (caseAttachment == null)
                throw new ArgumentNullException("caseAttachment");

            CheckCaseReference(caseAttachment.ParentCase);

            FileInfo tempFile = new FileInfo(ApplicationWideServices.Lookup<ITempFileService>().TempFileManager.GetRandomFileName());

            if (caseAttachment.Id.IsPersistentIdEmpty())
                tempFile.Create().Dispose();
            else
            {
                // The persistent id is passed as is to the accessor to find the stored attachment.
                ILNCaseFileAttachment attachment = _caseAccessor.GetAttachment(caseAttachment.Id.Persistent);
                attachment.Write(tempFile.FullName);
            }

            return new StreamedFileAccessor(tempFile.FullName, true);
        }

        /// <summary>
        /// Validates the argument and returns a fresh random temp file name; no attachment data is
        /// read.
        /// </summary>
        public string GetCaseAttachmentTempFileName(ICaseAttachmentEntity caseAttachment)
        {
            if (caseAttachment == null)
                throw new ArgumentNullException("caseAttachment");

            return ApplicationWideServices.Lookup<ITempFileService>().TempFileManager.GetRandomFileName();
        }
        #endregion

        /// <summary>
        /// Root entity created by the constructor. Every Load method that takes an entity traces
        /// that entity's parents back to this exact instance.
        /// </summary>
        public ICaseEntity CaseEntity
        {
            get;
            private set;
        }

        #region CaseFile API

        /// <summary>
        /// Resolves a case id to the session's only case, and every mode returns the same instance.
        /// WritableWithLock also requires the tree to be writable, then falls through to the same
        /// id check as the other two modes. Nothing here takes a lock. Example: with CaseEntity id
        /// 1, LoadCase(1, ReadOnlyWithoutLock) returns it, while LoadCase(2, ReadOnlyWithoutLock)
        /// throws EntityDoesNotExistException.
        /// </summary>
        public ICaseEntity LoadCase(int persistentCaseId, EntityLoadMode loadMode)
        {
            switch (loadMode)
            {
                case EntityLoadMode.WritableWithLock:
                    if (!CaseEntity.EntityTreeManager.IsOpenAsWritable)
                        throw new InvalidOperationException(NonLocalizableStrings.CaseCannotBeLoadedWithReadWriteAccessLevelError);
                    goto case EntityLoadMode.TryWritableWithLock;
                case EntityLoadMode.TryWritableWithLock:
                case EntityLoadMode.ReadOnlyWithoutLock:
                    if (persistentCaseId != CaseEntity.Id.Persistent)
                        throw new EntityDoesNotExistException(NonLocalizableStrings.CaseDoesNotExist);
                    return CaseEntity;
                default:
                    // Any mode other than the three handled above is rejected.
                    throw new ArgumentOutOfRangeException("loadMode");
            }
        }

        /// <summary>
        /// Writes the whole entity tree back to the case file. It fails at once on a null or
        /// foreign case and on a read-only tree. The move from New to Updated happens before the
        /// try block, so it stays on the entity even if the write then fails.
        /// </summary>
        public void SaveCase(ICaseEntity @case, bool setStatusToUpdatedIfNew)
        {
            if (@case == null)
                throw new ArgumentNullException("case");

            CheckCaseReference(@case);

            // Writability comes from the tree manager created in the constructor, so a session
            // opened read-only always fails here.
            if (!@case.EntityTreeManager.IsOpenAsWritable)
                throw new CaseFileIsReadOnlyException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.RepositoryIsReadOnly));

            if (setStatusToUpdatedIfNew && @case.Status == CaseStatus.New)
                @case.Status = CaseStatus.Updated;

            try
            {
                // Every reference created below is collected here so the finally block disposes
                // it, whether synchronization succeeds or throws.
                List<IDisposable> valueAccessors = new List<IDisposable>();
                try
                {
                    // Each attachment reference is created and its value forced before Synchronize
                    // runs. The references stay alive until the finally block.
                    foreach (ICaseAttachmentEntity attachment in @case.Attachments)
                    {
                        IStreamReference valueAccessor = attachment.CreateAttachmentReference();
                        valueAccessors.Add(valueAccessor);
                        valueAccessor.CreateValueForcibly();
                    }

                    // Does the same for the device episode of every report in every device patient
                    // record of the case.
                    foreach (IReportEntity report in @case.DevicePatientRecords.SelectMany(dpr => dpr.Reports))
                    {
                        IDeviceEpisodeReference reference = report.CreateDeviceEpisodeReference();
                        valueAccessors.Add(reference);
                        reference.CreateValueForcibly();
                    }

                    // New accessor over the same case file. It carries over the case id and the
                    // originator name, id and version from the current accessor, and is then
                    // filled from the entity tree by Synchronize.
                    var caseAccessor = new CaseAccessor(_caseAccessor.CaseFile, false, false)
                    {
                        Case =
                        {
                            CaseId = _caseAccessor.Case.CaseId,
                            Originator =
                            {
                                ApplicationName = _caseAccessor.Case.Originator.ApplicationName,
                                ApplicationId = _caseAccessor.Case.Originator.ApplicationId,
                                Version = _caseAccessor.Case.Originator.Version
                            }
                        }
                    };


                    caseAccessor.Synchronize(@case);
                    // The session switches to the new accessor only after Synchronize has
                    // returned. If Synchronize throws, _caseAccessor still holds the previous
                    // state and the case is not marked saved.
                    _caseAccessor = caseAccessor;
                    @case.MarkAsSaved();

                    InvokeCaseSaved();
                }
                finally
                {
                    // Runs even when synchronization fails, releasing every reference created
                    // above.
                    valueAccessors.ForEach(r => r.Dispose());
                }
            }
            catch (CaseFileException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new CaseFileException(NonLocalizableStrings.UnexpectedError, ex);
            }
        }

        /// <summary>
        /// Always returns false without touching any state.
        /// </summary>
        public bool UnlockCase(ICaseEntity @case)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Returns a report's device episode wrapped in an in-memory accessor. A report without a
        /// persistent id gets a new empty episode object. A stored report is found by its record id
        /// and report id, and its episode is read by the XML report's key.
        /// </summary>
        public IValueAccessor<IDeviceEpisode> GetDeviceEpisode(IReportEntity report)
        {
            if (report == null)
                throw new ArgumentNullException("report");

            CheckCaseReference(report.ParentDevicePatientRecord.ParentCase);

            IDeviceEpisode deviceEpisode;

            if (report.Id.IsPersistentIdEmpty())
                deviceEpisode = new DeviceEpisodeClass();
            else
            {
                XReport xReport = _caseAccessor.Case.GetReportById(report.ParentDevicePatientRecord.Id, report.Id);
                deviceEpisode = _caseAccessor.GetDeviceEpisode(xReport.Key);
            }

            

            return new InMemoryDeviceEpisodeAccessor(deviceEpisode);
        }

        #region Patient API

        /// <summary>
        /// Builds the patient from the case's XML patient. There is no separate null check: a null
        /// argument fails CheckCaseReference with DataModelException.
        /// </summary>
        public IPatientEntity LoadPatient(ICaseEntity caseEntity)
        {
            CheckCaseReference(caseEntity);

            IPatientEntity patient = new PatientEntity(caseEntity)
                                     {
                                         UserEnteredPatientId = _caseAccessor.Case.Patient.PatientId,
                                         NationalId = _caseAccessor.Case.Patient.NationalId,
                                         PhoneNumber = _caseAccessor.Case.Patient.PhoneNumber,
                                         Gender = _caseAccessor.Case.Patient.Gender,
                                         Race = _caseAccessor.Case.Patient.Race,
                                     };

            patient.Name = new PersonNameEntity(patient)
                           {
                               LastName = _caseAccessor.Case.Patient.PersonName.Last,
                               FirstName = _caseAccessor.Case.Patient.PersonName.First,
                               MiddleName = _caseAccessor.Case.Patient.PersonName.Middle
                           };

            // The birth date wins when present. The custom age is filled only when the birth date
            // is empty, so this method sets one or the other, never both.
            if (!_caseAccessor.Case.Patient.BirthDate.IsEmpty)
                patient.BirthDate = _caseAccessor.Case.Patient.BirthDate.DateTime;
            else
            {
                patient.CustomAge = new PatientAge
                                    {
                                        AgeValue = _caseAccessor.Case.PatientAge.Value,
                                        Units = _caseAccessor.Case.PatientAge.Units
                                    };
            }

            // Each stored custom field value is copied into the matching entity field by key.
            foreach (var record in _caseAccessor.Case.Patient.CustomFields)
                patient.GetCustomField(record.Key).Value = record.Value.Value;

            // Marks the freshly built entity unchanged, so the copied values do not count as
            // edits.
            patient.MarkAsSaved();

            return patient;
        }
        #endregion

        #region Incident API

        /// <summary>
        /// Builds the incident from the XML incident data. LocationInsideFacility is read from the
        /// case-level in-hospital location, not from the incident element.
        /// </summary>
        public IIncidentEntity LoadIncident(ICaseEntity caseEntity)
        {
            if (caseEntity == null)
                throw new ArgumentNullException("caseEntity");

            CheckCaseReference(caseEntity);

            XIncident xIdincident = _caseAccessor.Case.Incident;

            IIncidentEntity incident = new IncidentEntity(caseEntity)
                                       {
                                           UserEnteredIncidentId = xIdincident.IncidentId,
                                           IncidentGeographicCode = xIdincident.GeographicCode,
                                           IncidentType = xIdincident.IncidentType,
                                           IncidentLocationType = xIdincident.LocationType,
                                           IncidentLocationName = xIdincident.LocationName,
                                           LocationInsideFacility = _caseAccessor.Case.InHospitalLocation,
                                       };

            // Custom field values are copied by key, as for the patient.
            foreach (var record in xIdincident.CustomFields)
                incident.GetCustomField(record.Key).Value = record.Value.Value;

            incident.MarkAsSaved();

            return incident;
        }

        #endregion

        #region Cardiac API

        /// <summary>
        /// Builds the cardiac section. The witness and initial rhythm values are turned into
        /// display text by GetSelectionItemValue. That call also triggers the first load of all
        /// selection lists if none are loaded yet.
        /// </summary>
        public ICardiacEntity LoadCardiac(ICaseEntity caseEntity)
        {
            if (caseEntity == null)
                throw new ArgumentNullException("caseEntity");

            CheckCaseReference(caseEntity);

            XCardiac xCardiac = _caseAccessor.Case.Cardiac;

            ICardiacEntity cardiac = new CardiacEntity(caseEntity)
                                     {
                                         BystanderCPR = xCardiac.BystanderCPR,
                                         ConfirmedArrest = xCardiac.ConfirmedArrest,
                                         ConfirmedMI = xCardiac.ConfirmedMI,
                                         EtiologyFlag = xCardiac.EtiologyFlag,
                                         ArrestWitnessedBy = GetSelectionItemValue(SelectionItemCategory.ArrestWitnessedBy, xCardiac.PredefinedArrestWitnessedBy, xCardiac.OtherArrestWitnessedBy),
                                         InitialRhythm = GetSelectionItemValue(SelectionItemCategory.InitialRhythm, xCardiac.PredefinedInitialRhythm, xCardiac.OtherInitialRhythm),
                                         PossibleMI = xCardiac.PossibleMI,
                                         ResuscitationAttempted = xCardiac.ResuscitationAttempted,
                                         ROSC = xCardiac.ROSC,
                                         STElevation = xCardiac.STElevation,
                                         TypeOfIntervention = xCardiac.TypeOfIntervention
                                     };

            foreach (var record in xCardiac.CustomFields)
                cardiac.GetCustomField(record.Key).Value = record.Value.Value;

            cardiac.MarkAsSaved();

            return cardiac;
        }

        /// <summary>
        /// Turns a stored choice into text. NonRemovableSelectionItemId.None means free text was
        /// stored, and that text is returned as is. Any other id resolves to the text of the one
        /// list item carrying it. Single throws if no item has the id, for example when
        /// AddNonRemovableSelectionItem left it out because it is not allowed for the storage type.
        /// It also throws if more than one item has the id.
        /// </summary>
        private string GetSelectionItemValue(SelectionItemCategory category, NonRemovableSelectionItemId id, string text)
        {
            if (id == NonRemovableSelectionItemId.None)
                return text;

            return GetSelectionItemList(category).Single(x => x.NonRemovableItemId == id).Text;
        }

        #endregion

        #region Outcome API

        /// <summary>
        /// Copies the discharge and survival outcome values and the custom fields, then marks the
        /// entity unchanged.
        /// </summary>
        public IOutcomeEntity LoadOutcome(ICaseEntity caseEntity)
        {
            if (caseEntity == null)
                throw new ArgumentNullException("caseEntity");

            CheckCaseReference(caseEntity);


            XOutcome xOutcome = _caseAccessor.Case.Outcome;

            IOutcomeEntity outcome = new OutcomeEntity(caseEntity)
                                     {
                                         CPCAtDischarge = xOutcome.CPCAtDischarge,
                                         OPCAtDischarge = xOutcome.OPCAtDischarge,
                                         SurvivedToAdmission = xOutcome.SurvivedToAdmission,
                                         SurvivedToDischarge = xOutcome.SurvivedToDischarge,
                                         SurvivedToED = xOutcome.SurvivedToED,
                                         SurvivedToOneYear = xOutcome.SurvivedToOneYear
                                     };

            foreach (var record in xOutcome.CustomFields)
                outcome.GetCustomField(record.Key).Value = record.Value.Value;

            outcome.MarkAsSaved();

            return outcome;
        }
        #endregion

        #region Address API

        /// <summary>
        /// The address's parent is the case's Patient entity; its data comes from the XML patient
        /// address.
        /// </summary>
        public IAddressEntity LoadPatientAddress(ICaseEntity caseEntity)
        {
            if (caseEntity == null)
                throw new ArgumentNullException("caseEntity");

            CheckCaseReference(caseEntity);

            IAddressEntity address = new AddressEntity(caseEntity.Patient);
            FillAddressEntity(address, _caseAccessor.Case.Patient.Address);
            address.MarkAsSaved();

            return address;
        }

        /// <summary>
        /// The address's parent is the case's Incident entity; its data comes from the XML incident
        /// address.
        /// </summary>
        public IAddressEntity LoadIncidentAddress(ICaseEntity caseEntity)
        {
            if (caseEntity == null)
                throw new ArgumentNullException("caseEntity");

            CheckCaseReference(caseEntity);

            IAddressEntity address = new AddressEntity(caseEntity.Incident);
            FillAddressEntity(address, _caseAccessor.Case.Incident.Address);
            address.MarkAsSaved();

            return address;
        }

        #endregion

        #region Report API

        /// <summary>
        /// Requires both the report and its device patient record to be persisted, and the report
        /// type to allow CPR data. Without stored extra CPR data the entity keeps its defaults;
        /// otherwise the three annotation values are copied.
        /// </summary>
        public ICPRDataEntity LoadCPRData(IReportEntity report)
        {
            if (report == null)
                throw new ArgumentNullException("report");

            CheckCaseReference(report.ParentDevicePatientRecord.ParentCase);


            if (report.Id.IsPersistentIdEmpty() || report.ParentDevicePatientRecord.Id.IsPersistentIdEmpty())
                throw new ArgumentException(NonLocalizableStrings.DataRequestedForUnknownEntity, "report");

            if (!report.Type.AllowsCPRData())
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.CPRDataIsNotAllowedForReport, report.Type));

            // The XML report is located by the pair of record id and report id.
            XReport xReport = _caseAccessor.Case.GetReportById(report.ParentDevicePatientRecord.Id, report.Id);
            ICPRDataEntity cprData;
            if (xReport.CPRExtraData == null)
                cprData = new CPRDataEntity(report);
            else
            {
                cprData = new CPRDataEntity(report)
                          {
                              AreCPRPeriodsAnnotated = xReport.CPRExtraData.AreCPRPeriodsAnnotated,
                              AreAutoCreatedEventsAltered = xReport.CPRExtraData.AutoCreatedEventsAltered,
                              ByCPRPeriodComment = xReport.CPRExtraData.CPRByPeriodComment
                          };
            }
            cprData.MarkAsSaved();
            return cprData;
        }

        /// <summary>
        /// Reads the CVDAC results stored on the report, with the same type gate as LoadCPRData.
        /// When the report has no stored results, a new entity with default values is returned at
        /// once.
        /// </summary>
        public ICVDACResultEntity LoadCVDACResult(ICPRDataEntity cprData)
        {
            if (cprData == null)
                throw new ArgumentNullException("cprData");

            CheckCaseReference(cprData.ParentReport.ParentDevicePatientRecord.ParentCase);

            if (cprData.ParentReport.Id.IsPersistentIdEmpty())
                throw new ArgumentException(NonLocalizableStrings.DataRequestedForUnknownEntity, "cprData");

            if (!cprData.ParentReport.Type.AllowsCPRData())
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.CPRDataIsNotAllowedForReport, cprData.ParentReport.Type));

            XReport xReport = _caseAccessor.Case.GetReportById(cprData.ParentReport.ParentDevicePatientRecord.Id, cprData.ParentReport.Id);
            if (xReport.CVDACResults == null)
                return new CVDACResultEntity(cprData);

            ICVDACResultEntity cvdacResult = new CVDACResultEntity(cprData)
                                             {
                                                 CDACAlgorithmVersion = xReport.CVDACResults.CDACVersion,
                                                 VDACAlgorithmVersion = xReport.CVDACResults.VDACVersion,
                                                 CDACProcessingStatus = xReport.CVDACResults.CDACStatus,
                                                 VDACProcessingStatus = xReport.CVDACResults.VDACStatus,
                                                 SampleRateHz = xReport.CVDACResults.SampleRateHz,
                                                 SampleZeroDeviceTime = xReport.CVDACResults.SampleZeroDeviceTime
                                             };
            cvdacResult.MarkAsSaved();

            return cvdacResult;
        }

        /// <summary>
        /// Builds the vital list of a persisted case event. The XML event is found by the entity
        /// id. Each stored vital becomes a new entry with a fresh persistent id, its validity flag
        /// and its raw value.
        /// </summary>
        public IEventVitalList LoadEventVitalList(ICaseEventEntity eventEntity)
        {
            if (eventEntity == null)
                throw new ArgumentNullException("eventEntity");

            if (eventEntity.Id.IsPersistentIdEmpty())
                throw new ArgumentException(NonLocalizableStrings.DataRequestedForUnknownEntity, "eventEntity");

            CheckCaseReference(eventEntity.ParentCase);

            IEventVitalList eventVitalList = new EventVitalList(eventEntity);
            XCaseEvent xCaseEvent = _caseAccessor.Case.GetCaseEvent(eventEntity.Id);
            foreach (XVital xVital in xCaseEvent.Vitals)
            {
                IEventVitalEntity newVital = eventVitalList.CreateNew(xVital.Type);
                newVital.SetPersistentId(GeneratePersistentId());
                newVital.IsValid = xVital.IsValid;
                newVital.RawValue = xVital.RawValue;
            }

            eventVitalList.MarkAsSaved();

            return eventVitalList;
        }

        /// <summary>
        /// Responders are created by their number. Type, status at dispatch and vehicle are copied,
        /// and each responder gets a fresh persistent id.
        /// </summary>
        public IResponderList LoadResponderList(IIncidentEntity incidentEntity)
        {
            if (incidentEntity == null)
                throw new ArgumentNullException("incidentEntity");

            CheckCaseReference(incidentEntity.ParentCase);

            IResponderList responderList = new ResponderList(incidentEntity);

            foreach (XResponder xResponder in _caseAccessor.Case.Incident.Responders)
            {
                IResponderEntity newResponder = responderList.CreateNew(xResponder.Number);
                newResponder.SetPersistentId(GeneratePersistentId());
                newResponder.ResponderType = xResponder.ResponderType;
                newResponder.StatusAtDispatch = xResponder.StatusAtDispatch;
                newResponder.Vehicle = xResponder.VehicleId;
            }

            responderList.MarkAsSaved();

            return responderList;
        }

        /// <summary>
        /// Incident events get a fresh persistent id but keep the runtime part of their XML id. The
        /// list is sorted before MarkAsSaved, so it is recorded as saved in sorted order.
        /// </summary>
        public IIncidentEventList LoadIncidentEventList(ICaseEntity caseEntity)
        {
            if (caseEntity == null)
                throw new ArgumentNullException("caseEntity");

            CheckCaseReference(caseEntity);

            IIncidentEventList eventList = new IncidentEventList(caseEntity.Incident);
            foreach (XIncidentEvent xIncidentEvent in _caseAccessor.Case.IncidentEvents)
            {
                IIncidentEventEntity newIncidentEvent = eventList.CreateNew(xIncidentEvent.Type);
                newIncidentEvent.Id = new EntityId(GeneratePersistentId(), xIncidentEvent.Id.Runtime);
                newIncidentEvent.DateTime = xIncidentEvent.Time.DateTime;
                newIncidentEvent.ResponderNumber = xIncidentEvent.ResponderNumber;
            }

            eventList.Sort();

            eventList.MarkAsSaved();

            return eventList;
        }


        /// <summary>
        /// Builds the value list of a persisted case event. Values whose type is not in the event
        /// template are logged as warnings and dropped.
        /// </summary>
        public IEventValueList LoadEventValueList(ICaseEventEntity eventEntity)
        {
            if (eventEntity == null)
                throw new ArgumentNullException("eventEntity");

            if (eventEntity.Id.IsPersistentIdEmpty())
                throw new ArgumentException(NonLocalizableStrings.DataRequestedForUnknownEntity, "eventEntity");

            CheckCaseReference(eventEntity.ParentCase);

            IEventValueList eventValueList = new EventValueList(eventEntity);
            XCaseEvent xCaseEvent = _caseAccessor.Case.GetCaseEvent(eventEntity.Id);
            foreach (XEventValue xValue in xCaseEvent.Values)
            {
                if (!eventEntity.Template.Values.Contains(xValue.Type))
                {
                    ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogWarning(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.ValueIsNotAllowedForEvent, xValue.Type, eventEntity.Type));
                    continue;
                }

                IEventValueEntity newValue = eventValueList.CreateNew(xValue.Type);
                newValue.SetPersistentId(GeneratePersistentId());
                // Each kept value is stored by its template's data type: Int32 into the raw int
                // field, Boolean and String into their own fields. Any other data type throws
                // ArgumentOutOfRangeException.
                switch (newValue.Template.DataType)
                {
                    case EventValueDataType.Int32:
                        newValue.ValueInt32Raw = xValue.IntValue;
                        break;
                    case EventValueDataType.Boolean:
                        newValue.ValueBoolean = xValue.BooleanValue;
                        break;
                    case EventValueDataType.String:
                        newValue.ValueString = xValue.StringValue;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            eventValueList.MarkAsSaved();

            return eventValueList;
        }

        /// <summary>
        /// Comments get fresh ids and are sorted before being marked saved.
        /// </summary>
        public ICaseCommentList LoadCaseCommentList(ICaseEntity caseEntity)
        {
            if (caseEntity == null)
                throw new ArgumentNullException("caseEntity");

            CheckCaseReference(caseEntity);

            ICaseCommentList commentList = new CaseCommentList(caseEntity);
            foreach (XCaseComment xComment in _caseAccessor.Case.Comments)
            {
                ICaseCommentEntity newComment = commentList.CreateNew();
                newComment.SetPersistentId(GeneratePersistentId());
                newComment.UserName = xComment.UserName;
                newComment.CommentText = xComment.CommentText;
                newComment.DateTime = xComment.DateTime;
            }

            commentList.Sort();

            commentList.MarkAsSaved();

            return commentList;
        }


        /// <summary>
        /// Builds the case event list and links each event to a device patient record.
        /// </summary>
        public ICaseEventList LoadCaseEventList(ICaseEntity caseEntity)
        {
            if (caseEntity == null)
                throw new ArgumentNullException("caseEntity");

            CheckCaseReference(caseEntity);

            // Maps each report key to the id of the record holding it, across all records.
            // ToDictionary throws if two reports share a key.
            var reportKeyMap = _caseAccessor.Case.DevicePatientRecords.SelectMany(dpr => dpr.Reports, (dpr, rpt) => new {ReportKey = rpt.Key, DPRId = dpr.Id}).ToDictionary(x => x.ReportKey, x => x.DPRId);
            ICaseEventList eventList = new CaseEventList(caseEntity);
            foreach (XCaseEvent xCaseEvent in _caseAccessor.Case.CaseEvents)
            {
                ICaseEventEntity newCaseEvent = eventList.CreateNew(xCaseEvent.Type);
                // Fresh persistent id, with the runtime part kept from the XML event.
                newCaseEvent.Id = new EntityId(GeneratePersistentId(), xCaseEvent.Id.Runtime);
                newCaseEvent.DeviceTime = xCaseEvent.Time.DateTime;
                newCaseEvent.DeviceEventId = xCaseEvent.DeviceEventId;
                newCaseEvent.IncludeWaveform = xCaseEvent.IncludeWaveform;
                newCaseEvent.Note = xCaseEvent.Note;
                newCaseEvent.ProviderId = xCaseEvent.ProviderId;

                // Only the first report key counts, and no keys give -1. Example: keys [7, 9] give
                // 7, and DevicePatientRecordId becomes the record that contains report 7. Keys []
                // give -1, and the event keeps no record id. A key absent from the map throws
                // KeyNotFoundException.
                int reportKey = xCaseEvent.ReportKeys.Select(x => x.Value).DefaultIfEmpty(-1).FirstOrDefault();
                if (reportKey != -1)
                    newCaseEvent.DevicePatientRecordId = reportKeyMap[reportKey];
            }

            eventList.Sort();

            eventList.MarkAsSaved();

            return eventList;
        }

        /// <summary>
        /// Lists the reports bound to a persisted case event. The key map is built only when the
        /// event has report keys.
        /// </summary>
        public IReportBindingList LoadEventReportBindingList(ICaseEventEntity caseEvent)
        {
            if (caseEvent == null)
                throw new ArgumentNullException("caseEvent");

            if (caseEvent.Id.IsPersistentIdEmpty())
                throw new ArgumentException(NonLocalizableStrings.DataRequestedForUnknownEntity, "caseEvent");

            CheckCaseReference(caseEvent.ParentCase);

            XCaseEvent xCaseEvent = _caseAccessor.Case.GetCaseEvent(caseEvent.Id);

            IReportBindingList bindingList = new ReportBindingList(caseEvent);

            if (xCaseEvent.ReportKeys.Count > 0)
            {
                var reportKeyMap = _caseAccessor.Case.DevicePatientRecords.SelectMany(dpr => dpr.Reports, (dpr, rpt) => new {ReportKey = rpt.Key, ReportId = rpt.Id}).ToDictionary(x => x.ReportKey, x => x.ReportId);
                foreach (XReportKey reportKey in xCaseEvent.ReportKeys)
                {
                    // Keys equal to -1 are skipped. Every other key must name a report in some
                    // record, or the indexer throws.
                    if (reportKey.Value == -1)
                        continue;

                    bindingList.Add(reportKeyMap[reportKey.Value]);
                }
            }

            bindingList.MarkAsSaved();

            return bindingList;
        }

        /// <summary>
        /// Lists the secondary reports of a persisted primary report as pairs of record id and
        /// report id. The map spans all records and stores both ids per report key, so a secondary
        /// report can sit in a different record than the primary. Keys equal to -1 are skipped.
        /// </summary>
        public IReport2ReportBindingList LoadReport2ReportBindingList(IReportEntity primaryReport)
        {
            if (primaryReport == null)
                throw new ArgumentNullException("primaryReport");

            if (primaryReport.Id.IsPersistentIdEmpty())
                throw new ArgumentException(NonLocalizableStrings.DataRequestedForUnknownEntity, "primaryReport");

            CheckCaseReference(primaryReport.ParentDevicePatientRecord.ParentCase);

            IReport2ReportBindingList bindingList = new Report2ReportBindingList(primaryReport);

            XReport xReport = _caseAccessor.Case.GetReportById(primaryReport.ParentDevicePatientRecord.Id, primaryReport.Id);

            if (xReport.SecondaryReportKeys.Count > 0)
            {
                Dictionary<int, KeyValuePair<ReferencingEntityId, ReferencingEntityId>> reportKeyMap = _caseAccessor.Case.DevicePatientRecords.SelectMany(dpr => dpr.Reports, (dpr, rpt) => new {ReportKey = rpt.Key, Ids = new KeyValuePair<ReferencingEntityId, ReferencingEntityId>(dpr.Id, rpt.Id)}).ToDictionary(x => x.ReportKey, x => x.Ids);
                foreach (XIntElementEntity reportKey in xReport.SecondaryReportKeys)
                {
                    if (reportKey.Value == -1)
                        continue;

                    var ids = reportKeyMap[reportKey.Value];
                    bindingList.Add(new ReportDPRIdPair {DevicePatientRecordId = ids.Key, ReportId = ids.Value});
                }
            }

            bindingList.MarkAsSaved();

            return bindingList;
        }

        /// <summary>
        /// Builds the device patient records. Each gets a fresh persistent id and keeps its XML
        /// runtime id; the list is sorted before being marked saved.
        /// </summary>
        public IDevicePatientRecordList LoadDevicePatientRecordList(ICaseEntity caseEntity)
        {
            if (caseEntity == null)
                throw new ArgumentNullException("caseEntity");

            CheckCaseReference(caseEntity);

            IDevicePatientRecordList devicePatientRecordList = new DevicePatientRecordList(caseEntity);

            foreach (XDevicePatientRecord xDevicePatientRecord in _caseAccessor.Case.DevicePatientRecords)
            {
                IDevicePatientRecordEntity devicePatientRecord = devicePatientRecordList.CreateNew();
                devicePatientRecord.Id = new EntityId(GeneratePersistentId(), xDevicePatientRecord.Id.Runtime);
                devicePatientRecord.RecordId = xDevicePatientRecord.RecordId;
                devicePatientRecord.DPRId = xDevicePatientRecord.DPRId;
                
                devicePatientRecord.DeviceId = xDevicePatientRecord.DeviceId;
                devicePatientRecord.DeviceModel = xDevicePatientRecord.DeviceModel;
                devicePatientRecord.DeviceSerialNumber = xDevicePatientRecord.DeviceSerialNumber;
                devicePatientRecord.TimeAdjustmentType = xDevicePatientRecord.TimeAdjustmentType;

                devicePatientRecord.PowerOnDeviceTime = xDevicePatientRecord.PowerOnTime;
                // Stored adjustments are in seconds, while the entity holds fractional days.
                // Example: 3600 s gives 3600 / 86400 = 0.041666... days, and -86400 s gives -1.0.
                devicePatientRecord.UserTimeAdjustmentInDays = TimeSpan.FromSeconds(xDevicePatientRecord.UserTimeAdjustmentInSeconds).TotalDays;
                devicePatientRecord.SystemTimeAdjustmentInDays = TimeSpan.FromSeconds(xDevicePatientRecord.SystemTimeAdjustmentInSeconds).TotalDays;

                devicePatientRecord.DurationInDays = xDevicePatientRecord.DurationInDays;
                devicePatientRecord.PacingDurationInDays = xDevicePatientRecord.PacingDurationInDays;

                // Location and associated-device details are copied only when present; otherwise
                // those sub-objects keep their defaults.
                if (!xDevicePatientRecord.LocationInfo.IsEmpty)
                {
                    devicePatientRecord.LocationInfo.Type = xDevicePatientRecord.LocationInfo.Type;
                    devicePatientRecord.LocationInfo.TransmissionTime = xDevicePatientRecord.LocationInfo.DateTime;
                    devicePatientRecord.LocationInfo.MACAddress = xDevicePatientRecord.LocationInfo.MACAddress;
                    devicePatientRecord.LocationInfo.Description = xDevicePatientRecord.LocationInfo.Description;
                }

                if (!xDevicePatientRecord.AssociatedDevice.IsEmpty)
                {
                    devicePatientRecord.AssociatedDevice.DeviceModel = xDevicePatientRecord.AssociatedDevice.DeviceModel;
                    devicePatientRecord.AssociatedDevice.SerialNumber = xDevicePatientRecord.AssociatedDevice.SerialNumber;
                    devicePatientRecord.AssociatedDevice.DeviceId = xDevicePatientRecord.AssociatedDevice.DeviceId;
                }
            }

            devicePatientRecordList.Sort();

            devicePatientRecordList.MarkAsSaved();

            return devicePatientRecordList;
        }

        /// <summary>
        /// Builds the reports of one device patient record.
        /// </summary>
        public IReportList LoadReportList(IDevicePatientRecordEntity devicePatientRecord)
        {
            if (devicePatientRecord == null)
                throw new ArgumentNullException("devicePatientRecord");

            CheckCaseReference(devicePatientRecord.ParentCase);

            // The XML record is matched by DPRId, not by entity id, and exactly one record must
            // match. Zero or several matches raise CaseFileException.
            XDevicePatientRecord[] xDevicePatientRecords = _caseAccessor.Case.DevicePatientRecords.Where(patientRecord => patientRecord.DPRId == devicePatientRecord.DPRId).ToArray();
            if (xDevicePatientRecords.Length == 0)
                throw new CaseFileException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.DevicePatientRecordDoesNotExists, devicePatientRecord.DPRId));
            if (xDevicePatientRecords.Length > 1)
                throw new CaseFileException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.DuplicatedDevicePatientRecordsExist, devicePatientRecord.DPRId));

            // The key map covers only this record's reports, so an origin report key must point
            // into the same record. A key from elsewhere throws KeyNotFoundException.
            Dictionary<int, ReferencingEntityId> reportKeyMap = xDevicePatientRecords[0].Reports.Select(rpt => new {ReportKey = rpt.Key, ReportId = rpt.Id}).ToDictionary(x => x.ReportKey, x => x.ReportId);

            IReportList reportList = new ReportList(devicePatientRecord);

            foreach (XReport xReport in xDevicePatientRecords[0].Reports)
            {
                IReportEntity report = reportList.CreateNew(xReport.ReportType);
                report.Id = new EntityId(GeneratePersistentId(), xReport.Id.Runtime);
                report.HasAudio = xReport.HasAudio;
                report.Status = xReport.Status;
                // -1 means no origin report. Any other key is resolved to that report's id.
                report.OriginReportId = xReport.OriginReportKey == -1 ? ReferencingEntityId.Empty : reportKeyMap[xReport.OriginReportKey];

                // The primary event is looked up only for device event ids above the empty
                // persistent id constant, or equal to -5.
                if (xReport.DeviceEventId > CodeStatDataModel.Constants.EmptyPersistentEntityId || xReport.DeviceEventId == -5)
                {
                    XReport pReport = xReport;
                    // The report is copied to a local before the lambda captures it. The first
                    // case event whose primary report key equals this report's key becomes the
                    // primary event. When no such event exists, a trace entry is logged and
                    // PrimaryEventId stays unset.
                    XCaseEvent xEvent = _caseAccessor.Case.CaseEvents.FirstOrDefault(x => x.GetPrimaryReportKey() == pReport.Key);
                    if (xEvent == null)
                        ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogTrace(string.Format(CultureInfo.InvariantCulture,
                                                                                                                  NonLocalizableStrings.ReportEventNotFound,
                                                                                                                  xReport.ReportType,
                                                                                                                  xReport.Key,
                                                                                                                  xReport.DeviceEventId));
                    else
                        report.PrimaryEventId = xEvent.Id;
                }
            }

            reportList.Sort();

            reportList.MarkAsSaved();

            return reportList;
        }


        /// <summary>
        /// Attachments are numbered from 1 in the accessor's order with a local counter, not the
        /// shared generator. GetCaseAttachment passes this number to the accessor to read the
        /// stored attachment.
        /// </summary>
        public ICaseAttachmentList LoadCaseAttachmentList(ICaseEntity caseEntity)
        {
            if (caseEntity == null)
                throw new ArgumentNullException("caseEntity");

            CheckCaseReference(caseEntity);

            ICaseAttachmentList attachments = new CaseAttachmentList(caseEntity);
            int attachmentId = 1;

            foreach (var attachmentInfo in _caseAccessor.Attachments)
            {
                ICaseAttachmentEntity newAttachment = attachments.CreateNew();
                newAttachment.SetPersistentId(attachmentId++);
                newAttachment.DisplayedFileName = attachmentInfo.Name;
                newAttachment.FileSize = attachmentInfo.Size;
                newAttachment.FileModificationTime = attachmentInfo.LastModified;
                newAttachment.Note = attachmentInfo.Note;
            }

            // Sorting happens after numbering, so persistent ids follow the accessor's order, not
            // the sorted order.
            attachments.Sort();

            attachments.MarkAsSaved();

            return attachments;
        }

        /// <summary>
        /// Sample points come from the report's stored CVDAC results, and LoadData fills the entity
        /// directly. Without stored results a new empty entity is returned. The preconditions match
        /// LoadCVDACResult.
        /// </summary>
        public ICPRSamplePointsEntity LoadCPRSamplePoints(ICVDACResultEntity cvdacResult)
        {
            if (cvdacResult == null)
                throw new ArgumentNullException("cvdacResult");

            CheckCaseReference(cvdacResult.ParentCPRData.ParentReport.ParentDevicePatientRecord.ParentCase);

            if (cvdacResult.ParentCPRData.ParentReport.Id.IsPersistentIdEmpty())
                throw new ArgumentException(NonLocalizableStrings.DataRequestedForUnknownEntity, "cvdacResult");

            if (!cvdacResult.ParentCPRData.ParentReport.Type.AllowsCPRData())
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.CPRDataIsNotAllowedForReport, cvdacResult.ParentCPRData.ParentReport.Type));

            XReport xReport = _caseAccessor.Case.GetReportById(cvdacResult.ParentCPRData.ParentReport.ParentDevicePatientRecord.Id, cvdacResult.ParentCPRData.ParentReport.Id);
            if (xReport.CVDACResults == null)
                return new CPRSamplePointsEntity(cvdacResult);

            ICPRSamplePointsEntity cprSamplePoints = new CPRSamplePointsEntity(cvdacResult);
            xReport.CVDACResults.LoadData(cprSamplePoints);
            cprSamplePoints.MarkAsSaved();
            return cprSamplePoints;
        }

        /// <summary>
        /// Loads the TrueCPR compressions. Unlike the other CPR loaders, this one gates on the
        /// report's HasCPRData flag rather than its type. A report without stored compressions
        /// yields an empty list that is still sorted and marked saved.
        /// </summary>
        public ITrueCPRCompressionList LoadTrueCPRCompressionList(ICPRDataEntity cprDataEntity)
        {
            if (cprDataEntity == null)
                throw new ArgumentNullException("cprDataEntity");

            CheckCaseReference(cprDataEntity.ParentReport.ParentDevicePatientRecord.ParentCase);

            if (cprDataEntity.ParentReport.Id.IsPersistentIdEmpty())
                throw new ArgumentException(NonLocalizableStrings.DataRequestedForUnknownEntity, "cprDataEntity");

            if (!cprDataEntity.ParentReport.HasCPRData)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.CPRDataIsNotAllowedForReport, cprDataEntity.ParentReport.Type));

            ITrueCPRCompressionList list = new TrueCPRCompressionList(cprDataEntity);
            XReport xReport = _caseAccessor.Case.GetReportById(cprDataEntity.ParentReport.ParentDevicePatientRecord.Id, cprDataEntity.ParentReport.Id);
            if (xReport.TrueCPRCompressions != null)
            {
                foreach (XTrueCPRCompression compression in xReport.TrueCPRCompressions)
                {
                    // Each stored compression is added with all its measurements, then given its
                    // deleted-by-user flag and a fresh id.
                    ITrueCPRCompressionEntity newCompression = list.AddTrueCPRCompression(compression.DeviceTime, compression.GoodRecoil, compression.Depth, compression.Force, compression.ChestHeightHMethod, compression.ChestHeightXDimension, compression.Rate);
                    newCompression.DeletedByUser = compression.DeletedByUser;
                    newCompression.SetPersistentId(GeneratePersistentId());
                }
            }
            list.Sort();
            list.MarkAsSaved();
            return list;
        }

        #endregion Report API

        #region Multithreading API

        /// <summary>
        /// Passes the originator details to the accessor current at the time of the call. SaveCase
        /// later copies originator name, id and version from that accessor into its replacement.
        /// </summary>
        public void SetOriginatorInfo(string applicationName, Guid applicationId, Version applicationVersion)
        {
            _caseAccessor.SetOriginatorInfo(applicationName, applicationId, applicationVersion);
        }

        #endregion Multithreading API

        /// <summary>
        /// Both reader properties return this same instance, which implements the accessor
        /// interfaces itself.
        /// </summary>
        public ICaseDataAccessor CaseDataReader
        {
            get { return this; }
        }

        public IConfigurationAccessor ConfigurationReader
        {
            get { return this; }
        }

        /// <summary>
        /// With DoNotReload set nothing happens; otherwise both caches are rebuilt, custom
        /// definitions first.
        /// </summary>
        public void SynchronizeFieldDefinitions(SynchronizationOptions options)
        {
            if ((options & SynchronizationOptions.DoNotReload) != 0)
                return;

            LoadCustomFieldDefinitions();
            LoadPredefinedFieldDefinitions();
        }

        /// <summary>
        /// Rebuilds the custom field definitions. Every DataEntryField value that is a custom field
        /// gets a text-typed definition, built with the constructor's fixed values and marked
        /// saved. Fields that appear in the case's patient, incident, cardiac or outcome custom
        /// fields then get their stored label and IsHidden false. The other definitions keep the
        /// constructor values.
        /// </summary>
        private void LoadCustomFieldDefinitions()
        {
            _customFieldDefinitions.Clear();

            foreach (DataEntryField dataEntryField in Enum.GetValues(typeof(DataEntryField)))
            {
                if (!dataEntryField.IsCustomField())
                    continue;

                CustomFieldDefinitionEntity fieldEntity = new CustomFieldDefinitionEntity(new GenericEntityTreeManager(this, !_isReadOnly), dataEntryField, true, string.Empty)
                                                          {
                                                              DataType = CustomFieldDataType.Text,
                                                          };

                fieldEntity.MarkAsSaved();

                _customFieldDefinitions.Add(dataEntryField, fieldEntity);
            }


            #region Patient custom fields

            foreach (var xCustomField in _caseAccessor.Case.Patient.CustomFields)
            {
                // Stored keys are converted to DataEntryField. A key that maps to no custom field
                // makes the indexer throw KeyNotFoundException. The cast relies on the concrete
                // type created in the loop above.
                CustomFieldDefinitionEntity fieldEntity = (CustomFieldDefinitionEntity) _customFieldDefinitions[xCustomField.Key.ToDataEntryFieldId()];
                fieldEntity.Label = xCustomField.Value.Label;
                fieldEntity.IsHidden = false;
            }
            #endregion

            #region Response custom fields

            foreach (var xCustomField in _caseAccessor.Case.Incident.CustomFields)
            {
                CustomFieldDefinitionEntity fieldEntity = (CustomFieldDefinitionEntity) _customFieldDefinitions[xCustomField.Key.ToDataEntryFieldId()];
                fieldEntity.Label = xCustomField.Value.Label;
                fieldEntity.IsHidden = false;
            }
            #endregion

            #region Cardiac custom fields

            foreach (var xCustomField in _caseAccessor.Case.Cardiac.CustomFields)
            {
                CustomFieldDefinitionEntity fieldEntity = (CustomFieldDefinitionEntity) _customFieldDefinitions[xCustomField.Key.ToDataEntryFieldId()];
                fieldEntity.Label = xCustomField.Value.Label;
                fieldEntity.IsHidden = false;
            }
            #endregion

            #region Outcome custom fields

            foreach (var xCustomField in _caseAccessor.Case.Outcome.CustomFields)
            {
                CustomFieldDefinitionEntity fieldEntity = (CustomFieldDefinitionEntity) _customFieldDefinitions[xCustomField.Key.ToDataEntryFieldId()];
                fieldEntity.Label = xCustomField.Value.Label;
                fieldEntity.IsHidden = false;
            }
            #endregion
        }


        /// <summary>
        /// Creates one definition per predefined DataEntryField. All use the same fixed constructor
        /// values; only the label differs, taken from GetPredefinedFieldLabel.
        /// </summary>
        private void LoadPredefinedFieldDefinitions()
        {
            _predefinedFieldDefinitions.Clear();

            foreach (DataEntryField dataEntryField in Enum.GetValues(typeof(DataEntryField)))
            {
                if (!dataEntryField.IsPredefinedField())
                    continue;

                string label = GetPredefinedFieldLabel(dataEntryField);

                _predefinedFieldDefinitions.Add(dataEntryField,
                                                new PredefinedFieldDefinitionEntity(
                                                    new GenericEntityTreeManager(this, !_isReadOnly),
                                                    dataEntryField,
                                                    false,
                                                    false,
                                                    100,
                                                    false,
                                                    label
                                                    ));
            }
        }

        /// <summary>
        /// Localized label for each predefined field. The geographic code, postal code and response
        /// vehicle labels differ between EMS storage and any other storage type. Fields not listed
        /// get an empty label.
        /// </summary>
        private string GetPredefinedFieldLabel(DataEntryField dataEntryField)
        {
            switch (dataEntryField)
            {
                case DataEntryField.Race:
                    return LocalizableStrings.DataEntryField_Race;
                case DataEntryField.IncidentType:
                    return LocalizableStrings.DataEntryField_IncidentType;
                case DataEntryField.IncidentLocationType:
                    return LocalizableStrings.DataEntryField_IncidentLocationType;
                case DataEntryField.IncidentGeographicCode:
                    return StorageType == CaseStorageType.EMS ? LocalizableStrings.DataEntryField_IncidentGeographicCode_EMS : LocalizableStrings.DataEntryField_IncidentGeographicCode_Hospital;
                case DataEntryField.LocationInsideFacility:
                    return LocalizableStrings.DataEntryField_LocationInsideFacility;
                case DataEntryField.City:
                    return LocalizableStrings.DataEntryField_City;
                case DataEntryField.StateOrProvince:
                    return LocalizableStrings.DataEntryField_StateOrProvince;
                case DataEntryField.PostalCode:
                    return StorageType == CaseStorageType.EMS ? LocalizableStrings.DataEntryField_PostalCode_EMS : LocalizableStrings.DataEntryField_PostalCode_Hospital;
                case DataEntryField.Country:
                    return LocalizableStrings.DataEntryField_Country;
                case DataEntryField.CountyOrRegion:
                    return LocalizableStrings.DataEntryField_CountyOrRegion;
                case DataEntryField.ResponderType:
                    return LocalizableStrings.DataEntryField_ResponderType;
                case DataEntryField.StatusAtDispatch:
                    return LocalizableStrings.DataEntryField_StatusAtDispatch;
                case DataEntryField.TypeOfIntervention:
                    return LocalizableStrings.DataEntryField_TypeOfIntervention;
                case DataEntryField.InitialRhythm:
                    return LocalizableStrings.DataEntryField_InitialRhythm;
                case DataEntryField.ArrestWitnessedBy:
                    return LocalizableStrings.DataEntryField_ArrestWitnessedBy;
                case DataEntryField.Destination:
                    return LocalizableStrings.DataEntryField_Destination;
                case DataEntryField.ResponseVehicle:
                    return StorageType == CaseStorageType.EMS ? LocalizableStrings.DataEntryField_ResponseVehicle_EMS : LocalizableStrings.DataEntryField_ResponseVehicle_Hospital;
                case DataEntryField.TransportVehicle:
                    return LocalizableStrings.DataEntryField_TransportVehicle;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// The two flags act independently. Without RejectChanges, pending provider edits are first
        /// written into the XML case; without DoNotReload, the list is then rebuilt from that XML.
        /// Example: RejectChanges alone skips the save and reloads, discarding edits. DoNotReload
        /// alone saves without reloading. Both together do nothing.
        /// </summary>
        public void SynchronizeProviders(SynchronizationOptions options)
        {
            if ((options & SynchronizationOptions.RejectChanges) == 0)
                SaveProviders();

            if ((options & SynchronizationOptions.DoNotReload) != 0)
                return;

            // A new list object replaces the previous one rather than refilling it.
            _eventProviders = new EventProviderList(new GenericEntityTreeManager(this, !_isReadOnly));

            // Provider persistent ids are numbered from 1 in XML order with a local counter,
            // separate from the shared generator.
            int provId = 1;
            foreach (var provider in _caseAccessor.Case.EventProviders)
            {
                IEventProviderEntity newProvider = _eventProviders.CreateNew(provider.ProviderId);
                newProvider.SetPersistentId(provId++);
                newProvider.Name = new PersonNameEntity(newProvider)
                                   {
                                       FirstName = provider.PersonName.First,
                                       LastName = provider.PersonName.Last,
                                       MiddleName = provider.PersonName.Middle
                                   };
                newProvider.Type = provider.Type;
            }

            _eventProviders.MarkAsSaved();
        }

        /// <summary>
        /// Runs the loader registered for the category, which refills its list in place.
        /// DoNotReload skips it, and an unregistered category throws KeyNotFoundException.
        /// </summary>
        public void SynchronizeSelectionItemList(SelectionItemCategory category, SynchronizationOptions options)
        {
            if ((options & SynchronizationOptions.DoNotReload) != 0)
                return;

            _selectionItems[category].Value();
        }

        /// <summary>
        /// Rebuilds the settings from the application-wide general settings: population served,
        /// site id and organization. Nothing is read from the case file.
        /// </summary>
        public void SynchronizeSettings(SynchronizationOptions options)
        {
            if ((options & SynchronizationOptions.DoNotReload) != 0)
                return;

            IGeneralSettings settings = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.GeneralSettings;

            _settings = new SettingsEntity(new GenericEntityTreeManager(this, !_isReadOnly))
                                {
                                    PopulationServed = settings.PopulationServed,
                                    SiteId = settings.SiteId,
                                    Organization = settings.Organization
                                };
        }

        /// <summary>
        /// Passes the same options to providers, field definitions, settings, then each selection
        /// category except None, in that order. Any provider saving therefore happens before the
        /// other reloads.
        /// </summary>
        public void SynchronizeAll(SynchronizationOptions options)
        {
            SynchronizeProviders(options);

            SynchronizeFieldDefinitions(options);

            SynchronizeSettings(options);

            foreach (SelectionItemCategory category in Enum.GetValues(typeof(SelectionItemCategory)).Cast<SelectionItemCategory>().Where(x => x != SelectionItemCategory.None))
                SynchronizeSelectionItemList(category, options);
        }

        /// <summary>
        /// Lazy: the first read loads the providers with default options.
        /// </summary>
        public IEventProviderList EventProviders
        {
            get
            {
                if (_eventProviders == null)
                    SynchronizeProviders(SynchronizationOptions.Default);

                return _eventProviders;
            }
        }

        #region Provider saving

        /// <summary>
        /// Writes pending provider edits into the XML case. It does nothing when the list was never
        /// loaded or has no changes. The list is marked saved at the end.
        /// </summary>
        private void SaveProviders()
        {
            if (_eventProviders == null)
                return;

            if (!_eventProviders.IsChanged())
                return;

            // Only deleted entries that had a persistent id are removed from the XML, by provider
            // id; entries that were never stored are ignored.
            IEnumerable<IEventProviderEntity> removedItems = _eventProviders.DeletedItems.Where(x => !x.Id.IsPersistentIdEmpty());
            foreach (IEventProviderEntity provider in removedItems)
                _caseAccessor.Case.DeleteEventProvider(provider.ProviderId);


            var modifiedProviders = _eventProviders.Where(x => !x.Id.IsPersistentIdEmpty() && x.IsChanged());
            foreach (IEventProviderEntity provider in modifiedProviders)
            {
                // A changed stored provider whose id is no longer in the XML is logged as a
                // warning and skipped. Otherwise its name and type are updated.
                if (!_caseAccessor.Case.EventProviders.ContainsKey(provider.ProviderId))
                {
                    ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogWarning(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.UnknownProviderDeleted, provider.ProviderId));
                    continue;
                }

                var oldProvider = _caseAccessor.Case.EventProviders[provider.ProviderId];
                oldProvider.PersonName.Synchronize(provider.Name);
                oldProvider.Type = provider.Type;
            }


            // Added entries are created in the XML under their provider id, with their name and
            // type.
            foreach (IEventProviderEntity provider in _eventProviders.AddedItems)
            {
                XProvider newProvider = _caseAccessor.Case.CreateEventProvider(provider.ProviderId);
                newProvider.PersonName.Synchronize(provider.Name);
                newProvider.Type = provider.Type;
            }

            _eventProviders.MarkAsSaved();
        }

        #endregion Provider saving        

        /// <summary>
        /// Throws ArgumentOutOfRangeException for a field that is not predefined. An empty cache
        /// triggers a full field definition load, which fills both caches.
        /// </summary>
        public IPredefinedFieldDefinitionEntity GetPredefinedFieldDefinition(DataEntryField fieldId)
        {
            if (!fieldId.IsPredefinedField())
                throw new ArgumentOutOfRangeException("fieldId");

            if (_predefinedFieldDefinitions.Count == 0)
                SynchronizeFieldDefinitions(SynchronizationOptions.Default);

            return _predefinedFieldDefinitions[fieldId];
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for a field that is not custom, and loads lazily like
        /// the predefined lookup.
        /// </summary>
        public ICustomFieldDefinitionEntity GetCustomFieldDefinition(DataEntryField fieldId)
        {
            if (!fieldId.IsCustomField())
                throw new ArgumentOutOfRangeException("fieldId");

            if (_customFieldDefinitions.Count == 0)
                SynchronizeFieldDefinitions(SynchronizationOptions.Default);

            return _customFieldDefinitions[fieldId];
        }

        /// <summary>
        /// The Race list acts as the loaded marker. While it has no items, every registered loader
        /// runs through LoadSelectionItems before the requested list is returned.
        /// </summary>
        public ISelectionItemList GetSelectionItemList(SelectionItemCategory category)
        {
            var isSelectionItemListLoaded = _selectionItems[SelectionItemCategory.Race];
            if (isSelectionItemListLoaded.Key.Count == 0)
                LoadSelectionItems();

            return _selectionItems[category].Key;
        }

        /// <summary>
        /// Lazy: the first read builds the settings with default options.
        /// </summary>
        public ISettingsEntity Settings
        {
            get
            {
                if (_settings == null)
                    SynchronizeSettings(SynchronizationOptions.Default);

                return _settings;
            }
        }

        /// <summary>
        /// Runs every registered loader, so all lists are refilled, not just the one requested.
        /// </summary>
        private void LoadSelectionItems()
        {
            foreach (var selectionItem in _selectionItems)
                selectionItem.Value.Value();
        }

        #region Non-removable selection item loading

        /// <summary>
        /// Adds a fixed item with its localized text only if the id is allowed for this case's
        /// storage type, so the same loader can yield different lists for EMS and other storage
        /// types.
        /// </summary>
        private void AddNonRemovableSelectionItem(ISelectionItemList items, NonRemovableSelectionItemId id)
        {
            if (id.IsAllowed(StorageType))
                items.CreateNewEx(id.ToLocalizedString(), id);
        }

        /// <summary>
        /// Refills the race list. Everything is erased, then the fixed race items allowed for the
        /// storage type are added.
        /// </summary>
        private void LoadRaces()
        {
            ISelectionItemList items = _selectionItems[SelectionItemCategory.Race].Key;
            items.Erase(x => true);

            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.RaceAmericanOrAlaskanNative);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.RaceAsian);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.RaceCaucasian);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.RaceAfricanAmerican);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.RaceHispanic);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.RaceOther);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.RaceUnspecified);

            // The patient's stored race is then added as a plain item if its text is not already
            // listed. Example: a stored race equal to a fixed item's text adds nothing; any other
            // non-empty text is appended once.
            if (!string.IsNullOrEmpty(_caseAccessor.Case.Patient.Race))
            {
                if (items.ByText(_caseAccessor.Case.Patient.Race) == null)
                    items.CreateNew(_caseAccessor.Case.Patient.Race);
            }

            items.MarkAsSaved();
        }

        /// <summary>
        /// Empties the category's list and marks it saved. Categories registered with this action
        /// stay empty after every reload.
        /// </summary>
        private void ClearSelectionItem(SelectionItemCategory category)
        {
            ISelectionItemList items = _selectionItems[category].Key;
            items.Erase(x => true);
            items.MarkAsSaved();
        }        

        /// <summary>
        /// Generic loader for lists derived from case data. It erases the list, then adds one item
        /// per distinct element under comparer, using selector for the text and skipping null or
        /// empty text. Distinct runs on the elements before the projection. Example: responders
        /// typed ALS, ALS and empty yield the single item ALS when the comparer compares by type.
        /// </summary>
        private void LoadSelectionItems<T>(SelectionItemCategory category, IEnumerable<T> items, IEqualityComparer<T> comparer, Func<T, string> selector)
        {
            ISelectionItemList selectionItemList = _selectionItems[category].Key;
            selectionItemList.Erase(x => true);

            foreach (var item in items.Distinct(comparer).Select(selector).Where(x => !string.IsNullOrEmpty(x)))
                selectionItemList.CreateNew(item);
            
            
            selectionItemList.MarkAsSaved();
        }

        /// <summary>
        /// Distinct responder types taken from the case's incident responders.
        /// </summary>
        private void LoadResponderTypes()
        {
            LoadSelectionItems(SelectionItemCategory.ResponderType, _caseAccessor.Case.Incident.Responders, new XResponderByTypeComparer(), x => x.ResponderType);
        }

        /// <summary>
        /// Distinct statuses at dispatch taken from the same responders.
        /// </summary>
        private void LoadStatusesAtDispatch()
        {
            LoadSelectionItems(SelectionItemCategory.StatusAtDispatch, _caseAccessor.Case.Incident.Responders, new XResponderByStatusAtDispatchComparer(), x => x.StatusAtDispatch);
        }

        /// <summary>
        /// The fixed no-intervention item, plus the case's stored intervention text when it is not
        /// already listed.
        /// </summary>
        private void LoadTypesOfIntervention()
        {
            ISelectionItemList items = _selectionItems[SelectionItemCategory.TypeOfIntervention].Key;
            items.Erase(x => true);

            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.TypeOfInterventionNoIntervention);

            if (!string.IsNullOrEmpty(_caseAccessor.Case.Cardiac.TypeOfIntervention))
            {
                if (items.ByText(_caseAccessor.Case.Cardiac.TypeOfIntervention) == null)
                    items.CreateNew(_caseAccessor.Case.Cardiac.TypeOfIntervention);
            }

            items.MarkAsSaved();
        }

        /// <summary>
        /// Only fixed in-facility locations, filtered by storage type; nothing here comes from the
        /// case data.
        /// </summary>
        private void LoadLocationsInsideFacility()
        {
            ISelectionItemList items = _selectionItems[SelectionItemCategory.LocationInsideFacility].Key;
            items.Erase(x => true);

            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.LocationInsideFacilityCoronaryCareUnit);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.LocationInsideFacilityDiagnosticOrTreatmentUnit);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.LocationInsideFacilityEmergencyDepartment);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.LocationInsideFacilityGeneralCareFloor);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.LocationInsideFacilityIntensiveCareUnit);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.LocationInsideFacilityOperatingSuite);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.LocationInsideFacilityOtherInHospitalArea);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.LocationInsideFacilityOutpatientEvaluationUnit);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.LocationInsideFacilityPostanestheticRecoveryArea);

            items.MarkAsSaved();
        }

        /// <summary>
        /// Fixed rhythms, plus the stored free-text rhythm. The free text is added only when no
        /// fixed rhythm was chosen and the text is not already listed.
        /// </summary>
        private void LoadInitialRhythms()
        {
            ISelectionItemList items = _selectionItems[SelectionItemCategory.InitialRhythm].Key;
            items.Erase(x => true);

            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.InitialRhythmAsystole);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.InitialRhythmVentricularFibrillation);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.InitialRhythmVentricularTachycardia);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.InitialRhythmOther);

            if (_caseAccessor.Case.Cardiac.PredefinedInitialRhythm == NonRemovableSelectionItemId.None && !string.IsNullOrEmpty(_caseAccessor.Case.Cardiac.OtherInitialRhythm))
            {
                if (items.ByText(_caseAccessor.Case.Cardiac.OtherInitialRhythm) == null)
                    items.CreateNew(_caseAccessor.Case.Cardiac.OtherInitialRhythm);
            }

            items.MarkAsSaved();
        }

        /// <summary>
        /// Fixed witness types, plus the stored free-text witness under the same rule as initial
        /// rhythms.
        /// </summary>
        private void LoadArrestWitnessTypes()
        {
            ISelectionItemList items = _selectionItems[SelectionItemCategory.ArrestWitnessedBy].Key;
            items.Erase(x => true);

            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.ArrestWitnessedByBystander);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.ArrestWitnessedByNone);
            AddNonRemovableSelectionItem(items, NonRemovableSelectionItemId.ArrestWitnessedByEMSPersonnel);

            if (_caseAccessor.Case.Cardiac.PredefinedArrestWitnessedBy == NonRemovableSelectionItemId.None && !string.IsNullOrEmpty(_caseAccessor.Case.Cardiac.OtherArrestWitnessedBy))
            {
                if (items.ByText(_caseAccessor.Case.Cardiac.OtherArrestWitnessedBy) == null)
                    items.CreateNew(_caseAccessor.Case.Cardiac.OtherArrestWitnessedBy);
            }

            items.MarkAsSaved();
        }

        #endregion Non-removable selection item loading


        #region ICaseFileRepositorySession

        /// <summary>
        /// Both accessor properties return this instance.
        /// </summary>
        public ICaseDataAccessor CaseDataAccessor
        {
            get { return this; }
        }


        public IConfigurationAccessor ConfigurationAccessor
        {
            get { return this; }
        }

        /// <summary>
        /// True when the session was opened writable; fixed at construction.
        /// </summary>
        public bool IsRepositoryWritable()
        {
            return !_isReadOnly;
        }

        /// <summary>
        /// Login name of the process user from Environment.UserName, not a name stored in the case.
        /// </summary>
        public string UserFullName
        {
            get { return Environment.UserName; }
        }

        public Dispatcher SessionDispatcher
        {
            get { return _sessionDispatcher; }
        }

        #endregion ICaseFileRepositorySession


        /// <summary>
        /// Read from the current accessor's case each time, so it follows the accessor swap in
        /// SaveCase. Labels and the allowed fixed items depend on it.
        /// </summary>
        public CaseStorageType StorageType
        {
            get { return _caseAccessor.Case.StorageType; }
        }

        /// <summary>
        /// Disposes the root case entity when present.
        /// </summary>
        public void Dispose()
        {
            CaseEntity?.Dispose();
        }
    }
}
