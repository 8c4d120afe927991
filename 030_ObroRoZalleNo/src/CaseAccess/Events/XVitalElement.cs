/*
 * Converts one vital between its XML element form and its in-memory form, either parsing an
 * existing element or building one from an XVital. A vital is written in one of two exclusive
 * shapes: an Invalid flag attribute with no text, or the raw value as invariant integer text
 * without the attribute. Reading accepts the same two shapes. A missing Invalid attribute counts
 * as valid.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
	internal class XVitalElement : XElementEntity
	{
		private const string InvalidAttribute = "Invalid";

		private readonly XYesNo _invalidAttribute;

		public XVitalElement(XElement element) :
				base(element)
		{
			XAttribute invalidAttributeAttribute = element.Attribute(InvalidAttribute);
			// With no Invalid attribute present, a false flag is created, so the text is then
			// parsed as the value.
			_invalidAttribute = invalidAttributeAttribute == null
										? new XYesNo(InvalidAttribute, false)
										: new XYesNo(invalidAttributeAttribute);

			// The text is parsed only when the element is not flagged invalid, so an invalid
			// element keeps RawValue at 0. For example, "72" gives 72, while "7.2", "abc" or
			// "40000", which is out of short range, throws CaseXmlException.
			if (_invalidAttribute.Value == null || !_invalidAttribute.Value.Value)
			{
				short numberValue;
				if (!short.TryParse(element.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out numberValue))
				{
					throw new CaseXmlException(
						string.Format(CultureInfo.CurrentUICulture, NonLocalizableStrings.InvalidXmlNumberFormat, element.Value));
				}
				RawValue = numberValue;
			}
		}

		public XVitalElement(XName elementName, XVital vital)
			: base(elementName)
		{
			if (vital == null)
			{
				// ReSharper disable once NotResolvedInText
				throw new ArgumentNullException("vital");
			}

			// The stored flag is the inverse of IsValid: a valid vital gets Invalid false.
			_invalidAttribute = new XYesNo(InvalidAttribute, !vital.IsValid);
			RawValue = vital.RawValue;
		}

		public short RawValue { get; private set; }

		public bool IsInvalid
		{
			get
			{
				// A null flag value is treated as not invalid.
				return _invalidAttribute.Value ?? false;
			}
		}

		public override XElement ToXmlElement() 
		{ 
			var xElement = new XElement(ElementName);

			// Only invalid vitals carry the attribute and only valid ones carry text, which
			// mirrors the parsing rule above.
			if (_invalidAttribute.Value != null && _invalidAttribute.Value.Value)
			{
				xElement.Add(_invalidAttribute.ToXmlAttribute());
			}
			else
			{
				xElement.Value = RawValue.ToString(CultureInfo.InvariantCulture);
			}

			return xElement;
		}

		public override bool IsEmpty { get { return false; } }
	}
}
