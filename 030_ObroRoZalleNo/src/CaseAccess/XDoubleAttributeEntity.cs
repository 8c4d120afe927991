/*
 * Holds a double stored in an XML attribute. The reading constructor parses the attribute text
 * with the invariant culture, and ToXmlAttribute writes Value back under the same attribute name.
 * Zero serves as the empty marker, so an instance built without a value is empty.
 */
using System.Diagnostics;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess {
    // ###################################################### XDoubleAttributeEntity #####################################################
    
    /// <summary>
    /// Handles reading/writing double values attributes of an XML element.
    /// </summary>
    [DebuggerDisplay("XDoubleAttributeEntity: AttributeName+{AttributeName}")]
    internal class XDoubleAttributeEntity : XAttributeEntity {
        
        // ===========================================================================================================================
        #region Constructors

        public XDoubleAttributeEntity(XName attributeName, double value = 0) : base(attributeName) {
            Value = value;
        }

        /// <summary>
        /// Constructs an instance from an XML attribute.
        /// </summary>
        /// <exception cref="CaseXmlException">Invalid or missing attribute.</exception>
        public XDoubleAttributeEntity(XAttribute attribute) : base(attribute) {
            double value;
            // NumberStyles.Float with InvariantCulture takes an optional sign, a period as decimal
            // point, an exponent and surrounding white space: "1.5e3" gives 1500, while "1,5" or
            // "1,500" fails and throws CaseXmlException quoting the text.
            if (!double.TryParse(attribute.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
                throw new CaseXmlException(string.Format(CultureInfo.CurrentUICulture, NonLocalizableStrings.InvalidXmlNumberFormat
                  , attribute.Value));
            }
            Value = value;
        }
        
        #endregion
        // ===========================================================================================================================
        
        #region Public: XDoubleAttributeEntity members

        public double Value { get; set; }

        public override bool IsEmpty {
            // This is an exact comparison with zero, so a stored 0.0 cannot be told apart from an
            // unset value; -0.0 also compares equal to zero.
            get { return (Value == 0); }
        }

        public override XAttribute ToXmlAttribute() {
            return new XAttribute(AttributeName, Value);
        }

        #endregion
    }
}
