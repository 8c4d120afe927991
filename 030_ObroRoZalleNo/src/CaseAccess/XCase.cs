/*
 * Maps one case's XML element to an object graph of wrapper types and writes that graph back out
 * as XML. The element-reading constructor parses attributes and child elements, and it uses empty
 * defaults for most optional parts. The second constructor builds an empty case, with the version
 * and storage type taken from configuration. Synchronize overwrites the graph from a case entity
 * in a fixed order: comments, devices and their patient records, case events, secondary report
 * links, then incident events. The order matters because report keys are looked up through the
 * report list that earlier steps are given. Providers sit in one keyed list, so every event with
 * the same provider id shares one entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Events;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract;
using ObroRo.ZalleNo.Helpers;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox;
using System.Globalization;
using ObroRo.ZalleNo.Resources;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// Root of the case graph, passed as parent to its children; XProvider, for one, reads this
    /// case's Version to decide how to parse its type.
    /// </summary>
    internal class XCase : XElementEntity
    {
        internal const string XmlElementName = "LifeNetCase";
        private const string ReviewedAttribute = "Reviewed";
        private const string ExpandedAttribute = "IsExpandedFromDeviceData";
        private const string TypeAttribute = "Type";
        private const string VersionAttribute = "Version";
        private const string NotesElement = "CaseNotes";
        private const string CaseIdElement = "CaseSID";
        private const string SiteElement = "SiteID";

        private readonly XStringElementEntity _notes;
        private readonly XStringElementEntity _caseId;
        private readonly XStringElementEntity _siteId;
        private readonly XInHospitalLocation _inHospitalLocation;
        private readonly XYesNo _isReviewed;
        private readonly XYesNo _isExpanded;
        /// <summary>
        /// Keyed by ProviderId through XProviderList, which is what lets CreateEventProvider and
        /// DeleteEventProvider test and remove entries by id.
        /// </summary>
        private readonly XProviderList _eventProviders = new XProviderList();
        private readonly List<XCaseEvent> _caseEvents = new List<XCaseEvent>();
        private readonly List<XIncidentEvent> _incidentEvents = new List<XIncidentEvent>();
        private readonly List<XDevice> _devices = new List<XDevice>();
        /// <summary>
        /// Flat list of the patient records of every device, in device order, so callers and
        /// secondary-report lookups need not walk the devices.
        /// </summary>
        private readonly List<XDevicePatientRecord> _devicePatientRecords = new List<XDevicePatientRecord>();
        private readonly List<XCaseComment> _comments = new List<XCaseComment>();

        /// <summary>
        /// Reviewed, Incident and Patient go through the Required helpers, while most other parts
        /// fall back to an empty default when their element or attribute is absent.
        /// </summary>
        public XCase(XElement element, CaseAccessor caseAccessor)
            : base(element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            if (caseAccessor == null)
            {
                throw new ArgumentNullException("caseAccessor");
            }

            CaseAccessor = caseAccessor;

            XAttribute versionAttribute = element.Attribute(VersionAttribute);
            // A file with no Version attribute is read as version 0.0, which XProvider then treats
            // as older than 10 when resolving a provider type of "Other".
            Version = versionAttribute != null ? versionAttribute.Value.ToVersion() : new VersionInfo(0, 0);

            XAttribute typeAttribute = element.Attribute(TypeAttribute);
            // When the Type attribute is absent, the configured default storage type is used
            // instead.
            StorageType = typeAttribute == null ? ConfigurationHelper.GetDefaultStorageType() : typeAttribute.Value.ToStorageType();

            _isReviewed = new XYesNo(element.GetRequiredAttribute(ReviewedAttribute));
            XAttribute expandedAttribute = element.Attribute(ExpandedAttribute);
            // An absent expanded flag is built the same way as in the empty-case constructor,
            // matching IsCaseXmlExpanded, which counts a missing attribute as expanded.
            _isExpanded = expandedAttribute == null ? new XYesNo(ExpandedAttribute, true) : new XYesNo(expandedAttribute);

            XElement cardiacElement = element.Element("Cardiac");
            Cardiac = cardiacElement == null ? new XCardiac(this) : new XCardiac(cardiacElement, this);

            _notes = element.GetOptionalStringElement(NotesElement);
            _caseId = element.GetOptionalStringElement(CaseIdElement);
            _siteId = element.GetOptionalStringElement(SiteElement);

            XElement inHospitalElement = element.Element("CodeInHospital");
            _inHospitalLocation = inHospitalElement != null ? new XInHospitalLocation(inHospitalElement) : new XInHospitalLocation();

            foreach (XElement commentElement in element.Elements("Comment"))
            {
                XCaseComment comment = new XCaseComment(commentElement, this);
                _comments.Add(comment);
            }

            // Each device's records are copied into the flat list right after the device is
            // created, so the flat list follows device order.
            foreach (XElement deviceElement in element.Elements("Device"))
            {
                XDevice device = new XDevice(this, deviceElement);
                _devices.Add(device);

                foreach (XDevicePatientRecord devicePatientRecord in device.DevicePatientRecords)
                {
                    _devicePatientRecords.Add(devicePatientRecord);
                }
            }

            foreach (XElement providerElement in element.Elements(XProvider.XmlElementName))
            {
                XProvider provider = new XProvider(providerElement, this);
                _eventProviders.Add(provider);
            }

            // Incident must be assigned before LoadEvents, because each XIncidentEvent gets
            // Incident as its parent; calling LoadEvents first would hand those events a null
            // parent.
            Incident = new XIncident(element.GetRequiredElement("Incident"));
            LoadEvents(element);

            XElement originatorElement = element.Element("Originator");
            Originator = originatorElement != null ? new XOriginator(originatorElement) : new XOriginator();

            XElement outcomeElement = element.Element("Outcome");
            Outcome = outcomeElement != null ? new XOutcome(outcomeElement, this) : new XOutcome(this);

            Patient = new XPatient(element.GetRequiredElement("Patient"));

            XElement patientAgeElement = element.Element("PatientAge");
            PatientAge = patientAgeElement == null ? new XPatientAge() : new XPatientAge(patientAgeElement);
        }

        /// <summary>
        /// Builds an empty case. It takes the current configured case XML version rather than the
        /// 0.0 used for parsed files that lack a version.
        /// </summary>
        public XCase(CaseAccessor caseAccessor)
            : base(XmlElementName)
        {
            if (caseAccessor == null)
            {
                throw new ArgumentNullException("caseAccessor");
            }

            CaseAccessor = caseAccessor;

            Version = ConfigurationHelper.GetCaseXmlVersion();
            StorageType = ConfigurationHelper.GetDefaultStorageType();

            Cardiac = new XCardiac(this);
            _notes = new XStringElementEntity(NotesElement);
            _caseId = new XStringElementEntity(CaseIdElement);
            _inHospitalLocation = new XInHospitalLocation();
            Incident = new XIncident();
            Originator = new XOriginator();
            Outcome = new XOutcome(this);
            Patient = new XPatient();
            PatientAge = new XPatientAge();

            _siteId = new XStringElementEntity(SiteElement);
            _isReviewed = new XYesNo(ReviewedAttribute, true);
            _isExpanded = new XYesNo(ExpandedAttribute, true);
        }

        /// <summary>
        /// Lets a caller inspect raw XML without building a case. A missing attribute or a value
        /// with no setting both give true, so only an explicit false returns false. caseElement
        /// must not be null.
        /// </summary>
        public static bool IsCaseXmlExpanded(XElement caseElement)
        {
            XAttribute isExpandedAttribute = caseElement.Attribute(ExpandedAttribute);
            return isExpandedAttribute == null || new XYesNo(isExpandedAttribute).Value.GetValueOrDefault(true);
        }

        internal CaseAccessor CaseAccessor
        {
            get;
            private set;
        }

        internal IVersion Version
        {
            get;
            private set;
        }

        public CaseStorageType StorageType
        {
            get;
            private set;
        }

        /// <summary>
        /// An unset flag reads as false. Only Synchronize writes this value, setting it true
        /// exactly when the entity status is Completed.
        /// </summary>
        public bool IsReviewed
        {
            get
            {
                return _isReviewed.Value.HasValue && _isReviewed.Value.Value;
            }

            private set
            {
                _isReviewed.Value = value;
            }
        }

        /// <summary>
        /// Unlike IsCaseXmlExpanded, an unset value reads as false here.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return (_isExpanded.Value.HasValue && _isExpanded.Value.Value);
            }
        }

        public XCardiac Cardiac
        {
            get;
            private set;
        }

        public string Notes
        {
            get
            {
                return _notes.Value;
            }

            private set
            {
                _notes.Value = value;
            }
        }

        public string CaseId
        {
            get
            {
                return _caseId.Value;
            }
            set
            {
                _caseId.Value = value;
            }
        }

        public string InHospitalLocation
        {
            get
            {
                return _inHospitalLocation.Location;
            }
            set
            {
                _inHospitalLocation.Location = value;
            }
        }

        public string Site
        {
            get
            {
                return _siteId.Value;
            }
            set
            {
                _siteId.Value = value;
            }
        }

        /// <summary>
        /// Each call wraps the live list in a new read-only view, so comments rebuilt later by
        /// Synchronize show through an older view as well.
        /// </summary>
        public ReadOnlyCollection<XCaseComment> Comments
        {
            get
            {
                return new ReadOnlyCollection<XCaseComment>(_comments);
            }
        }

        public ReadOnlyCollection<XDevicePatientRecord> DevicePatientRecords
        {
            get
            {
                return new ReadOnlyCollection<XDevicePatientRecord>(_devicePatientRecords);
            }
        }

        public XPatient Patient
        {
            get;
            private set;
        }

        public XPatientAge PatientAge
        {
            get;
            private set;
        }

        public XIncident Incident
        {
            get;
            private set;
        }

        public XOriginator Originator
        {
            get;
            private set;
        }

        public XProviderList EventProviders
        {
            get
            {
                return _eventProviders;
            }
        }

        public XOutcome Outcome
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the live list itself, not a read-only view, so callers can add or remove events
        /// directly.
        /// </summary>
        public IList<XCaseEvent> CaseEvents
        {
            get
            {
                return _caseEvents;
            }
        }

        public IList<XIncidentEvent> IncidentEvents
        {
            get
            {
                return _incidentEvents;
            }
        }

        /// <summary>
        /// A case never reports itself as empty, even when freshly constructed.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Writes attributes first, then children in a fixed order. The in-hospital location is
        /// written only when it is not empty, providers come after the patient data, and the site
        /// ID comes last.
        /// </summary>
        public override XElement ToXmlElement()
        {
            XElement caseElement = new XElement(ElementName);

            caseElement.Add(_isReviewed.ToXmlAttribute());
            caseElement.Add(_isExpanded.ToXmlAttribute());
            caseElement.Add(new XAttribute(VersionAttribute, Version.ToVersionString(2)));
            caseElement.Add(new XAttribute(TypeAttribute, StorageType.ToXmlString()));

            caseElement.AddOptionalElement(Cardiac);
            caseElement.AddOptionalElement(_notes);
            caseElement.AddOptionalElement(_caseId);

            if (!_inHospitalLocation.IsEmpty)
            {
                caseElement.Add(_inHospitalLocation.ToXmlElement());
            }

            foreach (XCaseComment comment in _comments)
            {
                caseElement.Add(comment.ToXmlElement());
            }

            foreach (XDevice device in _devices)
            {
                caseElement.Add(device.ToXmlElement());
            }

            foreach (XCaseEvent caseEvent in _caseEvents)
            {
                caseElement.Add(caseEvent.ToXmlElement());
            }

            foreach (var incidentEvent in _incidentEvents)
            {
                caseElement.Add(incidentEvent.ToXmlElement());
            }

            caseElement.Add(Incident.ToXmlElement());
            caseElement.AddOptionalElement(Originator);
            caseElement.AddOptionalElement(Outcome);
            caseElement.Add(Patient.ToXmlElement());
            caseElement.AddOptionalElement(PatientAge);

            foreach (XProvider provider in _eventProviders)
            {
                caseElement.Add(provider.ToXmlElement());
            }

            caseElement.AddOptionalElement(_siteId);

            return caseElement;
        }

        /// <summary>
        /// Replaces this case's contents with the entity's. Comments, devices, records, case events
        /// and incident events are cleared and rebuilt. Providers are only added or updated, so
        /// entries no longer used by any event stay in the list.
        /// </summary>
        internal void Synchronize(ICaseEntity caseEntity)
        {
            IsReviewed = caseEntity.Status == CaseStatus.Completed;
            StorageType = caseEntity.RepositorySession.StorageType;

            Cardiac.Synchronize(caseEntity.Cardiac);
            Site = caseEntity.Site;
            Notes = caseEntity.Notes;
            InHospitalLocation = caseEntity.Incident.LocationInsideFacility;

            IEventProviderList eventProviders = caseEntity.RepositorySession.ConfigurationAccessor.EventProviders;

            // Takes the distinct non-empty provider ids used by events. CreateEventProvider reuses
            // an existing entry or adds a new one. Type and name are copied only when the
            // configured provider list knows that id.
            foreach (var provider in caseEntity.Events.Select(e => e.ProviderId)
                                                      .Distinct()
                                                      .Where(id => !string.IsNullOrEmpty(id))
                                                      .Select(CreateEventProvider))
            {
                IEventProviderEntity providerEntity = eventProviders.ByProviderId(provider.ProviderId);
                if (providerEntity != null)
                {
                    provider.Type = providerEntity.Type;
                    provider.PersonName.Synchronize(providerEntity.Name);
                }
            }

            _comments.Clear();
            foreach (ICaseCommentEntity commentEntity in caseEntity.Comments)
            {
                XCaseComment comment = new XCaseComment(this)
                {
                    CommentText = commentEntity.CommentText,
                    DateTime = commentEntity.DateTime,
                    UserName = commentEntity.UserName
                };
                _comments.Add(comment);
            }

            // Device episodes held by the accessor are cleared before the device lists are rebuilt
            // from the entity.
            CaseAccessor.ClearDeviceEpisodes();

            _devicePatientRecords.Clear();
            _devices.Clear();
            // The device comparer collapses records from the same device into one XDevice, so
            // three records from two devices give two devices.
            _devices.AddRange(
                from inputDevice in caseEntity.DevicePatientRecords.Distinct(new DevicePatientRecordByDeviceComparer())
                select new XDevice(this, inputDevice.DeviceModel) { DeviceId = inputDevice.DeviceId, SerialNumber = inputDevice.DeviceSerialNumber });

            // The key joins DeviceId and SerialNumber, for example "D7" and "S01" give "D7S01".
            // ToDictionary throws if two distinct devices produce the same joined key.
            var devices = _devices.ToDictionary(x => x.DeviceId + x.SerialNumber);

            // Both lists are handed to every record and case-event Synchronize call. reportList is
            // indexed later by ReportExtendedId to find a report's key, so it must be filled
            // before the secondary-binding pass.
            ReportData<int> reportList = new ReportData<int>();
            ReportData<ReferencingEntityId> eventList = new ReportData<ReferencingEntityId>();

            foreach (IDevicePatientRecordEntity inputDevicePatientRecord in caseEntity.DevicePatientRecords)
            {
                string deviceKey = inputDevicePatientRecord.DeviceId + inputDevicePatientRecord.DeviceSerialNumber;
                // The record is created on its owning device through the same joined key. The same
                // object is also kept in the flat list for the report search below.
                XDevicePatientRecord devicePatientRecord = devices[deviceKey].AddNewDevicePatientRecord(inputDevicePatientRecord.DPRId);
                devicePatientRecord.Synchronize(inputDevicePatientRecord, reportList, eventList);
                _devicePatientRecords.Add(devicePatientRecord);
            }

            // Case events are rebuilt after all device records, so they receive the report and
            // event lists after every record has been processed.
            _caseEvents.Clear();
            foreach (ICaseEventEntity caseEventEntity in caseEntity.Events)
            {
                XCaseEvent caseEvent = new XCaseEvent(this, caseEventEntity.Type);
                caseEvent.Synchronize(caseEventEntity, reportList, eventList);
                _caseEvents.Add(caseEvent);
            }

            // Deal with secondary reference lists now that we have all reports and events in the file.
            foreach (IDevicePatientRecordEntity inputDevicePatientRecord in caseEntity.DevicePatientRecords)
            {
                if (inputDevicePatientRecord.Reports != null)
                {
                    foreach (IReportEntity inputReport in inputDevicePatientRecord.Reports)
                    {
                        if (inputReport.SecondaryReportBindings != null && inputReport.SecondaryReportBindings.Count > 0)
                        {
                            // Looks up the report's key by its parent record id and report id. It
                            // then searches every record's reports for that key; First throws if
                            // no report matches.
                            int reportKey = reportList[new ReportExtendedId(inputReport.ParentDevicePatientRecord.Id, inputReport.Id)];
                            XReport report = _devicePatientRecords.SelectMany(dpr => dpr.Reports).First(rpt => rpt.Key == reportKey);
                            report.SynchronizeSecondaryReportKeys(inputReport.SecondaryReportBindings, reportList);
                        }
                    }
                }
            }

            // Incident is synchronized before its events are rebuilt, and each new XIncidentEvent
            // takes Incident as its parent.
            Incident.Synchronize(caseEntity.Incident);

            _incidentEvents.Clear();

            foreach (IIncidentEventEntity eventEntity in caseEntity.Incident.IncidentEvents)
            {
                XIncidentEvent incidentEvent = new XIncidentEvent(Incident, eventEntity.Type);
                incidentEvent.Synchronize(eventEntity);
                _incidentEvents.Add(incidentEvent);
            }

            Outcome.Synchronize(caseEntity.Outcome);
            Patient.Synchronize(caseEntity.Patient);
            // PatientAge is synchronized from the same patient entity as Patient.
            PatientAge.Synchronize(caseEntity.Patient);
        }

        /// <summary>
        /// Each Event element needs a Type attribute. Undefined types, and types that are neither
        /// case nor incident events, are skipped, so they are not written back by ToXmlElement.
        /// </summary>
        private void LoadEvents(XElement caseElement)
        {
            foreach (XElement eventElement in caseElement.Elements("Event"))
            {
                EventType eventType = XmlEventHelper.ToDataModelEventType(eventElement.GetRequiredAttribute(TypeAttribute).Value);

                if (eventType != EventType.Undefined)
                {
                    if (eventType.IsCaseEvent())
                    {
                        XCaseEvent caseEvent = new XCaseEvent(eventElement, this);
                        _caseEvents.Add(caseEvent);
                    }
                    else if (eventType.IsIncidentEvent())
                    {
                        XIncidentEvent incidentEvent = new XIncidentEvent(eventElement, Incident);
                        _incidentEvents.Add(incidentEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Idempotent per id: calling it twice with "P1" returns the same instance and leaves one
        /// entry. Synchronize filters out empty ids before calling it.
        /// </summary>
        internal XProvider CreateEventProvider(string id)
        {
            if (_eventProviders.ContainsKey(id))
            {
                return _eventProviders[id];
            }

            XProvider provider = new XProvider(id, this);
            _eventProviders.Add(provider);

            return provider;
        }

        /// <summary>
        /// An unknown id only logs a warning and returns. Only case events are searched for a
        /// matching ProviderId before removal, and a match throws CaseFileException.
        /// </summary>
        internal void DeleteEventProvider(string id)
        {
            if (!_eventProviders.ContainsKey(id))
            {
                IEventLoggingService eventLoggingService = ApplicationWideServices.Lookup<IEventLoggingService>();

                eventLoggingService.EventLogger.LogWarning(
                                        string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.UnknownProviderDeleted, id), LogCategory.Application);
                return;
            }

            if (_caseEvents.Find(x => x.ProviderId == id) != null)
            {
                throw new CaseFileException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.EventProviderIsReferenced, id));
            }

            _eventProviders.RemoveByKey(id);
        }
    }
}
