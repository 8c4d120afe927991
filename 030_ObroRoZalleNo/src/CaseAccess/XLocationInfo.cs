/*
 * Represents the LocationInfo element of a device patient record: a location type attribute, a
 * timestamp, a MAC address and an optional description. A new record starts with empty parts.
 * Parsing requires the Type attribute and the TimeStamp and MACAddress elements, and reads
 * Description only if present. Synchronize copies all four values from a data-model entity.
 * ToXmlElement writes the timestamp, the MAC address, the description if applicable, and then the
 * Type attribute.
 */
using System;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ZalleNo.CaseAccess.CPR;
using ObroRo.ZalleNo.CaseAccess.Events;

namespace ObroRo.ZalleNo.CaseAccess
{
	internal class XLocationInfo : XElementEntity 
	{
		public const string XmlElementName = "LocationInfo";

		private const string TypeAttribute = "Type";
		private const string DateTimeElement = "TimeStamp";
		private const string MACAddressElement = "MACAddress";
		private const string DescriptionElement = "Description";

		/// <summary>
		/// The timestamp wrapper holds a nullable DateTime, exposed unchanged through the DateTime
		/// property.
		/// </summary>
		private readonly XOptionalTimeStamp _dateTime;
		private readonly XStringElementEntity _macAddress;
		private readonly XStringElementEntity _description;

		public XLocationInfo(XDevicePatientRecord dpr)
			: base(XmlElementName)
		{
			if (dpr == null)
			{
				// ReSharper disable once NotResolvedInText
				throw new ArgumentNullException("dpr");
			}
			DevicePatientRecord = dpr;
			_dateTime = new XOptionalTimeStamp(DateTimeElement);
			_macAddress = new XStringElementEntity(MACAddressElement);
			_description = new XStringElementEntity(DescriptionElement);
		}

		public XLocationInfo(XElement element, XDevicePatientRecord dpr)
			: base(element)
		{
			if (dpr == null)
			{
				// ReSharper disable once NotResolvedInText
				throw new ArgumentNullException("dpr");
			}
			DevicePatientRecord = dpr;
			// The Type attribute is read with XmlHelper.ToDataModelLocationType and written with
			// ToCaseXmlString, so the two conversions must stay in step for a parsed file to be
			// written back unchanged.
			Type = XmlHelper.ToDataModelLocationType(XmlHelper.GetRequiredAttribute(element, TypeAttribute).Value);
			_dateTime = new XOptionalTimeStamp(XmlHelper.GetRequiredElement(element, DateTimeElement));
			_macAddress = new XStringElementEntity(XmlHelper.GetRequiredElement(element, MACAddressElement));
			_description = XmlHelper.GetOptionalStringElement(element, DescriptionElement);
		}

		internal XDevicePatientRecord DevicePatientRecord { get; private set; }
		/// <summary>
		/// Type is not set by the first constructor, so it holds the enum's default value until
		/// Synchronize assigns it.
		/// </summary>
		public LocationType Type { get; private set; }
		public DateTime? DateTime { get { return _dateTime.DateTime; } set { _dateTime.DateTime = value; } }
		public string MACAddress { get { return _macAddress.Value; } set { _macAddress.Value = value; } }
		public string Description { get { return _description.Value; } set { _description.Value = value; } }

		/// <summary>
		/// Type and Description are ignored here: an element with only a description still counts
		/// as empty.
		/// </summary>
		public override bool IsEmpty { get { return _macAddress.IsEmpty && _dateTime.IsEmpty; } }

		public override XElement ToXmlElement()
		{
			var element = new XElement(ElementName);
			element.Add(_dateTime.ToXmlElement());
			element.Add(_macAddress.ToXmlElement());
			// The description goes through XmlHelper.AddOptionalElement, unlike the two required
			// children, which are always added.
			XmlHelper.AddOptionalElement(element, _description);
			element.Add(new XAttribute(TypeAttribute, Type.ToCaseXmlString()));

			return element;
		}

		internal void Synchronize(ILocationInfoEntity locationInfoEntity)
		{
			if (locationInfoEntity == null)
			{
				// ReSharper disable once NotResolvedInText
				throw new ArgumentNullException("locationInfoEntity");
			}

			// The entity's TransmissionTime becomes the TimeStamp element.
			DateTime = locationInfoEntity.TransmissionTime;
			MACAddress = locationInfoEntity.MACAddress;
			Description = locationInfoEntity.Description;
			Type = locationInfoEntity.Type;
		}
	}
}
