/*
 * Wraps an extra-data element with two Yes/No attributes and one comment child element, each
 * optional on read and write. Whether the object was parsed from an existing node changes the
 * default of AreCPRPeriodsAnnotated, and ToXmlElement writes only the parts that hold a value.
 */
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess.CPR
{
    internal class XmlCPRExtraData : XElementEntity
    {
        public const string XmlElementName = "CPRExtraData";

        private const string CPRByPeriodCommentElement = "CPRByPeriodComment";
        private const string AutoCreatedEventsAlteredAttribute = "AutoCreatedEventsAltered";
        private const string AreCPRPeriodsAnnotatedAttribute = "AreCPRPeriodsAnnotated";

        private readonly XYesNo _autoCreatedEventsAltered;
        private readonly XYesNo _areCPRPeriodsAnnotated;
        private readonly XStringElementEntity _cprByPeriodComment;
        /// <summary>
        /// Set only by the parsing constructor; stays false for a newly created object.
        /// </summary>
        private readonly bool _cprExtraDataNodeExists;

        public XmlCPRExtraData()
            : base(XmlElementName)
        {
            _autoCreatedEventsAltered = new XYesNo(AutoCreatedEventsAlteredAttribute);
            _areCPRPeriodsAnnotated = new XYesNo(AreCPRPeriodsAnnotatedAttribute);
            _cprByPeriodComment = new XStringElementEntity(CPRByPeriodCommentElement);
        }

        public XmlCPRExtraData(XElement element)
            : base(element)
        {
            _cprExtraDataNodeExists = true;
            _autoCreatedEventsAltered = XmlHelper.GetOptionalYesNoAttribute(element, AutoCreatedEventsAlteredAttribute);
            _areCPRPeriodsAnnotated = XmlHelper.GetOptionalYesNoAttribute(element, AreCPRPeriodsAnnotatedAttribute);
            _cprByPeriodComment = XmlHelper.GetOptionalStringElement(element, CPRByPeriodCommentElement);
        }

        public bool AutoCreatedEventsAltered
        {
            get { return _autoCreatedEventsAltered.Value ?? false; }
            set { _autoCreatedEventsAltered.Value = value; }
        }

        public bool AreCPRPeriodsAnnotated
        {
            // When the attribute holds no value, this reports true if the node was parsed from XML
            // and false if it was created new; for example a parsed <CPRExtraData/> with no
            // attribute yields true.
            get { return _areCPRPeriodsAnnotated.Value ?? _cprExtraDataNodeExists; }
            set { _areCPRPeriodsAnnotated.Value = value; }
        }

        public string CPRByPeriodComment
        {
            get { return _cprByPeriodComment.Value; }
            set { _cprByPeriodComment.Value = value; }
        }

        /// <summary>
        /// Does not look at _cprExtraDataNodeExists, so a parsed node with nothing in it still
        /// counts as empty.
        /// </summary>
        public override bool IsEmpty
        {
            get { return (_autoCreatedEventsAltered.IsEmpty && _areCPRPeriodsAnnotated.IsEmpty && _cprByPeriodComment.IsEmpty); }
        }

        /// <summary>
        /// Each part is checked before it is written because XYesNo.ToXmlAttribute throws
        /// InvalidOperationException when its value is null.
        /// </summary>
        public override XElement ToXmlElement()
        {
            XElement res = new XElement(ElementName);

            if (!_autoCreatedEventsAltered.IsEmpty)
            {
                res.Add(_autoCreatedEventsAltered.ToXmlAttribute());
            }

            if(!_areCPRPeriodsAnnotated.IsEmpty)
            {
                res.Add(_areCPRPeriodsAnnotated.ToXmlAttribute());
            }

            if (!_cprByPeriodComment.IsEmpty)
            {
                res.Add(_cprByPeriodComment.ToXmlElement());
            }

            return res;
        }
    }
}
