/*
 * Holds a double stored as the text of an XML element, with exactly 0.0 counting as empty.
 */
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
	internal class XDoubleElementEntity : XElementEntity
	{
		#region Constructors

		public XDoubleElementEntity(XName elementName)
			: base(elementName)
		{
			Value = 0.0;
		}

		public XDoubleElementEntity(XElement element)
			: base(element)
		{
			double d;
			// Float style with the invariant culture accepts forms like 1.5 or -2e3, but rejects
			// thousands separators and a comma decimal point, which raise CaseXmlException.
			if (!double.TryParse(element.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				throw new CaseXmlException(
					string.Format(CultureInfo.InvariantCulture,
						NonLocalizableStrings.InvalidXmlFloatingPointNumberFormat,
						element.Value));
			}
			Value = d;
		}
		#endregion

		#region Properties

		public double Value { get; set; }

		public override bool IsEmpty
		{
			get { return Value == 0.0; }
		}

		#endregion

		#region Operations

		public override XElement ToXmlElement()
		{
			return new XElement(ElementName, Value);
		}

		#endregion
	}
}
