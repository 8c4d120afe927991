using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// <see cref="XAttributeEntity"/> subclass for Gender
    /// attributes in a Case File element.
    /// </summary>
    internal class XGender : XAttributeEntity
    {
        #region Constants

        // Element content for Gender Male
        private const string XmlGenderMale = "Male";

        // Element content for Gender Female
        private const string XmlGenderFemale = "Female";

        // Element content for Gender Unknown
        private const string XmlGenderUnknown = "Unknown";

        // Element content for Gender Unspecified
        private const string XmlGenderUnspecified = "Unspecified";
        #endregion Constants

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="attributeName">Name of the attribute represented by this instance.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="attributeName"/> is null.</exception>
        public XGender(XName attributeName) : base(attributeName)
        {
            // Attribute is optional
            Value = PatientGender.Unspecified;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="attribute"><see cref="XAttribute"/> element being summarized.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="attribute"/> is null.</exception>
        public XGender(XAttribute attribute) : base(attribute)
        {
            // Note: from here forward the object is considered initialized and other methods
            // are available for use.
            switch (attribute.Value)
            {
                // Matching is exact and case sensitive: "male" or " Male" falls to the default
                // case and throws.
                case XmlGenderUnspecified:
                    Value = PatientGender.Unspecified;
                    break;

                case XmlGenderUnknown:
                    Value = PatientGender.Unknown;
                    break;

                case XmlGenderMale:
                    Value = PatientGender.Male;
                    break;

                case XmlGenderFemale:
                    Value = PatientGender.Female;
                    break;

                // Any other text, including an empty attribute, throws CaseXmlException carrying
                // the raw value.
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture,
                                                             NonLocalizableStrings.InvalidXmlPatientGender,
                                                             attribute.Value));
            }
        }

        /// <summary>
        /// Value associated with this attribute.
        /// </summary>
        public PatientGender Value { get; set; }

        /// <summary>
        /// <see cref="IXEntity.IsEmpty"/>
        /// </summary>
        public override bool IsEmpty
        {
            // Unspecified is the value used when the attribute is missing, and it counts as empty.
            get { return Value == PatientGender.Unspecified; }
        }

        /// <summary>
        /// <see cref="XAttributeEntity.ToXmlAttribute"/>
        /// </summary>
        public override XAttribute ToXmlAttribute()
        {
            // The enum member name is written, so reading the output back depends on those names
            // matching the four strings accepted above.
            return new XAttribute(AttributeName, Value.ToString());
        }
    }
}
