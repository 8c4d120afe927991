/*
 * Represents one report inside a device patient record as an "Rpt" element. Status, type, key,
 * device event id and an optional origin key are stored as attributes. Secondary report keys and
 * CPR compression samples are child elements, as are CVDAC results, CPR statistics and extra data
 * for types that allow CPR data. A report is built empty for a given type or read from XML.
 * Synchronize copies values from an IReportEntity, and SynchronizeSecondaryReportKeys appends the
 * keys of bound reports. Both look up keys in reportKeyChanges, which the record's own Synchronize
 * fills. CPR statistics are produced only by Synchronize, never by reading XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.CaseAccess.CPR;
using ObroRo.ZalleNo.Helpers;
using ObroRo.ZalleNo.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XReport : XElementEntity
    {
        /// <summary>
        /// Hides the base class member of the same name, so XReport.XmlElementName resolves to
        /// "Rpt".
        /// </summary>
        public new const string XmlElementName = "Rpt";

        private const string DeviceEventIdAttribute = "DeviceEventID";
        private const string ReportKeyAttribute = "RptKey";
        private const string OriginReportKeyAttribute = "OriginRptKey";
        private const string StatusAttribute = "Status";
        private const string ReportTypeAttribute = "TypeID";
        private const string SecondaryReportKeyName = "SecondaryRptKey";

        private readonly XReportStatus _status;
        private readonly XReportType _type;
        private readonly XIntAttributeEntity _key;
        private readonly XIntAttributeEntity _deviceEventId;
        private readonly XIntAttributeEntity _originReportKey;
        private readonly List<XIntElementEntity> _secondaryReportKeys = new List<XIntElementEntity>();
        private readonly List<XTrueCPRCompression> _trueCprCompressions = new List<XTrueCPRCompression>();

        /// <summary>
        /// The key and origin key start at -1, meaning no key has been assigned yet. The device
        /// event id starts at the data model's empty id. CVDAC results and extra data are created
        /// here whatever the report type is.
        /// </summary>
        public XReport(XDevicePatientRecord devicePatientRecord, ReportType reportType)
            : base(XmlElementName)
        {
            if (devicePatientRecord == null)
            {
                throw new ArgumentNullException("devicePatientRecord");
            }

            Id = EntityId.GenerateNew();
            DevicePatientRecord = devicePatientRecord;
            
            _status = new XReportStatus(StatusAttribute);
            _type = new XReportType(ReportTypeAttribute) { ReportType = reportType };
            _key = new XIntAttributeEntity(ReportKeyAttribute, -1);
            _deviceEventId = new XIntAttributeEntity(DeviceEventIdAttribute, CodeStatDataModel.Constants.EmptyPersistentEntityId);
            _originReportKey = new XIntAttributeEntity(OriginReportKeyAttribute, -1);

            CVDACResults = new XmlCVDACResults(this);
            CPRExtraData = new XmlCPRExtraData();
        }

        /// <summary>
        /// The Status, TypeID, RptKey and DeviceEventID attributes are required; a missing
        /// OriginRptKey reads as -1.
        /// </summary>
        public XReport(XDevicePatientRecord devicePatientRecord, XElement element)
            : base(element)
        {
            if (devicePatientRecord == null)
            {
                throw new ArgumentNullException("devicePatientRecord");
            }

            Id = EntityId.GenerateNew();
            DevicePatientRecord = devicePatientRecord;
            _status = new XReportStatus(XmlHelper.GetRequiredAttribute(element, StatusAttribute));
            _type = new XReportType(XmlHelper.GetRequiredAttribute(element, ReportTypeAttribute));
            _key = new XIntAttributeEntity(XmlHelper.GetRequiredAttribute(element, ReportKeyAttribute));
            _deviceEventId = new XIntAttributeEntity(XmlHelper.GetRequiredAttribute(element, DeviceEventIdAttribute));
            _originReportKey = XmlHelper.GetOptionalIntAttribute(element, OriginReportKeyAttribute, -1);
            _secondaryReportKeys.AddRange(element.Elements(SecondaryReportKeyName).Select(e => new XIntElementEntity(e)));

            // CPR children are read only for types that allow CPR data. For other types,
            // CVDACResults and CPRExtraData stay null, and ToXmlElement skips them through the
            // same type check.
            if (_type.ReportType.AllowsCPRData())
            {
                XElement cdacResultsElement = element.Element(XmlCVDACResults.XmlElementName);
                CVDACResults = cdacResultsElement == null
                                          ? new XmlCVDACResults(this)
                                          : new XmlCVDACResults(cdacResultsElement, this);

                XElement cprExtraDataElement = element.Element(XmlCPRExtraData.XmlElementName);
                CPRExtraData = cprExtraDataElement == null
                                          ? new XmlCPRExtraData()
                                          : new XmlCPRExtraData(cprExtraDataElement);
            }

            // Compression samples are read for every report type, not only those that allow CPR
            // data.
            foreach (XElement cprCompressionElement in element.Elements(XTrueCPRCompression.XmlElementName))
            {
                var trueCPRCompression = new XTrueCPRCompression(cprCompressionElement);
                _trueCprCompressions.Add(trueCPRCompression);
            }
        }

        public XmlCPRExtraData CPRExtraData { get; private set; }

        public XmlCVDACResults CVDACResults { get; private set; }

        /// <summary>
        /// The statistics properties are set only by Synchronize, so after reading from XML they
        /// are null and are not written back.
        /// </summary>
        public XmlCPRStatistics CPRStatisticsByMinute { get; private set; }
        
        public XmlCPRStatistics CPRStatisticsByPeriod { get; private set; }

        public XmlCPRShockPauseStatistics CPRShockPauseStatistics { get; private set; }

        public ReferencingEntityId Id { get; internal set; }

        internal XDevicePatientRecord DevicePatientRecord { get; set; }

        public ReportStatus Status
        {
            get { return _status.ReportStatus; }
            set { _status.ReportStatus = value; }
        }

        public ReportType ReportType { get { return _type.ReportType; } }

        public int Key
        {
            get { return _key.Value; }
            internal set { _key.Value = value; }
        }

        public int DeviceEventId
        {
            get { return _deviceEventId.Value; }
            set { _deviceEventId.Value = value; }
        }

        public int OriginReportKey { get { return _originReportKey.Value; } }

        /// <summary>
        /// Asks the case accessor on each call, through the owning record's device and case, using
        /// the current Key.
        /// </summary>
        public bool HasAudio { get { return DevicePatientRecord.Device.Case.CaseAccessor.HasAudio(Key); } }

        public List<XIntElementEntity> SecondaryReportKeys { get { return _secondaryReportKeys; } }

        public IList<XTrueCPRCompression> TrueCPRCompressions
        {
            get { return _trueCprCompressions; }
        }

        public override bool IsEmpty { get { return false; } }

        /// <summary>
        /// CPR children are written first, and only when the type allows CPR data and CVDAC results
        /// exist. Each statistics block is added only when present, and extra data always follows
        /// the CVDAC results. Attributes come next, then secondary keys, then compressions.
        /// </summary>
        public override XElement ToXmlElement()
        {
            var result = new XElement(ElementName);

            if (ReportType.AllowsCPRData() && CVDACResults != null)
            {
                result.Add(CVDACResults.ToXmlElement());
                if (CPRStatisticsByMinute != null)
                {
                    result.Add(CPRStatisticsByMinute.ToXmlElement());    
                }
                if (CPRStatisticsByPeriod != null)
                {
                    result.Add(CPRStatisticsByPeriod.ToXmlElement());
                }
                if (CPRShockPauseStatistics != null)
                {
                    result.Add(CPRShockPauseStatistics.ToXmlElement());
                }
                result.Add(CPRExtraData.ToXmlElement());
            }

            result.Add(_status.ToXmlAttribute());
            result.Add(_key.ToXmlAttribute());
            result.Add(_deviceEventId.ToXmlAttribute());
            result.Add(_type.ToXmlAttribute());
            // A -1 origin key is left out of the output, and reading defaults the missing
            // attribute back to -1.
            if (_originReportKey.Value != -1)
            {
                result.Add(_originReportKey.ToXmlAttribute());
            }
            
            foreach (XIntElementEntity element in _secondaryReportKeys)
            {
                result.Add(element.ToXmlElement());
            }

            foreach (XTrueCPRCompression cprCompression in _trueCprCompressions)
            {
                result.Add(cprCompression.ToXmlElement());
            }
            return result;
        }

        /// <summary>
        /// The entity's type must equal the type this report was created with. The record's
        /// Synchronize guarantees this by building each report from reportEntity.Type.
        /// </summary>
        internal void Synchronize(IReportEntity reportEntity, ReportData<int> reportKeyChanges)
        {
            if (reportEntity == null)
            {
                throw new ArgumentNullException("reportEntity");
            }
            if (reportEntity.Type != ReportType)
            {
                throw new ArgumentException(NonLocalizableStrings.ReportTypeMismatch, "reportEntity");
            }
            
            // The generated Id is replaced by the entity's own id.
            Id = reportEntity.Id;
            Status = reportEntity.Status;
            
            // The device event id is overwritten only when a primary event exists; otherwise the
            // previous value stays.
            ICaseEventEntity caseEventEntity = reportEntity.GetPrimaryEvent();
            if (caseEventEntity != null)
            {
                DeviceEventId = caseEventEntity.DeviceEventId;
            }

            // Finds the origin report in the same parent record by id, and First throws if it is
            // absent. The origin's key is then read from reportKeyChanges under the pair of parent
            // record id and origin id, so the origin must already have been synchronized.
            if (!reportEntity.OriginReportId.IsEmpty())
            {
                IReportEntity originReport = reportEntity.ParentDevicePatientRecord.Reports.First(rpt => rpt.Id == reportEntity.OriginReportId);
                _originReportKey.Value = reportKeyChanges[new ReportExtendedId(reportEntity.ParentDevicePatientRecord.Id, originReport.Id)];
            }
            // Compressions are always cleared, even when no CPR data follows. The CVDAC, extra
            // data and statistics values are changed only inside the block below.
            _trueCprCompressions.Clear();
            if (reportEntity.HasCPRData && reportEntity.CPRData != null && reportEntity.CPRData.CVDACResult != null)
            {
                CVDACResults.CDACVersion = reportEntity.CPRData.CVDACResult.CDACAlgorithmVersion;
                CVDACResults.CDACStatus = reportEntity.CPRData.CVDACResult.CDACProcessingStatus;
                CVDACResults.SampleRateHz = reportEntity.CPRData.CVDACResult.SampleRateHz;
                CVDACResults.SampleZeroDeviceTime = reportEntity.CPRData.CVDACResult.SampleZeroDeviceTime;
                CVDACResults.VDACVersion = reportEntity.CPRData.CVDACResult.VDACAlgorithmVersion;
                CVDACResults.VDACStatus = reportEntity.CPRData.CVDACResult.VDACProcessingStatus;
                CVDACResults.SetData(reportEntity.CPRData.CVDACResult.CPRSamplePoints);

                CPRExtraData.AreCPRPeriodsAnnotated = reportEntity.CPRData.AreCPRPeriodsAnnotated;
                CPRExtraData.AutoCreatedEventsAltered = reportEntity.CPRData.AreAutoCreatedEventsAltered;
                CPRExtraData.CPRByPeriodComment = reportEntity.CPRData.ByCPRPeriodComment;

                var shockPause = reportEntity.CPRData.GetCPRShockPauseStatistics();
                CPRShockPauseStatistics = new XmlCPRShockPauseStatistics(shockPause);
                
                ICPRStatisticsEntity byMinuteStat;
                // A statistic is kept only when its algorithm reports Succeeded; any other result
                // sets it to null, so it is not written.
                CPRStatisticsByMinute = reportEntity.CPRData.GetByMinuteStatistics(out byMinuteStat) == CPRAlgorithmResult.Succeeded ? new XmlCPRStatistics(byMinuteStat) : null;

                ICPRStatisticsEntity byPeriodStat;
                CPRStatisticsByPeriod = reportEntity.CPRData.GetByPeriodStatistics(out byPeriodStat) == CPRAlgorithmResult.Succeeded ? new XmlCPRStatistics(byPeriodStat) : null;

                if (reportEntity.CPRData.TrueCPRCompressions != null)
                {
                    foreach (ITrueCPRCompressionEntity trueCPRCompression in reportEntity.CPRData.TrueCPRCompressions)
                    {
                        XTrueCPRCompression xCPRCompression = new XTrueCPRCompression(trueCPRCompression.DeviceTime,
                                                          trueCPRCompression.GoodRecoil,
                                                          trueCPRCompression.Depth, trueCPRCompression.Force,
                                                          trueCPRCompression.ChestHeightHMethod,
                                                          trueCPRCompression.ChestHeightXDimension,
                                                          trueCPRCompression.Rate,
                                                          trueCPRCompression.DeletedByUser);
                        _trueCprCompressions.Add(xCPRCompression);
                    }
                }
            }
        }

        /// <summary>
        /// Appends one secondary key per binding without clearing the list first. Each key is read
        /// from reportKeyChanges under the binding's record id and report id, so every bound report
        /// must already have been synchronized.
        /// </summary>
        internal void SynchronizeSecondaryReportKeys(IReport2ReportBindingList secondaryReportBindings, ReportData<int> reportKeyChanges)
        {
            foreach (ReportDPRIdPair secondaryReportKeyId in secondaryReportBindings)
            {
                int key = reportKeyChanges[new ReportExtendedId(secondaryReportKeyId.DevicePatientRecordId, secondaryReportKeyId.ReportId)];
                _secondaryReportKeys.Add(new XIntElementEntity(SecondaryReportKeyName) { Value = key });
            }
        }
    }
}
