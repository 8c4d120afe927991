/*
 * Wraps a CPR metronome airway value stored as the text of an XML element, converting it through
 * XmlHelper in both directions. An instance is built either from a name plus a value or from an
 * existing element, and ToXmlElement writes the current Airway back under the same element name.
 */
using System.Diagnostics;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess.Events {
    
    [DebuggerDisplay("XCprAirway: ElementName+{ElementName}, Value+{Airway}")]
    internal class XCprAirway : XElementEntity {

        // ===========================================================================================================================
        #region Constructors

        public XCprAirway(XName elementName, CPRMetronomeAirway airway = CPRMetronomeAirway.Unknown)
            : base(elementName) {
            // Unknown is only a default value, not an empty marker: IsEmpty stays false, so even
            // an untouched instance still produces an element.
            Airway = airway;
        }

        /// <summary>
        /// Constructs an instance from an XML attribute.
        /// </summary>
        /// <exception cref="CaseXmlException">If an unknown event type string is encountered.</exception>
        public XCprAirway(XElement element)
            : base(element) {
            Airway = XmlHelper.ToDataModelCPRAirway(element.Value);
        }

        #endregion

        // ===========================================================================================================================

        #region Public: XCprAirway members

        /// <summary>
        /// Note, never null.
        /// </summary>
        public CPRMetronomeAirway Airway { get; set; }

        public override bool IsEmpty {
            get { return false; }
        }

        /// <summary>
        /// The element text is XmlHelper's string form of Airway, the counterpart of the conversion
        /// the reading constructor uses.
        /// </summary>
        public override XElement ToXmlElement() {
            return new XElement(ElementName, XmlHelper.ToXmlString(Airway));
        }

        #endregion
    }
}
