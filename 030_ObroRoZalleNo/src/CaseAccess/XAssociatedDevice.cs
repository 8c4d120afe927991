using System;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;

namespace ObroRo.ZalleNo.CaseAccess
{
	/// <summary>
	/// Represents the AssociatedDevice element of a device patient record, holding a device model,
	/// a serial number and a device ID. A new record starts with model None and empty string
	/// entities. Parsing an existing element fetches all three child elements through
	/// GetRequiredElement. Synchronize overwrites all three from a data-model entity, and
	/// ToXmlElement writes Model, SerialNumber and DeviceID in that order.
	/// </summary>
	internal class XAssociatedDevice : XElementEntity 
	{
		public const string XmlElementName = "AssociatedDevice";

		private const string ModelElement = "Model";
		private const string SerialNumberElement = "SerialNumber";
		private const string DeviceIdElement = "DeviceID";

		/// <summary>
		/// This field is not readonly because Synchronize replaces the model, while the two string
		/// entities are kept and only their Value changes.
		/// </summary>
		private DeviceModel _deviceModel;
		private readonly XStringElementEntity _serialNumber;
		private readonly XStringElementEntity _deviceId;

		public XAssociatedDevice(XDevicePatientRecord dpr)
			: base(XmlElementName)
		{
			if (dpr == null)
			{
				// ReSharper disable once NotResolvedInText
				throw new ArgumentNullException("dpr");
			}
			DevicePatientRecord = dpr;
			_deviceModel = DeviceModel.None;
			_serialNumber = new XStringElementEntity(SerialNumberElement);
			_deviceId = new XStringElementEntity(DeviceIdElement);
		}

		public XAssociatedDevice(XElement element, XDevicePatientRecord dpr) :
				base(element) 
		{
			if (dpr == null)
			{
				// ReSharper disable once NotResolvedInText
				throw new ArgumentNullException("dpr");
			}
			DevicePatientRecord = dpr;
			// The model text is converted through DeviceModelHelper, whereas ToXmlElement writes
			// the enum name directly with ToString.
			_deviceModel = DeviceModelHelper.GetDeviceModelFromString(XmlHelper.GetRequiredElement(element, ModelElement).Value);
			_serialNumber = new XStringElementEntity(XmlHelper.GetRequiredElement(element, SerialNumberElement));
			_deviceId = new XStringElementEntity(XmlHelper.GetRequiredElement(element, DeviceIdElement));
		}

		internal XDevicePatientRecord DevicePatientRecord { get; private set; }

		public DeviceModel DeviceModel { get { return _deviceModel; } }
		public string SerialNumber { get { return _serialNumber.Value; } }
		public string DeviceId { get { return _deviceId.Value; } }

		/// <summary>
		/// Emptiness depends on the model alone: a device with a serial number but model None still
		/// counts as empty.
		/// </summary>
		public override bool IsEmpty { get { return _deviceModel == DeviceModel.None; } }

		public override XElement ToXmlElement() 
		{ 
			XElement element = new XElement(ElementName);
			element.Add(new XElement(ModelElement, _deviceModel.ToString()));
			element.Add(_serialNumber.ToXmlElement());
			element.Add(_deviceId.ToXmlElement());

			return element;
		}

		internal void Synchronize(IAssociatedDeviceEntity associatedDevice)
		{
			if (associatedDevice == null)
			{
				// ReSharper disable once NotResolvedInText
				throw new ArgumentNullException("associatedDevice");
			}

			_deviceModel = associatedDevice.DeviceModel;
			// Null strings from the entity are stored as empty strings.
			_serialNumber.Value = associatedDevice.SerialNumber ?? string.Empty;
			_deviceId.Value = associatedDevice.DeviceId ?? string.Empty;
		}
	}
}
