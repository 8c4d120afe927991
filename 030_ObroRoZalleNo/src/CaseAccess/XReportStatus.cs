/*
 * Holds a report status as an XML attribute. It defaults to Blank, parses the attribute by enum
 * name, and writes the enum name back. Any parse failure becomes a CaseXmlException with the
 * original exception kept as its inner exception. IsEmpty is always false.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
	internal class XReportStatus : XAttributeEntity
	{
		public XReportStatus(XName attributeName)
			: base(attributeName)
		{
			ReportStatus = ReportStatus.Blank;
		}

		public XReportStatus(XAttribute attribute)
			: base(attribute)
		{
			try
			{
				// Enum.Parse without the ignoreCase flag is case-sensitive and also accepts
				// numeric text, so a name in the wrong case throws, while a number parses even if
				// it is not a defined member.
				ReportStatus = (ReportStatus)Enum.Parse(typeof(ReportStatus), attribute.Value);
			}
			catch (Exception e)
			{
				throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture,
															NonLocalizableStrings.InvalidXmlReportStatus,
															attribute.Value),
											e);
			}
		}

		public ReportStatus ReportStatus { get; set; }

		public override bool IsEmpty { get { return false; } }

		public override XAttribute ToXmlAttribute()
		{
			return new XAttribute(AttributeName, ReportStatus.ToString());
		}
	}
}
