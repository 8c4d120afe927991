/*
 * Wraps the Originator XML element that names the producing program. ProgramName and TimeStamp are
 * always present and written, while CLSID and Version are optional. One constructor starts empty
 * for building new files; the other reads an existing element, and ToXmlElement writes the
 * children back in the same order.
 */
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XOriginator : XElementEntity
    {
        internal const string XmlElementName = @"Originator";
        private readonly XStringElementEntity _applicationId;
        private readonly XStringElementEntity _applicationName;
        private readonly XStringElementEntity _version;
        private const string ClassIdElement = @"CLSID";
        private const string ProgramNameElement = @"ProgramName";
        private const string TimeStampElement = @"TimeStamp";
        private const string VersionElement = @"Version";

        public XOriginator()
            : base(XmlElementName)
        {
            _applicationId = new XStringElementEntity(ClassIdElement);
            _applicationName = new XStringElementEntity(ProgramNameElement);
            TimeStamp = new XTimeStamp(TimeStampElement);
            _version = new XStringElementEntity(VersionElement);
        }

        public XOriginator(XElement element)
            : base(element)
        {
            _applicationId = XmlHelper.GetOptionalStringElement(element, ClassIdElement);
            // ProgramName is read as required, unlike CLSID and Version, which fall back through
            // GetOptionalStringElement.
            _applicationName = new XStringElementEntity(XmlHelper.GetRequiredElement(element, ProgramNameElement));
            XElement timestampElement = element.Element(TimeStampElement);
            // A missing TimeStamp element yields a fresh XTimeStamp, so TimeStamp is set in every
            // case and ToXmlElement can write it unconditionally.
            TimeStamp = timestampElement == null ? new XTimeStamp(TimeStampElement) : new XTimeStamp(timestampElement);
            _version = XmlHelper.GetOptionalStringElement(element, VersionElement);
        }

        public string ApplicationId
        {
            get { return _applicationId.Value; }
            set { _applicationId.Value = value; }
        }

        public string ApplicationName
        {
            get { return _applicationName.Value; }
            set { _applicationName.Value = value; }
        }

        public XTimeStamp TimeStamp { get; private set; }

        public string Version
        {
            get { return _version.Value; }
            set { _version.Value = value; }
        }

        /// <summary>
        /// Reports non-empty regardless of its children.
        /// </summary>
        public override bool IsEmpty { get { return false; } }

        public override XElement ToXmlElement()
        {
            var element = new XElement(ElementName);
            XmlHelper.AddOptionalElement(element, _applicationId);
            // ProgramName and TimeStamp are added even when blank, so they are present in every
            // written element.
            element.Add(_applicationName.ToXmlElement());
            element.Add(TimeStamp.ToXmlElement());
            XmlHelper.AddOptionalElement(element, _version);
            return element;
        }
    }
}
