/*
 * Maps the Units attribute of an age to and from AgeUnits, where Unspecified means no units were
 * given and makes the attribute empty. Reading accepts exactly five unit names plus Unspecified.
 * Writing relies on XAttribute turning the enum into its name, so the written text matches the
 * names the reading constructor expects.
 */
using System.Diagnostics;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess {

    [DebuggerDisplay("XAgeUnits: AttributeName+{AttributeName}")]
    internal class XAgeUnits : XAttributeEntity {
        
        // ===========================================================================================================================
        #region Constructors

        public XAgeUnits(XName attributeName) : base(attributeName) {
            // A new attribute starts as Unspecified, so it reports itself empty until a unit is
            // assigned.
            Value = AgeUnits.Unspecified;
        }

        public XAgeUnits(XAttribute attribute) : base (attribute) {
            // Matching is exact and case-sensitive: "Years" maps to AgeUnits.Years, while "years",
            // " Years" or an empty string fall to the default branch and throw CaseXmlException
            // quoting the text.
            switch (attribute.Value) {
                case "Unspecified":
                    Value = AgeUnits.Unspecified;
                    break;
                case "Years":
                    Value = AgeUnits.Years;
                    break;
                case "Months":
                    Value = AgeUnits.Months;
                    break;
                case "Weeks":
                    Value = AgeUnits.Weeks;
                    break;
                case "Days":
                    Value = AgeUnits.Days;
                    break;
                case "Hours":
                    Value = AgeUnits.Hours;
                    break;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidXmlAgeUnits
                      , attribute.Value));
            }
        }

        #endregion
        // ===========================================================================================================================
        
        #region Public: XAgeUnits members

        public AgeUnits Value { get; set; }

        public override bool IsEmpty {
            get { return Value == AgeUnits.Unspecified; }
        }

        public override XAttribute ToXmlAttribute() {
            return new XAttribute(AttributeName, Value);
        }

        #endregion
    }
}
