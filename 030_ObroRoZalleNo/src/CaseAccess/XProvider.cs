/*
 * Holds one provider entry of a case, identified by ProviderId in the parent case's keyed list. It
 * is built either from an id or from XML. Files older than version 10 that give the type "Other"
 * take the actual type from an OtherType child. Output always carries the id but never an
 * OtherType element, so a file that is read and then written keeps the resolved type in Type.
 */
using System;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XProvider : XElementEntity
    {
        public const string XmlElementName = "Provider";
        private const string ProviderIdAttribute = "ProviderID";
        private const string TypeAttribute = "Type";
        private const string PersonNameElement = "PersonName";
        private const string OtherTypeElement = "OtherType";

        /// <summary>
        /// Throws ArgumentNullException for an empty string as well as for null. PersonName starts
        /// as an empty PersonName element.
        /// </summary>
        public XProvider(string id, XCase parentCase)
            : base(XmlElementName)
        {
            if (String.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            if (parentCase == null)
            {
                throw new ArgumentNullException("parentCase");
            }

            ParentCase = parentCase;
            ProviderId = id;
            PersonName = new XPersonName(PersonNameElement);
        }

        public XProvider(XElement element, XCase parentCase)
            : base(element)
        {
            if (parentCase == null)
            {
                throw new ArgumentNullException("parentCase");
            }

            ParentCase = parentCase;

            // The ProviderID attribute is read through the Required helper, and its value becomes
            // the key in XProviderList.
            XAttribute providerIdAttribute = element.GetRequiredAttribute(ProviderIdAttribute);
            ProviderId = providerIdAttribute.Value;

            XElement nameElement = element.Element(PersonNameElement);
            PersonName = nameElement == null ? new XPersonName(PersonNameElement) : new XPersonName(nameElement);

            XAttribute typeAttribute = element.Attribute(TypeAttribute);

            if (typeAttribute != null)
            {
                string type = typeAttribute.Value;

                // For example, Version 9.5 with Type "Other" and OtherType text "Nurse" gives Type
                // "Nurse". At 10.0 the type stays "Other". Without an OtherType child, it also
                // stays "Other".
                if (ParentCase.Version.Major < 10 && type == "Other")           // OtherType was deprecated in v10.0
                {
                    XElement otherTypeElement = element.Element(OtherTypeElement);

                    if (otherTypeElement != null)
                    {
                        type = otherTypeElement.Value;
                    }
                }

                // Type stays null when the attribute is absent, and it is then omitted on output.
                Type = type;
            }
        }

        internal XCase ParentCase
        {
            get;
            private set;
        }

        public string ProviderId
        {
            get;
            private set;
        }

        /// <summary>
        /// Public setter, because XCase.Synchronize copies the type from the configured provider
        /// entity.
        /// </summary>
        public string Type
        {
            get;
            set;
        }

        public XPersonName PersonName
        {
            get;
            private set;
        }

        public override bool IsEmpty
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The id is always written. The type and name are written only when present, so an unnamed
        /// provider with no type becomes a bare element with just its id.
        /// </summary>
        public override XElement ToXmlElement()
        {
            XElement element = new XElement(XmlElementName);

            element.Add(new XAttribute(ProviderIdAttribute, ProviderId));

            if (!String.IsNullOrEmpty(Type))
            {
                element.Add(new XAttribute(TypeAttribute, Type));
            }

            if (!PersonName.IsEmpty)
            {
                element.Add(PersonName.ToXmlElement());
            }

            return element;
        }
    }
}
