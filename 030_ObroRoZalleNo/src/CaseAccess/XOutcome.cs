namespace ObroRo.ZalleNo.CaseAccess
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using CSS.ToolBox.Collections;
    using Abstract;
    using CodeStatDataModel.Entities.Abstract;
    using CodeStatDataModel.Entities.Enumerations;
    using Exceptions;
    using Resources;

    /// <summary>
    /// Encapsulates the information contained in the XML Outcome element
    /// of a PC-CODE Plus case file.
    /// </summary>
    internal class XOutcome : XElementEntity
    {
        internal const string XmlElementName = "Outcome";

        private const string SurvivalStatusAttribute = "SurvivalStatus";
        private const string DischargeCPCElement = "DischargeCPC";
        private const string DischargeOPCElement = "DischargeOPC";
        private const string SurvivedToAdmissionElement = "SurvivedToAdmission";
        private const string SurvivedToDischargeElement = "SurvivedToDischarge";
        private const string SurvivedToEDElement = "SurvivedToED";
        private const string SurvivedToOneYearElement = "SurvivedToOneYear";
        private const string DynaFieldElement = "DynaField";

        private readonly Dictionary<CustomOutcomeField, XCustomField> _customFields =
                new Dictionary<CustomOutcomeField, XCustomField>();

        public XOutcome(XCase parentCase)
            : base(XmlElementName)
        {
            if (parentCase == null)
            {
                throw new ArgumentNullException("parentCase");
            }

            ParentCase = parentCase;
        }

        public XOutcome(XElement element, XCase parentCase)
            : base(element)
        {
            if (parentCase == null)
            {
                throw new ArgumentNullException("parentCase");
            }

            ParentCase = parentCase;

            // parse the discharge CPC and OPC
            XIntElementEntity dischargeCPC = XmlHelper.IntegerElement(element, DischargeCPCElement);
            if (dischargeCPC != null)
            {
                // A missing element leaves the category at the enum default. ToXmlElement writes a
                // category only when it is not Undetermined.
                CPCAtDischarge = XmlHelper.ToOutcomePerformanceCategory(dischargeCPC.Value);
            }

            XIntElementEntity dischargeOPC = XmlHelper.IntegerElement(element, DischargeOPCElement);
            if (dischargeOPC != null)
            {
                OPCAtDischarge = XmlHelper.ToOutcomePerformanceCategory(dischargeOPC.Value);
            }

            // get all user-defined dyna fields
            foreach (XElement dynaFieldElement in element.Elements(DynaFieldElement))
            {
                AddCustomField(new XCustomField(dynaFieldElement));
            }

            // parse the survival statuses
            ParseSurvivalStatuses(element);
        }

        /// <summary>
        /// Gets the parent case.
        /// </summary>
        /// <value>The parent case.</value>
        internal XCase ParentCase
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a dictionary containing the custom fields of the outcome.
        /// </summary>
        /// <value>The custom fields.</value>
        public IDictionary<CustomOutcomeField, XCustomField> CustomFields
        {
            get
            {
                // Additions go through AddCustomField, so the duplicate-id check always applies.
                return _customFields.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets or sets the CPC at discharge.
        /// </summary>
        /// <value>The CPC at discharge.</value>
        public OutcomePerformanceCategory CPCAtDischarge
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OPC at discharge.
        /// </summary>
        /// <value>The OPC at discharge.</value>
        public OutcomePerformanceCategory OPCAtDischarge
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the survival status.
        /// </summary>
        /// <value>The survival status.</value>
        private XSurvivalStatus SurvivalStatus
        {
            get
            {
                // The checks run from the latest milestone back to the earliest, and the first
                // match wins, so their order sets precedence. For example, SurvivedToOneYear Yes
                // yields AliveAt1YrOfHospDisch whatever the other three hold, and admission Yes
                // with discharge Undetermined yields AliveAtHosp.
                if (SurvivedToOneYear == OutcomeSurvivedToOneYear.Yes)
                {
                    return XSurvivalStatus.AliveAt1YrOfHospDisch;
                }

                // Death within a year is reported only when discharge is Yes. One year No with
                // discharge Undetermined falls through to the admission checks below.
                if (SurvivedToOneYear == OutcomeSurvivedToOneYear.No && SurvivedToDischarge == OutcomeSurvivedToDischarge.Yes)
                {
                    return XSurvivalStatus.DiedIn1YrOfHospDisch;
                }

                if (SurvivedToDischarge == OutcomeSurvivedToDischarge.Yes)
                {
                    return XSurvivalStatus.AliveAtHospDisch;
                }

                if (SurvivedToAdmission == OutcomeSurvivedToAdmission.Yes && SurvivedToDischarge == OutcomeSurvivedToDischarge.No)
                {
                    return XSurvivalStatus.DiedInHosp;
                }

                if (SurvivedToAdmission == OutcomeSurvivedToAdmission.Yes)
                {
                    return XSurvivalStatus.AliveAtHosp;
                }

                if (SurvivedToAdmission == OutcomeSurvivedToAdmission.No && SurvivedToED == OutcomeSurvivedToED.Yes)
                {
                    return XSurvivalStatus.DiedInED;
                }

                if (SurvivedToED == OutcomeSurvivedToED.Yes)
                {
                    return XSurvivalStatus.AliveAtED;
                }

                // Both milestones must be an explicit No. Undetermined on either side never counts
                // as a death in the field; for example, ED No with admission Undetermined ends at
                // None.
                if (SurvivedToAdmission == OutcomeSurvivedToAdmission.No && SurvivedToED == OutcomeSurvivedToED.No)
                {
                    return XSurvivalStatus.DiedInField;
                }

                // This is reached when ED is NoResponse and no earlier rule matched. It pairs with
                // the AliveNoTransport branch in ParseSurvivalStatuses, which sets ED to
                // NoResponse and admission to No.
                if (SurvivedToED == OutcomeSurvivedToED.NotTransported)
                {
                    return XSurvivalStatus.AliveNoTransport;
                }

                return XSurvivalStatus.None;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the patient survived to admission.
        /// </summary>
        /// <value>A value indicating whether the patient survived to admission.</value>
        public OutcomeSurvivedToAdmission SurvivedToAdmission
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the patient survived to discharge.
        /// </summary>
        /// <value>A value indicating whether the patient survived to discharge.</value>
        public OutcomeSurvivedToDischarge SurvivedToDischarge
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the patient survived to arrival at the emergency department.
        /// </summary>
        /// <value>A value indicating whether the patient survived to arrival at the emergency department.</value>
        public OutcomeSurvivedToED SurvivedToED
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the patient survived to one year.
        /// </summary>
        /// <value>A value indicating whether the patient survived to one year.</value>
        public OutcomeSurvivedToOneYear SurvivedToOneYear
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this entity instance does not contain any data
        /// that must be saved to an XML document.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // With no custom fields, All returns true, so only the six outcome values decide.
                bool allFieldsEmpty = _customFields.All(f => f.Value.IsEmpty);
                bool outcomesEmpty = CPCAtDischarge == OutcomePerformanceCategory.Unspecified
                                     && OPCAtDischarge == OutcomePerformanceCategory.Unspecified
                                     && SurvivedToAdmission == OutcomeSurvivedToAdmission.Unspecified
                                     && SurvivedToDischarge == OutcomeSurvivedToDischarge.Unspecified
                                     && SurvivedToED == OutcomeSurvivedToED.Unspecified
                                     && SurvivedToOneYear == OutcomeSurvivedToOneYear.Unspecified;

                return allFieldsEmpty && outcomesEmpty;
            }
        }

        /// <summary>
        /// Converts this instance to an XML element.
        /// </summary>
        public override XElement ToXmlElement()
        {
            // Output order is the discharge categories, then the non-empty custom fields, then the
            // four milestone elements, then the derived legacy attribute.
            var element = new XElement(XmlElementName);

            // discharge CPC and OPC
            if (CPCAtDischarge != OutcomePerformanceCategory.Unspecified)
            {
                element.Add(new XElement(DischargeCPCElement, XmlHelper.ToXmlInt(CPCAtDischarge)));
            }

            if (OPCAtDischarge != OutcomePerformanceCategory.Unspecified)
            {
                element.Add(new XElement(DischargeOPCElement, XmlHelper.ToXmlInt(OPCAtDischarge)));
            }

            // add non-empty dyna fields
            foreach (KeyValuePair<CustomOutcomeField, XCustomField> field in _customFields.Where(field => !field.Value.IsEmpty))
            {
                element.Add(field.Value.ToXmlElement());
            }

            // survived
            element.Add(new XElement(SurvivedToAdmissionElement, XmlHelper.ToXmlInt(SurvivedToAdmission)));
            // All four milestones are written unconditionally, Undetermined included. A file saved
            // here always has all four and is read back through the element path rather than
            // through the legacy attribute.
            element.Add(new XElement(SurvivedToDischargeElement, XmlHelper.ToXmlInt(SurvivedToDischarge)));
            element.Add(new XElement(SurvivedToEDElement, XmlHelper.ToXmlInt(SurvivedToED)));
            element.Add(new XElement(SurvivedToOneYearElement, XmlHelper.ToXmlInt(SurvivedToOneYear)));

            // The legacy attribute is derived from the four milestones and written beside them. On
            // reload it is parsed but the elements win, and None leaves the attribute out.
            XSurvivalStatus survivalStatus = SurvivalStatus;
            if (survivalStatus != XSurvivalStatus.None)
            {
                element.Add(new XAttribute(SurvivalStatusAttribute, survivalStatus.ToString()));
            }

            return element;
        }

        /// <summary>
        /// Replaces the data in this instance with data taken from an <see cref="IOutcomeEntity"/> instance.
        /// </summary>
        internal void Synchronize(IOutcomeEntity outcomeEntity)
        {
            if (outcomeEntity == null)
            {
                throw new ArgumentNullException("outcomeEntity");
            }

            // sync CPC and OPC at discharge
            CPCAtDischarge = outcomeEntity.CPCAtDischarge;
            OPCAtDischarge = outcomeEntity.OPCAtDischarge;

            // The list is cleared first because AddCustomField throws on an id already present.
            // Without this, a second Synchronize on the same instance would fail on the first
            // non-empty field.
            _customFields.Clear();

            // sync custom fields
            SyncCustomField(outcomeEntity, CustomOutcomeField.Field1);
            // Only these three custom field ids are copied from the entity.
            SyncCustomField(outcomeEntity, CustomOutcomeField.Field2);
            SyncCustomField(outcomeEntity, CustomOutcomeField.Field3);

            // sync survived
            SurvivedToAdmission = outcomeEntity.SurvivedToAdmission;
            SurvivedToDischarge = outcomeEntity.SurvivedToDischarge;
            SurvivedToED = outcomeEntity.SurvivedToED;
            SurvivedToOneYear = outcomeEntity.SurvivedToOneYear;
        }

        /// <summary>
        /// Adds an <see cref="XCustomField"/> to the list of custom fields.
        /// </summary>
        /// <param name="field">The field.</param>
        private void AddCustomField(XCustomField field)
        {
            var fieldId = XmlHelper.ToCustomOutcomeField(field.Name);
            // Ids must be unique. A file with two DynaField elements that map to one id makes the
            // constructor throw CaseXmlException.
            if (_customFields.ContainsKey(fieldId))
            {
                throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.DuplicatedCustomPatientField, fieldId));
            }

            _customFields.Add(fieldId, field);
        }

        /// <summary>
        /// Adds a custom field.
        /// </summary>
        public void AddCustomField(CustomOutcomeField id, string label, string value)
        {
            var field = new XCustomField(id, label);
            field.Value = value;

            AddCustomField(field);
        }

        /// <summary>
        /// Synchronizes the custom field.
        /// </summary>
        private void SyncCustomField(IOutcomeEntity outcomeEntity, CustomOutcomeField fieldId)
        {
            ICustomFieldValue field = outcomeEntity.GetCustomField(fieldId);
            // Empty or null values are skipped, so that field is absent from CustomFields and from
            // the written XML.
            if (!string.IsNullOrEmpty(field.Value))
            {
                AddCustomField(fieldId, field.FieldDefinition.Label, field.Value);
            }
        }

        /// <summary>
        /// Parses the survival statuses from an XML element.
        /// </summary>
        /// <remarks>
        /// This method will priorize the "new" XML elements in the event that they are present.
        /// If not, then it will assume this is a case of an older version and will read from
        /// the (now deprecated) SurvivalStatus attribute.
        /// </remarks>
        private void ParseSurvivalStatuses(XElement element)
        {
            XSurvivalStatus survivalStatus = XSurvivalStatus.None;
            XAttribute survivalStatusAttribute = element.Attribute(SurvivalStatusAttribute);

            // The legacy attribute is parsed even when the four newer elements are present and
            // take precedence, so an unparsable value here still stops the load with
            // CaseXmlException.
            if ((survivalStatusAttribute != null) && (!string.IsNullOrEmpty(survivalStatusAttribute.Value)))
            {
                try
                {
                    // ToXmlElement writes the status with ToString, so the name read here must
                    // match an XSurvivalStatus member as written. An unknown name throws and is
                    // rethrown as CaseXmlException.
                    survivalStatus = (XSurvivalStatus)Enum.Parse(typeof(XSurvivalStatus), survivalStatusAttribute.Value);
                }
                catch (Exception ex)
                {
                    throw new CaseXmlException(
                        string.Format(
                            CultureInfo.InvariantCulture, 
                            NonLocalizableStrings.InvalidXmlSurvivalStatus, 
                            survivalStatusAttribute.Value), 
                        ex);
                }
            }

            XIntElementEntity survivedToAdmission = XmlHelper.IntegerElement(element, SurvivedToAdmissionElement);
            XIntElementEntity survivedToDischarge = XmlHelper.IntegerElement(element, SurvivedToDischargeElement);
            XIntElementEntity survivedToED = XmlHelper.IntegerElement(element, SurvivedToEDElement);
            XIntElementEntity survivedToOneYear = XmlHelper.IntegerElement(element, SurvivedToOneYearElement);

            // The newer elements are used only when all four are present. If any one is missing,
            // all four values come from the legacy attribute instead, and a missing or empty
            // attribute leaves them all Undetermined through the default branch.
            if (survivedToAdmission != null && survivedToDischarge != null && survivedToED != null && survivedToOneYear != null)
            {
                SurvivedToAdmission = XmlHelper.ToOutcomeSurvivedToAdmission(survivedToAdmission.Value);
                SurvivedToDischarge = XmlHelper.ToOutcomeSurvivedToDischarge(survivedToDischarge.Value);
                SurvivedToED = XmlHelper.ToOutcomeSurvivedToED(survivedToED.Value);
                SurvivedToOneYear = XmlHelper.ToOutcomeSurvivedToOneYear(survivedToOneYear.Value);
            }
            else
            {
                // Each legacy status sets all four milestones, and later ones are Undetermined
                // rather than No. SurvivalStatus therefore maps every result back to the same
                // status, so a legacy value keeps its meaning across a save and reload.
                switch (survivalStatus)
                {
                    case XSurvivalStatus.DiedInField:
                        SurvivedToED = OutcomeSurvivedToED.No;
                        SurvivedToAdmission = OutcomeSurvivedToAdmission.No;
                        SurvivedToDischarge = OutcomeSurvivedToDischarge.Unspecified;
                        SurvivedToOneYear = OutcomeSurvivedToOneYear.Unspecified;
                        break;

                    case XSurvivalStatus.DiedInED:
                        SurvivedToED = OutcomeSurvivedToED.Yes;
                        SurvivedToAdmission = OutcomeSurvivedToAdmission.No;
                        SurvivedToDischarge = OutcomeSurvivedToDischarge.Unspecified;
                        SurvivedToOneYear = OutcomeSurvivedToOneYear.Unspecified;
                        break;

                    case XSurvivalStatus.DiedInHosp:
                        SurvivedToED = OutcomeSurvivedToED.Yes;
                        SurvivedToAdmission = OutcomeSurvivedToAdmission.Yes;
                        SurvivedToDischarge = OutcomeSurvivedToDischarge.No;
                        SurvivedToOneYear = OutcomeSurvivedToOneYear.Unspecified;
                        break;

                    case XSurvivalStatus.DiedIn1YrOfHospDisch:
                        SurvivedToED = OutcomeSurvivedToED.Yes;
                        SurvivedToAdmission = OutcomeSurvivedToAdmission.Yes;
                        SurvivedToDischarge = OutcomeSurvivedToDischarge.Yes;
                        SurvivedToOneYear = OutcomeSurvivedToOneYear.No;
                        break;

                    case XSurvivalStatus.AliveNoTransport:
                        SurvivedToED = OutcomeSurvivedToED.NotTransported;
                        SurvivedToAdmission = OutcomeSurvivedToAdmission.No;
                        SurvivedToDischarge = OutcomeSurvivedToDischarge.Unspecified;
                        SurvivedToOneYear = OutcomeSurvivedToOneYear.Unspecified;
                        break;

                    case XSurvivalStatus.AliveAtED:
                        SurvivedToED = OutcomeSurvivedToED.Yes;
                        SurvivedToAdmission = OutcomeSurvivedToAdmission.Unspecified;
                        SurvivedToDischarge = OutcomeSurvivedToDischarge.Unspecified;
                        SurvivedToOneYear = OutcomeSurvivedToOneYear.Unspecified;
                        break;

                    case XSurvivalStatus.AliveAtHosp:
                        SurvivedToED = OutcomeSurvivedToED.Yes;
                        SurvivedToAdmission = OutcomeSurvivedToAdmission.Yes;
                        SurvivedToDischarge = OutcomeSurvivedToDischarge.Unspecified;
                        SurvivedToOneYear = OutcomeSurvivedToOneYear.Unspecified;
                        break;

                    case XSurvivalStatus.AliveAtHospDisch:
                        SurvivedToED = OutcomeSurvivedToED.Yes;
                        SurvivedToAdmission = OutcomeSurvivedToAdmission.Yes;
                        SurvivedToDischarge = OutcomeSurvivedToDischarge.Yes;
                        SurvivedToOneYear = OutcomeSurvivedToOneYear.Unspecified;
                        break;

                    case XSurvivalStatus.AliveAt1YrOfHospDisch:
                        SurvivedToED = OutcomeSurvivedToED.Yes;
                        SurvivedToAdmission = OutcomeSurvivedToAdmission.Yes;
                        SurvivedToDischarge = OutcomeSurvivedToDischarge.Yes;
                        SurvivedToOneYear = OutcomeSurvivedToOneYear.Yes;
                        break;

                    default:
                        SurvivedToED = OutcomeSurvivedToED.Unspecified;
                        SurvivedToAdmission = OutcomeSurvivedToAdmission.Unspecified;
                        SurvivedToDischarge = OutcomeSurvivedToDischarge.Unspecified;
                        SurvivedToOneYear = OutcomeSurvivedToOneYear.Unspecified;
                        break;
                }
            }
        }
    }
}
