/*
 * Holds a report type as an XML attribute. It defaults to None, which counts as empty, and parses
 * the attribute with Enum.Parse, wrapping any failure in CaseXmlException. Unlike the report
 * status, it is written as the underlying integer rather than the name.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess
{
	internal class XReportType : XAttributeEntity
	{
		public XReportType(XName attributeName)
			: base(attributeName)
		{
			ReportType = ReportType.None;
		}

		public XReportType(XAttribute attribute)
			: base(attribute)
		{
			try
			{
				ReportType = (ReportType)Enum.Parse(typeof(ReportType), attribute.Value);
			}
			catch (Exception e)
			{
				throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture,
															NonLocalizableStrings.InvalidXmlReportType,
															attribute.Value),
											e);
			}
		}

		public ReportType ReportType { get; set; }

		public override bool IsEmpty { get { return ReportType == ReportType.None; } }

		public override XAttribute ToXmlAttribute()
		{
			// Writing the integer still round-trips, because Enum.Parse accepts numeric text: a
			// member with value 2 is written as "2" and read back from "2".
			return new XAttribute(AttributeName, (int)ReportType);
		}
	}
}
