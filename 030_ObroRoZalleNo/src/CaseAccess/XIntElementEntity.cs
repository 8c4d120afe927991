namespace ObroRo.ZalleNo.CaseAccess {
    #region Using

    using System;
    using System.Globalization;
    using System.Xml.Linq;
    using ObroRo.ZalleNo.CaseAccess.Abstract;
    using ObroRo.ZalleNo.Exceptions;
    using ObroRo.ZalleNo.Resources;

    #endregion

    /// <summary>
    /// Represents simple type element entity with signed 32 bit integer value
    /// </summary>
    internal class XIntElementEntity : XElementEntity {
        /// <summary>
        /// Initializes a new instance of the <see cref="XIntElementEntity"/> class
        /// </summary>
        /// <param name="elementName">Name of the element which will be used during serialization</param>
        public XIntElementEntity(XName elementName) : base(elementName) {
            // Zero doubles as the "no value" marker, so a new entity starts out empty.
            Value = 0;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="XIntElementEntity"/> class
        /// </summary>
        /// <param name="element">The XElement that contains initial data for the new entity</param>
        public XIntElementEntity(XElement element) : base(element) {
            Int32 intValue;

            // NumberStyles.Integer accepts only surrounding whitespace and a leading sign.
            // Decimals, thousands separators and values outside Int32 range, such as "2147483648",
            // fail and throw.
            if (!Int32.TryParse(element.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue)) {
                throw new CaseXmlException(
                    string.Format(CultureInfo.CurrentUICulture,
                                  NonLocalizableStrings.InvalidXmlNumberFormat, element.Value));
            }
            Value = intValue;
        }
        /// <summary>
        /// Gets or sets current integer value
        /// </summary>
        public Int32 Value { get; set; }
        /// <summary>
        /// Gets value indicating whether element contains meaningful value or not
        /// </summary>
        public override bool IsEmpty {
            // A 0 read from XML cannot be told apart from a value that was never set.
            get { return Value == 0; }
        }
        /// <summary>
        /// Creates XElement which can be used for serialization
        /// </summary>
        /// <returns>Valid XML element which represent current object</returns>
        public override XElement ToXmlElement() {
            return new XElement(ElementName, Value);
        }
    }
}
