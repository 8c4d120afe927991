/*
 * Wraps an Incident XML element as an editable object. The parsing constructor reads the address,
 * area code, DynaField custom fields, the required incident id, the type and location, and up to
 * four Response elements into child wrappers. ToXmlElement writes them back in that same element
 * order. The parameterless constructor starts from empty children for building a new incident.
 * Synchronize overwrites every part from an IIncidentEntity, clearing custom fields and responders
 * first, so the XML can be regenerated from the data model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.CSS.ToolBox;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XIncident : XElementEntity
    {
        internal const string XmlElementName = @"Incident";
        private const string AddressElementName = @"Address";
        private const string GeographicCodeElement = @"AreaID";
        private const string IncidentIdElementName = @"IncidentID";
        private const string IncidentTypeElement = @"IncidentType";
        private const string LocationNameElement = @"LocationName";
        private const string LocationTypeElement = @"LocationType";
        /// <summary>
        /// Keyed by field id and holding at most one field per id; both AddCustomField overloads
        /// enforce this by throwing CaseXmlException on a repeat.
        /// </summary>
        private readonly Dictionary<CustomResponseField, XCustomField> _customFields = new Dictionary<CustomResponseField, XCustomField>();
        private readonly XStringElementEntity _geographicCode;
        private readonly XStringElementEntity _incidentId;
        private readonly XStringElementEntity _incidentType;
        private readonly XStringElementEntity _locationName;
        private readonly XStringElementEntity _locationType;
        /// <summary>
        /// Filled in element order by the parsing constructor, which keeps at most four, or cleared
        /// and rebuilt by Synchronize.
        /// </summary>
        private readonly XResponderList _responders = new XResponderList();

        public XIncident(XElement element)
            : base(element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            XElement addressElement = element.Element(AddressElementName);
            // A missing Address element still yields an empty XAddress named Address, so Address
            // is set in every constructor and can be synchronized or serialized without a null
            // check.
            Address = addressElement != null ? new XAddress(addressElement) : new XAddress(AddressElementName);
            _geographicCode = XmlHelper.GetOptionalStringElement(element, GeographicCodeElement);
            foreach (XElement dynaFieldElement in element.Elements(@"DynaField"))
            {
                AddCustomField(new XCustomField(dynaFieldElement));
            }
            // IncidentID is the only child read as required; the other string children go through
            // GetOptionalStringElement.
            _incidentId = new XStringElementEntity(XmlHelper.GetRequiredElement(element, IncidentIdElementName));
            _incidentType = XmlHelper.GetOptionalStringElement(element, IncidentTypeElement);
            _locationName = XmlHelper.GetOptionalStringElement(element, LocationNameElement);
            _locationType = XmlHelper.GetOptionalStringElement(element, LocationTypeElement);

            // responderNumber counts the responders kept so far and picks the next slot;
            // firstResponse records whether any Response has been kept yet.
            int responderNumber = 0;
            bool firstResponse = false;
            foreach (XElement responseElement in element.Elements(@"Response"))
            {
                ResponderNumber dpr = GetResponderNumber(responderNumber);
                // The slot is checked before emptiness, so once four responders are kept, any
                // further Response element, even an empty one, logs the warning and ends the loop.
                if (dpr == ResponderNumber.Unspecified)
                {
                    // The responders list supports only 4 responders
                    ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogWarning(Resources.NonLocalizableStrings.AllowedNumberOfRespondersExceeded, LogCategory.DataFlowAndValidation);
                    break;
                }

                var responder = new XResponder(dpr, responseElement);
                // The first Response is always kept, even if empty; later empty ones are skipped
                // without using a slot. Example: Responses [empty, empty, A] keep the first empty
                // one as Responder1 and A as Responder2.
                if (!firstResponse || !responder.IsEmpty)
                {
                    _responders.Add(responder);
                    responderNumber++;
                    firstResponse = true;
                }
            }
        }

        public XIncident()
            : base(XmlElementName)
        {
            Address = new XAddress(AddressElementName);
            _geographicCode = new XStringElementEntity(GeographicCodeElement);
            _incidentId = new XStringElementEntity(IncidentIdElementName);
            _incidentType = new XStringElementEntity(IncidentTypeElement);
            _locationName = new XStringElementEntity(LocationNameElement);
            _locationType = new XStringElementEntity(LocationTypeElement);
        }

        public XAddress Address { get; private set; }

        public IDictionary<CustomResponseField, XCustomField> CustomFields
        {
            // Exposed through AsReadOnly, so additions go through AddCustomField and the
            // one-per-id rule holds.
            get { return _customFields.AsReadOnly(); }
        }

        public string GeographicCode
        {
            get { return _geographicCode.Value; }
            set { _geographicCode.Value = value; }
        }
        public string IncidentId
        {
            get { return _incidentId.Value; }
            set { _incidentId.Value = value; }
        }

        public string IncidentType
        {
            get { return _incidentType.Value; }
            set { _incidentType.Value = value; }
        }

        public string LocationName
        {
            get { return _locationName.Value; }
            set { _locationName.Value = value; }
        }

        public string LocationType
        {
            get { return _locationType.Value; }
            set { _locationType.Value = value; }
        }

        public XResponderList Responders { get { return _responders;} }

        /// <summary>
        /// Reports non-empty regardless of what its children hold.
        /// </summary>
        public override bool IsEmpty { get { return false; } }

        /// <summary>
        /// Writes children in the order the parsing constructor reads them. IncidentID and every
        /// responder are always added, optional children go through AddOptionalElement, and empty
        /// custom fields are skipped.
        /// </summary>
        public override XElement ToXmlElement()
        {
            var element = new XElement(ElementName);
            XmlHelper.AddOptionalElement(element, Address);
            XmlHelper.AddOptionalElement(element, _geographicCode);
            foreach (var field in _customFields)
            {
                if (!field.Value.IsEmpty)
                    element.Add(field.Value.ToXmlElement());
            }
            element.Add(_incidentId.ToXmlElement());
            XmlHelper.AddOptionalElement(element, _incidentType);
            XmlHelper.AddOptionalElement(element, _locationName);
            XmlHelper.AddOptionalElement(element, _locationType);
            foreach (var responder in _responders)
            {
                element.Add(responder.ToXmlElement());
            }
            return element;
        }

        private void AddCustomField(XCustomField field)
        {
            // The key comes from the field's own name, so two DynaField elements naming the same
            // field abort parsing with CaseXmlException.
            CustomResponseField customField = XmlHelper.ToCustomResponseField(field.Name);
            if (_customFields.ContainsKey(customField))
            {
                throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.DuplicatedCustomPatientField, customField));
            }
            _customFields.Add(customField, field);
        }

        public void AddCustomField(CustomResponseField id, string label, string value)
        {
            // A duplicate id throws before the Add, leaving the dictionary unchanged.
            var field = new XCustomField(id, label) {Value = value};
            if (_customFields.ContainsKey(id))
            {
                throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.DuplicatedCustomPatientField, id));
            }
            _customFields.Add(id, field);
        }

        /// <summary>
        /// Replaces all state from the entity: custom fields and responders are cleared and
        /// rebuilt, so nothing parsed earlier survives. Only Field1 to Field3 are copied as custom
        /// fields.
        /// </summary>
        internal void Synchronize(IIncidentEntity incidentEntity)
        {
            if (incidentEntity == null)
            {
                throw new ArgumentNullException("incidentEntity");
            }
            Address.Synchronize(incidentEntity.IncidentAddress);
            GeographicCode = incidentEntity.IncidentGeographicCode;
            _customFields.Clear();
            SyncCustomField(incidentEntity, CustomResponseField.Field1);
            SyncCustomField(incidentEntity, CustomResponseField.Field2);
            SyncCustomField(incidentEntity, CustomResponseField.Field3);
            IncidentId = incidentEntity.UserEnteredIncidentId;
            IncidentType = incidentEntity.IncidentType;
            LocationName = incidentEntity.IncidentLocationName;
            LocationType = incidentEntity.IncidentLocationType;

            _responders.Clear();
            foreach (IResponderEntity responder in incidentEntity.Responders)
            {
                XResponder xResponder = new XResponder(responder);
                _responders.Add(xResponder);
            }
        }

        private void SyncCustomField(IIncidentEntity incidentEntity, CustomResponseField fieldId)
        {
            ICustomFieldValue customField = incidentEntity.GetCustomField(fieldId);
            // Null or empty values are skipped, so after Synchronize the dictionary holds only
            // fields with content, and no DynaField is written for the skipped ones.
            if (!string.IsNullOrEmpty(customField.Value))
            {
                AddCustomField(fieldId, customField.FieldDefinition.Label, customField.Value);
            }
        }

        /// <summary>
        /// Maps a zero-based index of 0 to 3 onto Responder1 to Responder4. Any other index gives
        /// Unspecified, which the parsing constructor treats as the limit.
        /// </summary>
        private static ResponderNumber GetResponderNumber(int index)
        {
            switch (index)
            {
                case 0:
                    return ResponderNumber.Responder1;
                case 1:
                    return ResponderNumber.Responder2;
                case 2:
                    return ResponderNumber.Responder3;
                case 3:
                    return ResponderNumber.Responder4;
            }
            return ResponderNumber.Unspecified;
        }
    }
}
