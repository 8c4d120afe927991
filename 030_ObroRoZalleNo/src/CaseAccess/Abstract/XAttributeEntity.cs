/*
 * Base for values stored as a single XML attribute: it fixes the attribute name at construction,
 * either from a given name or from a parsed attribute, and leaves the value, the emptiness test
 * and serialization to subclasses.
 */
using System;
using System.Xml.Linq;

namespace ObroRo.ZalleNo.CaseAccess.Abstract
{
    internal abstract class XAttributeEntity : IXAttributeEntity
    {
        public abstract bool IsEmpty { get; }

        public abstract XAttribute ToXmlAttribute();

        protected XAttributeEntity(XName attributeName)
        {
            if (attributeName == null)
            {
                throw new ArgumentNullException("attributeName");
            }
            AttributeName = attributeName;
        }

        protected XAttributeEntity(XAttribute attribute)
        {
            if ((attribute == null) || (attribute.Name == null))
            {
                throw new ArgumentNullException("attribute");
            }
            AttributeName = attribute.Name;
        }

        public XName AttributeName { get; private set; }
    }
}
