/*
 * Models the PatientAge element, whose text is a whole-number age or nothing and whose Units
 * attribute is kept in an XAgeUnits entity. Reading parses both parts and throws CaseXmlException
 * on bad input. ToXmlElement writes the age as element content with the units attribute, and
 * Synchronize overwrites both from a patient entity's effective age.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess {

    /// <summary>
    /// Element in Incident.
    /// </summary>
    [DebuggerDisplay("XPatientAge")]
    internal class XPatientAge : XElementEntity {

        internal const string XmlElementName = "PatientAge";

        private const string UnitsAttributeName = "Units";
        
        /// <summary>
        /// Owns the Units attribute; the Units property reads and writes through to it rather than
        /// keeping its own copy.
        /// </summary>
        private readonly XAgeUnits _units;
        
        // ===========================================================================================================================
        #region Constructors

        public XPatientAge() : base("PatientAge") {
            _units = new XAgeUnits(UnitsAttributeName);
        }

        public XPatientAge(XElement element) : base(element) {

            // Note: read 'Units' before 'Age' in case an exception is thrown for mandatory/unknown units.
            _units = new XAgeUnits(XmlHelper.GetRequiredAttribute(element, UnitsAttributeName));
            // Empty element text means the age is unknown, and it is stored as a null value rather
            // than treated as a parse failure.
            if (string.IsNullOrEmpty(element.Value)) {
                Value = new ComNullableInt(null);
            } else {
                int age;
                // NumberStyles.None admits digits only: "42" parses, while " 42", "+42", "-1" or
                // "4.5" throw CaseXmlException.
                if (!int.TryParse(element.Value, NumberStyles.None, CultureInfo.InvariantCulture, out age)) {
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidXmlAgeValue
                      , element.Value));
                }
                Value = new ComNullableInt(age);
            }
        }

        #endregion
        // ===========================================================================================================================

        #region Public: XPatientAge members

        public ComNullableInt Value { get; private set; }

        public AgeUnits Units  {
            get { return _units.Value; }
            private set { _units.Value = value; }
        }

        // --- Overrides of XElementEntity ---

        public override bool IsEmpty {
            // Empty only when there is no age and the units are Unspecified; an age without units,
            // or units without an age, still counts as set.
            get { return (!Value.HasValue && _units.IsEmpty); }
        }

        public override XElement ToXmlElement() {
            XElement element = new XElement(ElementName, Value);
            element.Add(_units.ToXmlAttribute());
            return element;
        }

        #endregion
        // ========================================================================================================= Public PatientAge ==
        #region Internal: XPatientAge members

        internal void Synchronize(IPatientEntity patientEntity) {
            if (patientEntity == null) throw new ArgumentNullException("patientEntity");
            var patientAge = patientEntity.EffectiveAge;
            Value = patientAge.AgeValue;
            Units = patientAge.Units;
        }

        #endregion
    }
}
