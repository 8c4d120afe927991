/*
 * Wraps a DateTime stored as an XML attribute in a compact yyyyMMdd text form, parsing it on read
 * and formatting it on write; the default DateTime counts as empty.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XDateTimeAttributeEntity : XAttributeEntity
    {
        #region Data Members

        /// <summary>
        /// Formats accepted when parsing, tried in turn. Only the first is used for output, so
        /// writing always gives five fractional digits: 12:34:56.7 becomes 12:34:56.70000.
        /// </summary>
        private static readonly string[] DateTimeFormats = new[]
        {
            "yyyyMMdd HH:mm:ss.fffff",
            "yyyyMMdd HH:mm:ss.f",
            "yyyyMMdd HH:mm:ss"
        };

        #endregion

        #region Constructors

        public XDateTimeAttributeEntity(XName attributeName, DateTime value = new DateTime())
            : base(attributeName)
        {
            Value = value;
        }

        public XDateTimeAttributeEntity(XAttribute attribute)
            : base(attribute)
        {
            // Parses the attribute text at once, so a malformed timestamp makes construction fail
            // with CaseXmlException.
            Value = ParseDateTime(attribute.Value);
        }

        #endregion

        #region Properties

        public DateTime Value { get; set; }

        public override bool IsEmpty
        {
            get { return Value == new DateTime(); }
        }

        #endregion

        #region Operations
        public override XAttribute ToXmlAttribute()
        {
            return new XAttribute(AttributeName, Value.ToString(DateTimeFormats[0], CultureInfo.InvariantCulture));
        }

        #endregion

        #region Service routines

        private static DateTime ParseDateTime(string timeStamp)
        {
            DateTime result;
            // Exact matching with the invariant culture and no styles. Leading or trailing spaces,
            // or a fractional part of two to four digits, match none of the formats and raise the
            // exception with the raw text.
            if (!DateTime.TryParseExact(timeStamp, DateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                throw new CaseXmlException(
                    string.Format(CultureInfo.InvariantCulture,
                        NonLocalizableStrings.InvalidXmlTimestampFormat,
                        timeStamp));
            }
            return result;
        }

        #endregion
    }
}
