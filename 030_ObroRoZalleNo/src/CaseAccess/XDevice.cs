/*
 * Models one Device element of a case: its model type, ID, serial number and device patient
 * records. One constructor builds an empty device for a known model. The other reads an existing
 * element, merges its DPR children through AddDevicePatientRecord, and resolves the model from the
 * Type attribute or, failing that, from OtherType. ToXmlElement writes the same parts back and
 * adds OtherType when the model is not one the case XML defines.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
	internal class XDevice : XElementEntity
	{
		internal const string XmlElementName = "Device";

		private const string DeviceIdElementName = "DeviceID";

		private const string SerialNumberElementName = "DeviceSN";

		private const string OtherTypeElementName = "OtherType";

		private const string TypeAttributeName = "Type";

		private readonly XStringElementEntity _deviceId;

		private readonly XStringElementEntity _serialNumber;

		/// <summary>
		/// Records are written in insertion order; AddDevicePatientRecord may drop or replace
		/// entries while reading.
		/// </summary>
		private readonly List<XDevicePatientRecord> _devicePatientRecords = new List<XDevicePatientRecord>();

		private readonly XDeviceModel _deviceModel;

		public XDevice(XCase parentCase, DeviceModel deviceModel)
			: base("Device")
		{
			if (parentCase == null)
			{
				throw new ArgumentNullException("parentCase");
			}
			Case = parentCase;
			_deviceId = new XStringElementEntity(DeviceIdElementName);
			_serialNumber = new XStringElementEntity(SerialNumberElementName);
			_deviceModel = new XDeviceModel(TypeAttributeName)
			{
				DeviceModel = deviceModel
			};
		}

		public XDevice(XCase parentCase, XElement element)
			: base(element)
		{
			if (parentCase == null)
			{
				throw new ArgumentNullException("parentCase");
			}
			Case = parentCase;
			_deviceId = new XStringElementEntity(XmlHelper.GetRequiredElement(element, DeviceIdElementName));
			_serialNumber = new XStringElementEntity(XmlHelper.GetRequiredElement(element, SerialNumberElementName));
			foreach (XElement item in element.Elements("DPR"))
			{
				AddDevicePatientRecord(new XDevicePatientRecord(this, item));
			}
			_deviceModel = new XDeviceModel(XmlHelper.GetRequiredAttribute(element, TypeAttributeName));
			// A Type of 0 or Unspecified does not identify the model. In that case the OtherType
			// text must be present and non-empty, otherwise CaseXmlException is thrown.
			if (_deviceModel.DeviceModel != 0 && _deviceModel.DeviceModel != DeviceModel.Unspecified)
			{
				return;
			}
			XElement xElement = element.Element(OtherTypeElementName);
			if (xElement == null || string.IsNullOrEmpty(xElement.Value))
			{
				throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.CannotResolveDeviceModel));
			}
			_deviceModel.DeviceModel = DeviceModelHelper.GetDeviceModelFromString(xElement.Value);
		}

		internal XCase Case { get; private set; }

		public string DeviceId
		{
			get
			{
				return _deviceId.Value;
			}
			set
			{
				_deviceId.Value = value;
			}
		}

		public string SerialNumber
		{
			get
			{
				return _serialNumber.Value;
			}
			set
			{
				_serialNumber.Value = value;
			}
		}

		public DeviceModel DeviceModel
		{
			get
			{
				return _deviceModel.DeviceModel;
			}
		}

		/// <summary>
		/// Appends directly, without the report-based merging used when reading. Rejects an empty
		/// id as well as null with ArgumentNullException.
		/// </summary>
		public XDevicePatientRecord AddNewDevicePatientRecord(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				throw new ArgumentNullException("id");
			}
			XDevicePatientRecord newRecord = new XDevicePatientRecord(this, id);
			_devicePatientRecords.Add(newRecord);
			return newRecord;
		}

		public ReadOnlyCollection<XDevicePatientRecord> DevicePatientRecords
		{
			get
			{
				// Wraps the live list without copying, so the view reflects records added later.
				return new ReadOnlyCollection<XDevicePatientRecord>(_devicePatientRecords);
			}
		}

		/// <summary>
		/// Merges a parsed record into the list in two steps. First, if a record with reports
		/// matches an existing one by report count and first report Key, it is dropped unless one
		/// of its reports is Reviewed; if one is, it replaces the existing record. Then, if a
		/// record with the same DPRId remains, the reports are moved into it; otherwise the record
		/// is added. Example: existing A has 2 unreviewed reports with first key K, and incoming B
		/// has 2 reports with first key K, one Reviewed. A is removed and B is added, unless
		/// another record shares B's id.
		/// </summary>
		private void AddDevicePatientRecord(XDevicePatientRecord devicePatientRecord)
		{
			IList<XReport> reports = devicePatientRecord.Reports;
			if (reports.Count > 0)
			{
				XDevicePatientRecord sameReportsRecord = _devicePatientRecords.FirstOrDefault((XDevicePatientRecord dpr) => dpr.Reports.Count == reports.Count && dpr.Reports[0].Key == reports[0].Key);
				if (sameReportsRecord != null)
				{
					if (reports.All((XReport r) => r.Status != ReportStatus.Reviewed))
					{
						return;
					}
					_devicePatientRecords.Remove(sameReportsRecord);
				}
			}
			XDevicePatientRecord sameIdRecord = _devicePatientRecords.FirstOrDefault((XDevicePatientRecord dpr) => dpr.DPRId == devicePatientRecord.DPRId);
			if (sameIdRecord != null)
			{
				// A record with no reports that shares an id adds nothing here, so it is
				// effectively discarded.
				foreach (XReport item in reports)
				{
					item.DevicePatientRecord = sameIdRecord;
					sameIdRecord.Reports.Add(item);
				}
			}
			else
			{
				_devicePatientRecords.Add(devicePatientRecord);
			}
		}

		/// <summary>
		/// Serial number and model do not count; only a non-empty record or a set device ID makes
		/// the device non-empty.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				if (_devicePatientRecords.Any((XDevicePatientRecord record) => !record.IsEmpty))
				{
					return false;
				}
				return _deviceId.IsEmpty;
			}
		}

		/// <summary>
		/// DeviceID and DeviceSN are written even when empty, while empty DPRs are skipped.
		/// </summary>
		public override XElement ToXmlElement()
		{
			XElement xElement = new XElement(ElementName);
			xElement.Add(_deviceModel.ToXmlAttribute());
			xElement.Add(_deviceId.ToXmlElement());
			xElement.Add(_serialNumber.ToXmlElement());
			foreach (XDevicePatientRecord devicePatientRecord in _devicePatientRecords)
			{
				if (!devicePatientRecord.IsEmpty)
				{
					xElement.Add(devicePatientRecord.ToXmlElement());
				}
			}
			// OtherType is the element the reading constructor falls back to when Type does not
			// identify the model.
			if (!XmlHelper.IsCaseXmlDefined(DeviceModel))
			{
				xElement.Add(new XElement(OtherTypeElementName, DeviceModel.ToString()));
			}
			return xElement;
		}
	}
}
