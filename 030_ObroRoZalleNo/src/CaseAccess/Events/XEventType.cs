/*
 * Reads and writes an event type held in an XML attribute, converting between attribute text and
 * EventType through XmlEventHelper. An instance comes from either an attribute name plus a value
 * or a parsed attribute, and ToXmlAttribute writes Value back under the same attribute name.
 */
using System.Diagnostics;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events {
    
    // ########################################################## XEventType ######################################################
    
    /// <summary>
    /// Handles reading/writing values of type <see cref="Interop.LifenetInterfaceDefs.EventType"/> to/from an XML element.
    /// </summary>
    [DebuggerDisplay("XEventType: AttributeName+{AttributeName}, Value+{Value}")]
    internal class XEventType : XAttributeEntity {

        // ===========================================================================================================================
        #region Constructors
        
        public XEventType(XName attributeName, EventType type) : base(attributeName) {
            Value = type;
        }

        /// <summary>
        /// Constructs an instance from an XML attribute.
        /// </summary>
        /// <exception cref="CaseXmlException">If an unknown event type string is encountered.</exception>
        public XEventType(XAttribute attribute) : base(attribute) {
            // The whole attribute text goes to XmlEventHelper with no trimming or fallback here,
            // so that conversion alone decides which strings are accepted.
            Value = XmlEventHelper.ToDataModelEventType(attribute.Value);
        }
        
        #endregion
        // ===========================================================================================================================
        
        #region Public: XEventType members

        public EventType Value { get; set; }

        public override bool IsEmpty {
            // Empty is tested on the raw integer form: only a value whose cast to int is 65535
            // counts as empty, and every other value, named or not, counts as set.
            get { return (int) Value == 65535; }
        }

        public override XAttribute ToXmlAttribute() {
            return new XAttribute(AttributeName, XmlEventHelper.ToXmlString(Value));
        }

        #endregion
    }
}
