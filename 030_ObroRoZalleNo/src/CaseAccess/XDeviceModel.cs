/*
 * Wraps a device model as an XML attribute. It starts at None, or is parsed from the attribute
 * text through DeviceModelHelper. On output it writes the enum name only when
 * XmlHelper.IsCaseXmlDefined accepts the model, and "Other" otherwise. IsEmpty is always false, so
 * the attribute always reports content.
 */
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
	internal class XDeviceModel : XAttributeEntity
	{
		public XDeviceModel(XName attributeName)
			: base(attributeName)
		{
			DeviceModel = DeviceModel.None;
		}

		public XDeviceModel(XAttribute attribute)
			: base(attribute)
		{
			DeviceModel = DeviceModelHelper.GetDeviceModelFromString(attribute.Value);
		}

		public DeviceModel DeviceModel { get; set; }

		public override bool IsEmpty { get { return false; } }

		public override XAttribute ToXmlAttribute()
		{
			return new XAttribute(AttributeName, XmlHelper.IsCaseXmlDefined(DeviceModel) ? DeviceModel.ToString() : "Other");
		}
	}
}
