using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;
using ObroRo.CSS.ToolBox.Collections;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// Class that maps to an xml element in the Case File XML format.
    /// </summary>
    internal class XPatient : XElementEntity
    {
        #region Constants

        /// <summary>
        /// The parameterless constructor uses this as the element name for a new patient.
        /// </summary>
        internal const string XmlElementName = "Patient";

        // <Address> sub element
        private const string AddressElement = "Address";

        /// <summary>
        /// Element name for the patient's birth date sub element.
        /// </summary>
        private const string BirthDateElement = "BirthDate";

        /// <summary>
        /// Element name for the patient's national id sub element.
        /// </summary>
        private const string NationalIdElement = "NationalID";

        /// <summary>
        /// Element name for the patient's entered id sub element.
        /// </summary>
        private const string PatientIdElement = "PatientID";

        /// <summary>
        /// Element name for the patient's name sub element.
        /// </summary>
        private const string PersonNameElement = "PersonName";

        /// <summary>
        /// Element name for the patient's phone number sub element.
        /// </summary>
        private const string PhoneNumberElement = "PhoneNumber";

        /// <summary>
        /// Element name for the patient's race sub element.
        /// </summary>
        private const string RaceElement = "Race";

        /// <summary>
        /// XML attribute for the general gender specification of the patient
        /// </summary>
        private const string GenderAttribute = "Gender";

        #endregion Constants

        // <PatientID> sub element
        private readonly XStringElementEntity _patientId;

        // <NationalID> sub element
        private readonly XStringElementEntity _nationalId;

        // <PhoneNumber> sub element
        private readonly XStringElementEntity _phoneNumber;

        // <Race> sub element
        private readonly XStringElementEntity _race;

        // Gender attribute
        private readonly XGender _gender;

        /// <summary>
        /// Constructor used to create a new element.  
        /// </summary>
        /// <remarks>
        /// This constructor is required to make this class
        /// a valid <see cref="XElementEntity"/> subclass.
        /// </remarks>
        public XPatient() : base(XmlElementName)
        {
            // Every part is created empty, so reads, Synchronize and ToXmlElement never meet a
            // null member.
            Address = new XAddress(AddressElement);
            BirthDate = new XBirthDate(BirthDateElement);
            _nationalId = new XStringElementEntity(NationalIdElement);
            _patientId = new XStringElementEntity(PatientIdElement);
            PersonName = new XPersonName(PersonNameElement);
            _phoneNumber = new XStringElementEntity(PhoneNumberElement);
            _race = new XStringElementEntity(RaceElement);
            _gender = new XGender(GenderAttribute);
        }

        /// <summary>
        /// Constructor used to make an <see cref="XPatient"/> for the specified <see cref="XElement"/>, which
        /// must be of the <see cref="XmlElementName"/> element type.  If the XElement contains sub elements, the
        /// sub elements are processed.
        /// </summary>
        /// <remarks>
        /// This constructor is required to make this class
        /// a valid <see cref="XElementEntity"/> subclass.
        /// </remarks>
        /// <param name="element"><see cref="XElement"/> to process</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="element"/> is null.</exception>
        /// <exception cref="CaseXmlException">Thrown if <paramref name="element"/> contains invalid content.</exception>
        public XPatient(XElement element) : base(element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // A missing optional sub element is replaced by an empty instance with the default
            // tag, so a parsed patient has the same shape as a new one.
            var addressElement = element.Element(AddressElement);
            Address = addressElement != null ? new XAddress(addressElement) : new XAddress(AddressElement);

            var birthDateElement = element.Element(BirthDateElement);
            BirthDate = birthDateElement != null ? new XBirthDate(birthDateElement) : new XBirthDate(BirthDateElement);

            // Each DynaField child is keyed by the custom field it names. A second DynaField
            // mapping to the same key throws CaseXmlException from AddCustomField.
            foreach (var dynaField in element.Elements(XCustomField.XmlElementName))
            {
                AddCustomField(new XCustomField(dynaField));
            }

            _nationalId = XmlHelper.GetOptionalStringElement(element, NationalIdElement);
            // PatientID is the only sub element fetched with GetRequiredElement; the other sub
            // elements fall back to empty values.
            _patientId = new XStringElementEntity(XmlHelper.GetRequiredElement(element, PatientIdElement));
            var personNameElement = element.Element(PersonNameElement);
            PersonName = personNameElement != null ? new XPersonName(personNameElement) : new XPersonName(PersonNameElement);
            _phoneNumber = XmlHelper.GetOptionalStringElement(element, PhoneNumberElement);
            _race = XmlHelper.GetOptionalStringElement(element, RaceElement);

            // Gender is an attribute, not a sub element. When it is absent the value is
            // Unspecified, and unrecognized text throws CaseXmlException inside XGender.
            var genderAttr = element.Attribute(GenderAttribute);
            _gender = genderAttr == null ? new XGender(GenderAttribute) : new XGender(genderAttr);
        }

        public XAddress Address { get; private set; }

        /// <summary>
        /// <see cref="XBirthDate"/> holding birth date information.
        /// </summary>
        public XBirthDate BirthDate { get; private set; }

        /// <summary>
        /// <see cref="IDictionary{TKey,TValue}"/> of the custom fields belonging to this patient.
        /// </summary>
        /// <remarks>
        /// The keys are the CustomPatientFields enumerations.  The values are
        /// an xml element entity for the custom field in question.
        /// 
        /// This is needed because the value associated with the OtherId custom
        /// field may need to be assigned to the PatientID element in the 
        /// xml document.
        /// </remarks>
        private readonly Dictionary<CustomPatientField, XCustomField> _customFields = new Dictionary<CustomPatientField, XCustomField>();
        /// <summary>
        /// Additions go through AddCustomField, so the duplicate-key check always applies.
        /// </summary>
        public IDictionary<CustomPatientField, XCustomField> CustomFields
        {
            get { return _customFields.AsReadOnly(); }
        }

        /// <summary>
        /// These setters go through XStringElementEntity, so a null from the entity is stored as an
        /// empty string.
        /// </summary>
        public string PatientId
        {
            get => _patientId.Value;
            private set => _patientId.Value = value;
        }

        public XPersonName PersonName { get; private set; }

        public string PhoneNumber
        {
            get => _phoneNumber.Value;
            private set => _phoneNumber.Value = value;
        }

        public string NationalId
        {
            get => _nationalId.Value;
            private set => _nationalId.Value = value;
        }

        public string Race
        {
            get => _race.Value;
            private set => _race.Value = value;
        }

        public PatientGender Gender
        {
            get => _gender.Value;
            private set => _gender.Value = value;
        }

        /// <summary>
        /// <see cref="IXEntity.IsEmpty"/>
        /// </summary>
        public override bool IsEmpty
        {
            // This never reports empty, so the patient element is produced even when every part is
            // blank.
            get
            {
                // Patient represents a PATIENT element, and these are always considered
                // "non-empty" in the Case File XML framework.
                return false;
            }
        }

        /// <summary>
        /// <see cref="IXElementEntity.ToXmlElement"/>
        /// </summary>
        public override XElement ToXmlElement()
        {
            // Children are written as Address, BirthDate, DynaFields, NationalID, PatientID,
            // PersonName, PhoneNumber, Race. Reordering these calls changes the document.
            // DynaFields follow dictionary enumeration order.
            var element = new XElement(ElementName);

            XmlHelper.AddOptionalElement(element, Address);

            XmlHelper.AddOptionalElement(element, BirthDate);

            foreach (var customFieldKV in _customFields)
            {
                // A custom field with an empty value is left out, even when it has a name and
                // label.
                if (!customFieldKV.Value.IsEmpty)
                {
                    element.Add(customFieldKV.Value.ToXmlElement());
                }
            }

            XmlHelper.AddOptionalElement(element, _nationalId);
            // PatientID is added even when its value is empty, matching the read side, where it is
            // required.
            element.Add(_patientId.ToXmlElement());

            XmlHelper.AddOptionalElement(element, PersonName);
            XmlHelper.AddOptionalElement(element, _phoneNumber);
            XmlHelper.AddOptionalElement(element, _race);
            XmlHelper.AddOptionalAttribute(element, _gender);

            return element;
        }

        /// <summary>
        /// Configures this instance with the data from a specific <see cref="IPatientEntity"/> value
        /// </summary>
        /// <param name="patientEntity"><see cref="IPatientEntity"/> to use to configure this instance.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="patientEntity"/> is null.</exception>
        internal void Synchronize(IPatientEntity patientEntity)
        {
            if (patientEntity == null)
            {
                throw new ArgumentNullException("patientEntity");
            }

            // Address
            Address.Synchronize(patientEntity.Address);

            // BirthDate
            BirthDate.DateTime = patientEntity.BirthDate;

            // Custom fields
            _customFields.Clear();
            // The dictionary is cleared first so fields from an earlier read or sync do not
            // survive. Only these three fields are refilled, and only those that have a value.
            SyncCustomField(patientEntity, CustomPatientField.Field1);
            SyncCustomField(patientEntity, CustomPatientField.Field2);
            SyncCustomField(patientEntity, CustomPatientField.Field3);

            // NationalID
            NationalId = patientEntity.NationalId;
            // PatientID is filled from the user-entered ID, not from NationalId.
            PatientId = patientEntity.UserEnteredPatientId;

            // PersonName
            PersonName.Synchronize(patientEntity.Name);

            // PhoneNumber
            PhoneNumber = patientEntity.PhoneNumber;

            // Race
            Race = patientEntity.Race;

            // Gender
            Gender = patientEntity.Gender;
        }

        /// <summary>
        /// Add a <see cref="XCustomField"/> for the specified element to the <see cref="CustomFields"/> dictionary for processing.
        /// </summary>
        /// <param name="field"><see cref="XCustomField"/> that are to be added.</param>
        /// <exception cref="CaseXmlException">Thrown if a <see cref="XCustomField"/> that has the same <see cref="CustomPatientField"/> already exists in
        /// <see cref="CustomFields"/>.</exception>
        private void AddCustomField(XCustomField field)
        {
            // The key comes from the field's NameG text, so two fields that map to the same key
            // are rejected.
            var key = XmlHelper.ToCustomPatientField(field.Name);

            if (_customFields.ContainsKey(key))
            {
                throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.DuplicatedCustomPatientField, key)); 
            }

            _customFields.Add(key, field);
        }

        /// <summary>
        /// Add a <see cref="XCustomField"/> for the specified element to the <see cref="CustomFields"/> dictionary for processing.
        /// </summary>
        /// <param name="id"><see cref="CustomPatientField"/> Id.</param>
        /// <param name="label">Caption label for the specified Id</param>
        /// <param name="value">Value to map to the custom field Id.</param>
        /// <exception cref="CaseXmlException">Thrown if a <see cref="XCustomField"/> that has the same <see cref="CustomPatientField"/> already exists in
        /// <see cref="CustomFields"/>.</exception>
        public void AddCustomField(CustomPatientField id, string label, string value)
        {
            AddCustomField(new XCustomField(id, label) {Value = value});
        }

        private void SyncCustomField(IPatientEntity patientEntity, CustomPatientField fieldId)
        {
            var customField = patientEntity.GetCustomField(fieldId);
            // A null or empty value adds nothing, so that field is absent from the output.
            if (!string.IsNullOrEmpty(customField.Value))
            {
                AddCustomField(fieldId, customField.FieldDefinition.Label, customField.Value);
            }
        }
    }
}
