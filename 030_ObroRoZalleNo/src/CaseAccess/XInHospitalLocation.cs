/*
 * Wraps an element with one optional Location child, either parsed from XML or created empty under
 * the fixed element name; ToXmlElement writes the element under its current name and passes
 * Location to XmlHelper.AddOptionalElement.
 */
using System;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XInHospitalLocation : XElementEntity
    {
        internal const string XmlElementName = "CodeInHospital";
        private const string LocationElement = "Location";

        private readonly XStringElementEntity _location;

        public XInHospitalLocation(XElement element)
            : base(element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            _location = XmlHelper.GetOptionalStringElement(element, LocationElement);
        }

        public XInHospitalLocation()
            : base(XmlElementName)
        {
            _location = new XStringElementEntity(LocationElement);
        }

        public string Location
        {
            get { return _location.Value; }
            set { _location.Value = value; }
        }

        public override bool IsEmpty
        {
            // Empty exactly when Location is empty, since the wrapper keeps no other state.
            get { return (_location.IsEmpty); }
        }

        public override XElement ToXmlElement()
        {
            XElement res = new XElement(ElementName);
            XmlHelper.AddOptionalElement(res, _location);
            return res;
        }
    }
}
