using System.Diagnostics;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess.Events {
    
    [DebuggerDisplay("XCprAge: ElementName+{ElementName}, Value+{Age}")]
    internal class XCprAge : XElementEntity {

        // ===========================================================================================================================
        #region Constructors

        public XCprAge(XName elementName, CPRMetronomeAge age = CPRMetronomeAge.Adult) : base (elementName) {
            // Adult is the default, and it is not treated as empty.
            Age = age;
        }

        /// <summary>
        /// Constructs an instance from an XML attribute.
        /// </summary>
        /// <exception cref="CaseXmlException">If an unknown event type string is encountered.</exception>
        public XCprAge(XElement element) : base(element) {
            // Reads the element's full text content, including text in any child elements.
            Age = XmlHelper.ToDataModelCPRAge(element.Value);
        }
        
        #endregion
        // ===========================================================================================================================
        
        #region Public: XCprAge members

        /// <summary>
        /// Note, never null.
        /// </summary>
        public CPRMetronomeAge Age { get; set; }

        public override bool IsEmpty {
            // Never empty, so the element is always written, even when Age is Unknown.
            get { return false; }
        }

        public override XElement ToXmlElement() {
            // Must produce text that ToDataModelCPRAge reads back.
            return new XElement(ElementName, XmlHelper.ToXmlString(Age));
        }

        #endregion
    }
}
