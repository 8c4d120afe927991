/*
 * Holds one device patient record as an XML-backed entity. It is either built empty for a new
 * record id or read back from an existing "DPR" element, and ToXmlElement writes its fields and
 * reports back out. When read, each "Rpt" child becomes an XReport owned by this record.
 * Synchronize instead rebuilds the record from an IDevicePatientRecordEntity and registers each
 * report as a device episode with the case accessor. It records the new report keys and primary
 * events in the two ReportData maps the caller passes in. Time adjustments are stored in seconds,
 * while the source entity supplies them in days.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Helpers;
using ObroRo.ZalleNo.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XDevicePatientRecord : XElementEntity
    {
        public const string XmlElementName = "DPR";

        private const string RecordIdElementName = "RecordID";
        private const string DPRIdElementName = "DevicePatientRecordID";
        private const string ElapseTimeElementName = "ElapseTime";
        private const string PacingTimeElementName = "PacingTime";
        private const string SystemTimeAdjustmentElementName = "TimeAdjDevice";
        private const string UserTimeAdjustmentElementName = "TimeAdjUser";
        private const string PowerOnElementName = "TimeStamp";
        private const string TimeAdjustmentAttributeName = "TimeAdjTypePreferred";

        private readonly List<XReport> _reports = new List<XReport>();
        private readonly XPermanentIdElementEntity _recordId;
        private readonly XStringElementEntity _dprId;
        private readonly XElapsedTimeEntity _elapsedTime;
        private readonly XElapsedTimeEntity _pacingTime;
        private readonly XTimeAdjustmentType _timeAdjustmentType;
        private readonly XDoubleElementEntity _systemTimeAdjustment;
        private readonly XDoubleElementEntity _userTimeAdjustment;
        private readonly XTimeStamp _powerOnTime;
        

        /// <summary>
        /// Builds a new, empty record. An empty dprId throws ArgumentNullException, the same as a
        /// null one, and both checks run before any member is set. The record id element is created
        /// without a value until Synchronize fills it.
        /// </summary>
        public XDevicePatientRecord(XDevice device, string dprId)
            : base(XmlElementName)
        {
            if (String.IsNullOrEmpty(dprId))
            {
                throw new ArgumentNullException("dprId");
            }
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            Device = device;
            // The Id is generated for each instance and is never read from or written to XML, so
            // it differs every time a record is loaded.
            Id = EntityId.GenerateNew();
            _recordId = new XPermanentIdElementEntity(RecordIdElementName);
            _dprId = new XStringElementEntity(DPRIdElementName)
                         {
                             Value = dprId
                         };
            _elapsedTime = new XElapsedTimeEntity(ElapseTimeElementName);
            _pacingTime = new XElapsedTimeEntity(PacingTimeElementName);
            _timeAdjustmentType = new XTimeAdjustmentType(TimeAdjustmentAttributeName);
            _systemTimeAdjustment = new XDoubleElementEntity(SystemTimeAdjustmentElementName);
            _userTimeAdjustment = new XDoubleElementEntity(UserTimeAdjustmentElementName);
            _powerOnTime = new XTimeStamp(PowerOnElementName);
            LocationInfo = new XLocationInfo(this);
            AssociatedDevice = new XAssociatedDevice(this);
        }

        /// <summary>
        /// Rebuilds a record from a "DPR" element. Only the DevicePatientRecordID child is
        /// required. A missing optional child falls back to a new, empty entity under the same
        /// element name, so later setters and ToXmlElement always have an object to work with.
        /// </summary>
        public XDevicePatientRecord(XDevice device, XElement element)
            :
                base(element)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            Device = device;
            Id = EntityId.GenerateNew();
            _recordId = XmlHelper.GetOptionalPermanentIdElement(element, RecordIdElementName);
            _dprId = new XStringElementEntity(XmlHelper.GetRequiredElement(element, DPRIdElementName));

            XElement elapseTime = element.Element(ElapseTimeElementName);
            _elapsedTime = elapseTime == null
                               ? new XElapsedTimeEntity(ElapseTimeElementName)
                               : new XElapsedTimeEntity(elapseTime);
            XElement pacingTime = element.Element(PacingTimeElementName);
            _pacingTime = pacingTime == null
                              ? new XElapsedTimeEntity(PacingTimeElementName)
                              : new XElapsedTimeEntity(pacingTime);

            // Each "Rpt" child becomes an XReport owned by this record, kept in document order.
            foreach (XElement reportElement in element.Elements(XReport.XmlElementName))
            {
                var report = new XReport(this, reportElement);
                _reports.Add(report);
            }

          
            {
                XAttribute timeAdjustmentTypeAttribute = element.Attribute(TimeAdjustmentAttributeName);
                _timeAdjustmentType = timeAdjustmentTypeAttribute == null ?
                    new XTimeAdjustmentType(TimeAdjustmentAttributeName)
                    : new XTimeAdjustmentType(timeAdjustmentTypeAttribute);
                // If the system time adjustment text is not a valid number, the handler recovers a
                // value from the first "Rpt" child. Its RptKey selects the device episode from the
                // case accessor, and that report's DeviceTimeCorrection_days is converted to
                // seconds: 0.5 days gives 43200. With no "Rpt" child, the entity keeps its default
                // value.
                _systemTimeAdjustment = GetTimeAdjustementElement(element, SystemTimeAdjustmentElementName,
                                                                  timeAdj =>
                                                                  {
                                                                      XElement report = element.Element(XReport.XmlElementName);
                                                                      if (report != null)
                                                                      {
                                                                          int rptKey = (int) XmlHelper.GetRequiredAttribute(report, "RptKey");
                                                                          var r = device.Case.CaseAccessor.GetDeviceEpisode(rptKey).Report();
                                                                          double correction = TimeSpan.FromDays(r.DeviceTimeCorrection_days).TotalSeconds;
                                                                          timeAdj.Value = correction;
                                                                      }
                                                                  });
                // The user time adjustment has no fallback, so invalid text leaves an empty entity
                // after the warning is logged.
                _userTimeAdjustment = GetTimeAdjustementElement(element, UserTimeAdjustmentElementName, timeAdj => { });
              
                XElement powerOnTime = element.Element(PowerOnElementName);
                _powerOnTime = powerOnTime == null
                                   ? new XTimeStamp(PowerOnElementName)
                                   : new XTimeStamp(powerOnTime);
                XElement locationInfo = element.Element(XLocationInfo.XmlElementName);
                LocationInfo = locationInfo == null
                                   ? new XLocationInfo(this)
                                   : new XLocationInfo(locationInfo, this);
                XElement associatedDevice = element.Element(XAssociatedDevice.XmlElementName);
                AssociatedDevice = associatedDevice == null
                                      ? new XAssociatedDevice(this)
                                      : new XAssociatedDevice(associatedDevice, this);

            }
        }

        /// <summary>
        /// Has three outcomes: a missing element gives a new empty entity; parsable text gives an
        /// entity that wraps the existing element; unparsable text logs a warning, creates a new
        /// empty entity and passes it to invalidHandler to fill. Parsing uses the invariant culture
        /// with NumberStyles.Float, so "1.5e2" or "-3.25" pass, while "1,5" or thousands separators
        /// fail.
        /// </summary>
        private static XDoubleElementEntity GetTimeAdjustementElement(XContainer element, XName xname, Action<XDoubleElementEntity> invalidHandler)
        {
            double tempVal;
            XElement timeAdjustment = element.Element(xname);
            if (timeAdjustment != null && !double.TryParse(timeAdjustment.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out tempVal))
            {
                var message = String.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidTimeAdjustmentValue, xname, timeAdjustment.Value);
                ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogWarning(message, LogCategory.Debug);
                var xDouble = new XDoubleElementEntity(xname);
                invalidHandler(xDouble);
                return xDouble;
            }
            return timeAdjustment == null
                       ? new XDoubleElementEntity(xname)
                       : new XDoubleElementEntity(timeAdjustment);
        }

        public IPermanentId RecordId
        {
            get { return _recordId.Value; }
            private set { _recordId.Value = value; }
        }

        /// <summary>
        /// Synchronize leaves this Id alone; only this constructor's generated value or an internal
        /// caller sets it.
        /// </summary>
        public ReferencingEntityId Id { get; internal set; }

        internal XDevice Device { get; private set; }
        
        public string DPRId
        {
            get { return _dprId.Value; }
        }

        public double DurationInDays
        {
            get { return _elapsedTime.Value; }
            private set { _elapsedTime.Value = value; }
        }

        public double PacingDurationInDays
        {
            get { return _pacingTime.Value; }
            private set { _pacingTime.Value = value; }
        }

        public TimeAdjustmentType TimeAdjustmentType
        {
            get { return _timeAdjustmentType.TimeAdjustmentType; }
            set { _timeAdjustmentType.TimeAdjustmentType = value; }
        }

        public double UserTimeAdjustmentInSeconds
        {
            get { return _userTimeAdjustment.Value; }
            private set { _userTimeAdjustment.Value = value; }
        }

        public double SystemTimeAdjustmentInSeconds
        {
            get { return _systemTimeAdjustment.Value; }
            private set { _systemTimeAdjustment.Value = value; }
        }

        public DateTime PowerOnTime
        {
            get { return _powerOnTime.DateTime; }
            private set { _powerOnTime.DateTime = value; }
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers that change it change what ToXmlElement
        /// writes.
        /// </summary>
        public IList<XReport> Reports { get { return _reports; } }

        /// <summary>
        /// These three pass through to the owning device, so they follow any change to it.
        /// </summary>
        public string DeviceId { get { return Device.DeviceId; } }

        public string DeviceSerialNumber { get { return Device.SerialNumber; } }

        public DeviceModel DeviceModel { get { return Device.DeviceModel; } }

        public XLocationInfo LocationInfo { get; private set; }

        public XAssociatedDevice AssociatedDevice { get; private set; } 

        /// <summary>
        /// A record always counts as having content, whatever its fields hold.
        /// </summary>
        public override bool IsEmpty { get { return false; } }

        /// <summary>
        /// Writes RecordID and DevicePatientRecordID, then elapse and pacing times, then every
        /// report, then both time adjustments, the power-on stamp, location and associated device.
        /// The preferred adjustment type is written as an attribute rather than an element. The
        /// reading constructor looks children up by name.
        /// </summary>
        public override XElement ToXmlElement()
        {
            var xElement = new XElement(ElementName);
            xElement.Add(_recordId.ToXmlElement());
            xElement.Add(_dprId.ToXmlElement());

            XmlHelper.AddOptionalElement(xElement, _elapsedTime);
            XmlHelper.AddOptionalElement(xElement, _pacingTime);

            foreach (XReport report in _reports)
            {
                xElement.Add(report.ToXmlElement());
            }

            XmlHelper.AddOptionalElement(xElement, _systemTimeAdjustment);
            XmlHelper.AddOptionalElement(xElement, _userTimeAdjustment);
            XmlHelper.AddOptionalElement(xElement, _powerOnTime);

            XmlHelper.AddOptionalElement(xElement, LocationInfo);
            XmlHelper.AddOptionalElement(xElement, AssociatedDevice);
            XmlHelper.AddOptionalAttribute(xElement, _timeAdjustmentType);
            return xElement;
        }

        /// <summary>
        /// Replaces the record's contents with the entity's values. Each report is synchronized
        /// before its own key is added to reportKeyChanges, and XReport.Synchronize looks up an
        /// origin report's key in that map. So an origin must be processed before the reports
        /// derived from it; reports are taken in ascending OriginReportId.Runtime order.
        /// </summary>
        internal void Synchronize(IDevicePatientRecordEntity dprEntity, ReportData<int> reportKeyChanges, ReportData<ReferencingEntityId> reportPrimaryEvents)
        {
            if (dprEntity == null)
            {
                throw new ArgumentNullException("dprEntity");
            }
            
            RecordId = dprEntity.RecordId;
            DurationInDays = dprEntity.DurationInDays;
            PacingDurationInDays = dprEntity.PacingDurationInDays;
            // Reports read from XML are discarded here, and every report gets a fresh key from
            // AddDeviceEpisode.
            _reports.Clear();
            foreach (IReportEntity reportEntity in dprEntity.Reports.OrderBy(r => r.OriginReportId.Runtime))
            {
                XReport report = new XReport(this, reportEntity.Type);
                report.Synchronize(reportEntity, reportKeyChanges);

                int reportKey;
                // The episode reference is disposed as soon as the case accessor has returned the
                // key.
                using (IDeviceEpisodeReference reference = reportEntity.CreateDeviceEpisodeReference())
                {
                    reportKey = Device.Case.CaseAccessor.AddDeviceEpisode(reference.Value);
                }
                
                report.Key = reportKey;
                _reports.Add(report);

                // Keys are paired with the record id, so equal report ids under different records
                // map to separate entries.
                var reportExtendedId = new ReportExtendedId(dprEntity.Id, reportEntity.Id);
                reportKeyChanges.Add(reportExtendedId, reportKey);
                reportPrimaryEvents.Add(reportExtendedId, reportEntity.PrimaryEventId);
            }
            // Converts days to seconds: for example, 1.5 days becomes 129600 seconds.
            SystemTimeAdjustmentInSeconds = TimeSpan.FromDays(dprEntity.SystemTimeAdjustmentInDays).TotalSeconds;
            UserTimeAdjustmentInSeconds = TimeSpan.FromDays(dprEntity.UserTimeAdjustmentInDays).TotalSeconds;
            PowerOnTime = dprEntity.PowerOnDeviceTime;
            // Location is overwritten only when the source has it filled; otherwise the existing
            // value is kept. The associated device below is likewise updated only for a known
            // model.
            if (dprEntity.LocationInfo.IsFilled)
            {
                LocationInfo.Synchronize(dprEntity.LocationInfo);
            }

            if (dprEntity.AssociatedDevice.DeviceModel != DeviceModel.Unknown)
            {
                AssociatedDevice.Synchronize(dprEntity.AssociatedDevice);
            }
            TimeAdjustmentType = dprEntity.TimeAdjustmentType;
        }
    }
}
