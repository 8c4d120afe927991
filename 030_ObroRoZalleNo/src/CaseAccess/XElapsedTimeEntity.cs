using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// Elapsed time stored as a real number that represents a number of days
    /// It is serialized into a string that represents that value in the format "h:m:s", from one day on "d.h:m:s"
    /// </summary>
    [SuppressMessage("Microsoft.Interoperability", "CA1409:ComVisibleTypesShouldBeCreatable")]
    internal class XElapsedTimeEntity : XElementEntity
    {
        private const string TimeSpanFormat = @"h\:m\:s";
        private const string DaysTimeSpanFormat = @"d\.h\:m\:s";

        #region ctor's

        public XElapsedTimeEntity(XName elementName)
            :base (elementName)
        {
            Value = 0;
        }

        public XElapsedTimeEntity(XElement element)
            : base(element)
        {
            TimeSpan ts;
            bool parsed = TimeSpan.TryParseExact(element.Value, new[] { TimeSpanFormat, DaysTimeSpanFormat }, CultureInfo.InvariantCulture, out ts);

            if (!parsed)
            {
                throw new CaseXmlException(String.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidElapsedTimeFormat, element.Value));
            }

            Value = ts.TotalDays;
        } 

        #endregion // ctor's

        public double Value { get; set; }

        public override bool IsEmpty
        {
            get { return Value == 0; }
        }

        /// <summary>
        /// Returns an XElememnt representing the xml equivalent of this ViewModel element.
        /// </summary>
        /// <returns>XElement with name of ElementName and value of Value</returns>
        public override XElement ToXmlElement()
        {
            TimeSpan ts = TimeSpan.FromDays(Value);
            return new XElement(ElementName, ts.ToString(ts.Days > 0 ? DaysTimeSpanFormat : TimeSpanFormat, CultureInfo.InvariantCulture));
        }
    }
}
