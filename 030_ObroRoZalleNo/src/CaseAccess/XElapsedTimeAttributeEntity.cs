/*
 * Reads and writes an elapsed time as an attribute in hours:minutes:seconds form. A missing value
 * makes IsEmpty true and is written as an empty string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
	internal class XElapsedTimeAttributeEntity : XAttributeEntity
	{
		private const string TimeSpanFormat = "hh\\:mm\\:ss"; // results in "00:00:00"

		public XElapsedTimeAttributeEntity(XName attributeName)
			: base(attributeName)
		{
			Value = null;
		}

		public XElapsedTimeAttributeEntity(XAttribute attribute)
			: base(attribute)
		{
			TimeSpan timeSpan;
			// Parsing is exact and culture-invariant: "12:34:56" gives 12 h 34 min 56 s, and text
			// in any other shape throws CaseXmlException.
			if (!TimeSpan.TryParseExact(attribute.Value, TimeSpanFormat, CultureInfo.InvariantCulture, out timeSpan))
			{
				throw new CaseXmlException(
					string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidElapsedTimeFormat, attribute.Value));
			}

			Value = timeSpan;
		}

		public TimeSpan? Value { get; set; }

		public override bool IsEmpty { get { return !Value.HasValue; } }

		public override XAttribute ToXmlAttribute()
		{
			// Round to the nearest whole second before formatting.
			var roundedTimeSpan = Value.HasValue
									  ? Value.Value + TimeSpan.FromSeconds(0.5)
									  : (TimeSpan?) null;

			string timeSpanString = roundedTimeSpan.HasValue
										? roundedTimeSpan.Value.ToString(TimeSpanFormat, CultureInfo.InvariantCulture)
										: string.Empty;

			return new XAttribute(AttributeName, timeSpanString);
		}
	}
}
