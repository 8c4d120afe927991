namespace ObroRo.ZalleNo.CaseAccess.CPR
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using Abstract;
    using CodeStatDataModel.Entities;
    using CodeStatDataModel.Entities.Abstract;
    using CodeStatDataModel.Entities.Enumerations;
    using Exceptions;
    using Resources;

    /// <summary>
    /// This class encapsulates the information contained in the C-DAC results xml element
    /// in a PC-CODE Plus case (*.case) file.
    /// </summary>
    internal class XmlCVDACResults : XElementEntity
    {
        public const string XmlElementName = "CDACResults";

        private const string SamplePointsElement = "CPRSamplePoints";
        private const string CDACVersionAttribute = "CDACVersion";
        private const string VDACVersionAttribute = "VDACVersion";
        private const string OldCDACStatusAttribute = "CDACFailed";
        private const string CDACStatusAttribute = "CDACStatus";
        private const string VDACStatusAttribute = "VDACStatus";
        private const string RateAttribute = "RatePerSec";
        private const string SampleZeroDateTimeAttribute = "SampleZeroDateTime";

        private readonly SamplePointsSerializer _samplePointsSerializer;
        private readonly XIntAttributeEntity _cdacVersion;
        private readonly XIntAttributeEntity _vdacVersion;
        private readonly XmlCDACStatus _cdacStatus;
        private readonly XmlVDACStatus _vdacStatus;
        private readonly XDoubleAttributeEntity _rate;
        private readonly XDateTimeAttributeEntity _sampleZeroDeviceTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlCVDACResults"/> class.
        /// </summary>
        public XmlCVDACResults(XReport report)
            : base(XmlElementName)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            ParentReport = report;
            // A new instance starts at version 0, rate 0 and the default DateTime, with the newer
            // sample point layout.
            _cdacVersion = new XIntAttributeEntity(CDACVersionAttribute, 0);
            _vdacVersion = new XIntAttributeEntity(VDACVersionAttribute, 0);
            _rate = new XDoubleAttributeEntity(RateAttribute, 0);
            _sampleZeroDeviceTime = new XDateTimeAttributeEntity(SampleZeroDateTimeAttribute, new DateTime());

            _cdacStatus = new XmlCDACStatus(CDACStatusAttribute);
            _vdacStatus = new XmlVDACStatus(VDACStatusAttribute);

            _samplePointsSerializer = new DefaultSamplePointsSerializer();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlCVDACResults"/> class.
        /// </summary>
        public XmlCVDACResults(XElement element, XReport report)
            : base(element)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            // When several CPRSamplePoints children exist, only the one with the highest
            // CDACVersion is read. With no such child, First throws InvalidOperationException, and
            // a child without CDACVersion makes the int cast throw.
            ParentReport = report;

            //
            // Note:  the C-DAC results element contains the raw results from the C-DAC algorithm
            //        analysis.  We can have more than one analysis at a time for a given report.
            //        This code will always select the latest version of the C-DAC results and use it.

            // get the latest C-DAC analysis
            XElement cdacResults = element.Elements(SamplePointsElement)
                                          .OrderByDescending(e => (int)e.Attribute(CDACVersionAttribute))
                                          .First();

            // get C-DAC version
            _cdacVersion = new XIntAttributeEntity(XmlHelper.GetRequiredAttribute(cdacResults, CDACVersionAttribute));

            // check for CodeStat version - if before version 10.0, the CDAC and VDAC statuses are not available
            if (ParentReport.DevicePatientRecord.Device.Case.Version.Major >= 10)
            {
                // The format version comes from the owning case through
                // DevicePatientRecord.Device.Case, so the report must already be linked to a case.
                // From major version 10, the status and VDAC attributes are required and the newer
                // sample point layout is used.
                _cdacStatus = new XmlCDACStatus(XmlHelper.GetRequiredAttribute(cdacResults, CDACStatusAttribute));
                _vdacVersion = new XIntAttributeEntity(XmlHelper.GetRequiredAttribute(cdacResults, VDACVersionAttribute));
                _vdacStatus = new XmlVDACStatus(XmlHelper.GetRequiredAttribute(cdacResults, VDACStatusAttribute));
                _samplePointsSerializer = new DefaultSamplePointsSerializer();
            }
            else
            {
                // get old CDAC Failed boolean
                _cdacStatus = new XmlCDACStatus(CDACStatusAttribute) { Value = ParseOldCDACStatus(XmlHelper.GetRequiredAttribute(cdacResults, OldCDACStatusAttribute).Value) };

                // set VDAC values to zero because no VF Amp status is available
                _vdacVersion = new XIntAttributeEntity(VDACVersionAttribute, 0);
                // Older files carry no VF amplitude data, so VDAC starts at version 0 with a
                // default status.
                _vdacStatus = new XmlVDACStatus(VDACStatusAttribute);
                // The old serializer is also used on save, so sample points keep the older layout.
                // The status attributes, however, are written under the new names, and CDACFailed
                // is never written back.
                _samplePointsSerializer = new OldSamplePointsSerializer();
            }

            // sample rate
            XDoubleAttributeEntity optionalRate = XmlHelper.GetOptionalDoubleAttribute(cdacResults, RateAttribute);

            // negative rates are treated as zero
            if(optionalRate.Value < 0)
            {
                optionalRate.Value = 0;
            }
            // The sample zero time is read only when the rate is positive. Otherwise it stays at
            // the default DateTime and any attribute present is ignored.
            _rate = optionalRate;

            // sample zero
            _sampleZeroDeviceTime = optionalRate.Value > 0 ? XmlHelper.GetOptionalDateTimeAttribute(cdacResults, SampleZeroDateTimeAttribute) : new XDateTimeAttributeEntity(SampleZeroDateTimeAttribute, new DateTime());

            // read the C-DAC results
            _samplePointsSerializer.Read(cdacResults);
        }

        /// <summary>
        /// Gets the parent report.
        /// </summary>
        internal XReport ParentReport { get; private set; }

        /// <summary>
        /// Sample points version
        /// </summary>
        public int CDACVersion
        {
            get { return _cdacVersion.Value; }
            set { _cdacVersion.Value = value; }
        }

        /// <summary>
        /// Defibrillator requirement status
        /// </summary>
        public CDACStatus CDACStatus
        {
            get { return _cdacStatus.Value; }
            set { _cdacStatus.Value = value; }
        }

        /// <summary>
        /// VF Amplitude version
        /// </summary>
        public int VDACVersion
        {
            get { return _vdacVersion.Value; }
            set { _vdacVersion.Value = value; }
        }

        /// <summary>
        /// VF Amplitude status
        /// </summary>
        public VDACStatus VDACStatus
        {
            get { return _vdacStatus.Value; }
            set { _vdacStatus.Value = value; }
        }

        /// <summary>
        /// The sample rate, in Hz
        /// </summary>
        public double SampleRateHz
        {
            // The stored attribute is in thousandths of a hertz. A stored 250000 reads as 250.0
            // Hz, and setting 250 stores 250000.
            get { return _rate.Value / 1000.0; }
            set { _rate.Value = value * 1000.0; }
        }

        /// <summary>
        /// The sample zero time
        /// </summary>
        public DateTime SampleZeroDeviceTime
        {
            get { return _sampleZeroDeviceTime.Value; }
            set { _sampleZeroDeviceTime.Value = value; }
        }

        /// <summary>
        /// Populates the sample points from a CPR sample points data record
        /// </summary>
        public void LoadData(ICPRSamplePointsEntity samplePointsEntity)
        {
            _samplePointsSerializer.LoadData(samplePointsEntity);
        }

        /// <summary>
        /// Copies the sample points values from another sample points data record
        /// into this object.
        /// </summary>
        public void SetData(ICPRSamplePointsEntity samplePointsEntity)
        {
            _samplePointsSerializer.SetData(samplePointsEntity);
        }

        /// <summary>
        /// Gets a value indicating whether this entity instance does not contain any data
        /// that must be saved to an XML document.
        /// </summary>
        public override bool IsEmpty
        {
            // This is always false, so the element is always written.
            get { return false; }
        }

        /// <summary>
        /// Converts this instance to an XML element.
        /// </summary>
        public override XElement ToXmlElement()
        {
            // Exactly one CPRSamplePoints child is written, so other analysis versions present
            // when the file was read are not kept.
            var element = new XElement(ElementName);

            var cdacResults = new XElement(SamplePointsElement);
            cdacResults.Add(_samplePointsSerializer.Serialize());
            cdacResults.Add(_cdacVersion.ToXmlAttribute());
            cdacResults.Add(_cdacStatus.ToXmlAttribute());
            cdacResults.Add(_vdacVersion.ToXmlAttribute());
            cdacResults.Add(_vdacStatus.ToXmlAttribute());
            cdacResults.Add(_rate.ToXmlAttribute());
            cdacResults.Add(_sampleZeroDeviceTime.ToXmlAttribute());

            element.Add(cdacResults);
            return element;
        }

        /// <summary>
        /// Converts the old numeric string to a new CDACStatus.  The old status was stored as a result from the C-DAC algorithm's logic. 
        /// </summary>
        /// <param name="status"></param>
        /// <returns>New CDACStatus</returns>
        private static CDACStatus ParseOldCDACStatus(string status)
        {
            int statusValue;
            if (!int.TryParse(status, NumberStyles.Integer, CultureInfo.InvariantCulture, out statusValue))
            {
                throw new CaseXmlException(
                            string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidCDACStatus, status));
            }
            // Only 0, -2 and -3 have their own status. Any other integer, such as 1 or -1, becomes
            // Unexpected, and a non-integer string throws CaseXmlException.
            switch (statusValue)
            {
                case 0:
                    return CDACStatus.Successfully;

                case -2:
                    return CDACStatus.InadequateImpedance;

                case -3:
                    return CDACStatus.UnsupportedModel;

                default:
                    return CDACStatus.Unexpected;
            }
        }
    }
}
