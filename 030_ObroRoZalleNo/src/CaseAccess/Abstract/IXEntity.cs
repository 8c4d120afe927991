/*
 * Three contracts for XML-mapped values: a base that reports whether the value is empty, and two
 * extensions that each carry an XML name and build either an XElement or an XAttribute from the
 * value.
 */
using System.Xml.Linq;

namespace ObroRo.ZalleNo.CaseAccess.Abstract
{
    interface IXEntity
    {
        bool IsEmpty { get; }
    }

    interface IXElementEntity : IXEntity
    {
        XName ElementName { get; }
        XElement ToXmlElement();
    }

    interface IXAttributeEntity : IXEntity
    {
        XName AttributeName { get; }
        XAttribute ToXmlAttribute();
    }
}
