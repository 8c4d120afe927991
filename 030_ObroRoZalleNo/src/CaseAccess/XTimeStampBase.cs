/*
 * Shared base for XML timestamp elements. It owns a nested integer Bias child element and parses
 * date-time text for derived classes. When built from XML, it reuses an existing Bias child or
 * creates an empty one, so _bias is never null. ParseValue tries full date formats first and then
 * time-only formats. A time-only match means no date and yields null, as do empty text and any
 * value TimeHelper.IsCSEmpty flags. Derived classes use the protected element names, format lists
 * and bias helpers to read and write their own content.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
    [SuppressMessage("Microsoft.Interoperability", "CA1409:ComVisibleTypesShouldBeCreatable")]
    internal abstract class XTimeStampBase : XElementEntity
    {
        #region Data

        /// <summary>
        /// TryParseExact tries these with five, three and zero fractional second digits. The text
        /// must match one of them exactly, including the space between date and time.
        /// </summary>
        private static readonly string[] DateTimeVariousFormats = {"yyyyMMdd HH:mm:ss.fffff",
                                                                   "yyyyMMdd HH:mm:ss.fff",
                                                                   "yyyyMMdd HH:mm:ss" };
        /// <summary>
        /// The same time layouts without a date part. A match here means the timestamp carries no
        /// date.
        /// </summary>
        private static readonly string[] EmptyDateTimeVariousFormats = {"HH:mm:ss.fffff",
                                                                        "HH:mm:ss.fff",
                                                                        "HH:mm:ss" };

        private readonly XIntElementEntity _bias;

        #endregion

        protected XTimeStampBase(XName elementName)
            : base(elementName)
        {
            _bias = new XIntElementEntity(BiasElementName);
        }

        protected XTimeStampBase(XElement element)
            : base(element)
        {
            XElement biasElement = element.Element(BiasElementName);
            // A missing Bias child still gets an entity under the Bias name, so Bias can be read
            // and set either way.
            _bias = biasElement != null ? new XIntElementEntity(biasElement) : new XIntElementEntity(BiasElementName);
        }

        public int Bias
        {
            get { return _bias.Value; }
            set { _bias.Value = value; }
        }

        protected string DateTimeElementName
        {
            get { return "DT"; }
        }

        protected string BiasElementName
        {
            get { return "Bias"; }
        }

        protected static string[] DateTimeFormats
        {
            get { return DateTimeVariousFormats; }
        }

        protected static string[] EmptyDateTimeFormats
        {
            get { return EmptyDateTimeVariousFormats; }
        }

        protected bool IsBiasEmpty()
        {
            return _bias.IsEmpty;
        }

        protected XElement BiasToXmlElement()
        {
            return _bias.ToXmlElement();
        }

        protected static DateTime? ParseValue(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }

            DateTime dt;
            // With DateTimeStyles.None the result has an Unspecified Kind, and no time zone
            // conversion is applied.
            bool parsed = DateTime.TryParseExact(value, DateTimeFormats, CultureInfo.InvariantCulture,
                                                 DateTimeStyles.None,
                                                 out dt);
            if (!parsed)
            {
                parsed = DateTime.TryParseExact(value, EmptyDateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.None,
                                                  out dt);
                // A time-only value is accepted but reported as null.
                if (parsed)
                {
                    return null;
                }

                // Text that matches neither format list throws. This message is formatted with
                // CurrentUICulture, while the other errors use InvariantCulture.
                throw new CaseXmlException(String.Format(CultureInfo.CurrentUICulture, NonLocalizableStrings.InvalidXmlTimestampFormat, value));
            }

            return TimeHelper.IsCSEmpty(dt) ? (DateTime?)null : dt;
        }
    }
}
